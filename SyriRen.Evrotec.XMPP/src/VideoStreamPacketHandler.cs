/*
 * Dispatches three kinds of incoming XMPP packets (video requests, end-of-stream requests and
 * video control messages) to delegates that a client assigns through properties.
 * InitializePacketHandlers registers the single entry point HandleIncomingPacket for all three
 * packet types on a Session. That method picks the matching delegate by the packet's runtime type
 * and, if the delegate is set, queues a typed callback on the thread pool. Each callback re-checks
 * the session and the delegate, calls the delegate, and for the two request types sends back a
 * result response. Failures are logged and answered with an error packet marked DisconnectAndLog.
 * Dispose clears m_session, which queued callbacks check before doing any work.
 */
using System;
using Coversant.SoapBox.Base;
using SyriRen.Logging;
using System.Diagnostics;
using System.Threading;
using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;
using Coversant.SoapBox.Core;
using System.Globalization;
using System.Reflection;
using Syriren.Core.Properties;
using SyriRen.Evrotec.XMPP.Properties;
using Syriren.Core.Types.RemoteViewing;

namespace SyriRen.Evrotec.XMPP
{
	/// <summary>
	/// Class for handling XMPP packets for video streaming.
	/// </summary>
	/// <remarks>
	/// NOTE: At present, only the VideoRequestGetPacket, the EndVideoStreamGetPacket
	/// and the VideoControlMessagePacket are handled here.
	/// </remarks>
	internal class VideoStreamPacketHandler : IDisposable, IEvrotecXmppPacketHandler
	{
		#region Constructor / Destructor

		/// <summary>
		/// Stores the session used for replies and opens the shared event log; no packets are
		/// received until InitializePacketHandlers is called with a Session.
		/// </summary>
		public VideoStreamPacketHandler(ClientSessionManager session)
		{
			m_session = session;
			m_evrotecLog = Logs.OpenNamedLog("SyriRen Event Log");
		}

		/// <summary>
		/// Runs Dispose only if it was not already called; an explicit Dispose calls
		/// GC.SuppressFinalize, so in that case this finalizer does not run.
		/// </summary>
		~VideoStreamPacketHandler()
		{
			if (m_disposed == false)
			{
				Dispose();
			}
		}

		#endregion // Constructor / Destructor


		#region Disposable

		/// <summary>
		/// Marks the object disposed and drops the session reference, so callbacks still waiting in
		/// the pool find m_session null and return without calling any delegate. Delegates and the
		/// log are left in place. A second call only repeats SuppressFinalize.
		/// </summary>
		public void Dispose()
		{
			if (m_disposed == false)
			{
				m_disposed = true;
				m_session = null;
			}

			GC.SuppressFinalize(this);
		}
		#endregion // Disposable


		#region IEvrotecXmppPacketHandler

		/// <summary>
		/// The same method is registered for all three types, so HandleIncomingPacket must tell
		/// them apart by runtime type; adding a fourth type here also needs a branch there, or it
		/// is answered as not implemented.
		/// </summary>
		public void InitializePacketHandlers(Session session)
		{
			session.AddHandler(typeof(VideoRequestGetPacket), HandleIncomingPacket);
			session.AddHandler(typeof(EndVideoStreamGetPacket), HandleIncomingPacket);
			session.AddHandler(typeof(VideoControlMessagePacket), HandleIncomingPacket);
		}


		/// <summary>
		/// Removal passes the same method group used at registration, so the session can match each
		/// entry; call it with the same Session that was initialized.
		/// </summary>
		public void UninitializePacketHandlers(Session session)
		{
			session.RemoveHandler(typeof(VideoRequestGetPacket), HandleIncomingPacket);
			session.RemoveHandler(typeof(EndVideoStreamGetPacket), HandleIncomingPacket);
			session.RemoveHandler(typeof(VideoControlMessagePacket), HandleIncomingPacket);
		}

		#endregion // IEvrotecXmppPacketHandler


		#region Public Events
		/// <summary>
		/// Event which clients of this class can subscribe to that is raised whenever
		/// a packet to end video streaming is received.
		/// </summary>
		public HandlerDelegates.EndVideoStreamHandlerDelegate EndVideoStreamHandler
		{
			// Assignment replaces any earlier delegate rather than combining; leaving it null
			// makes HandleIncomingPacket answer that packet type as not implemented.
			get { return m_endVideoStreamHandler; }
			set { m_endVideoStreamHandler = value; }
		}

		/// <summary>
		/// Event which clients of this class can subscribe to that is raised whenever
		/// an video control message is received.
		/// </summary>
		public HandlerDelegates.VideoControlHandlerDelegate VideoControlMessageHandler
		{
			get { return m_videoControlHandler; }
			set { m_videoControlHandler = value; }
		}

		/// <summary>
		/// Event which clients of this class can subscribe to that is raised whenever
		/// a packet to get video streaming setup and running is received.
		/// </summary>
		public HandlerDelegates.VideoRequestHandlerDelegate VideoRequestHandler
		{
			get { return m_videoRequestHandler; }
			set { m_videoRequestHandler = value; }
		}

		#endregion

		#region IncomingPacketHandling

		/// <summary>
		/// Handle incoming XMPP packets
		/// </summary>
		/// <param name="p">The packet that was received</param>
		private void HandleIncomingPacket(Packet p)
		{
			// Applies the thread culture on the receiving thread; each queued callback calls it
			// again on its own pool thread.
			ClientSessionManager.SetThreadCulture();

			try
			{
				// handled becomes true only when the type matched and its delegate was set; queued
				// records whether the thread pool accepted the work item. For example, a
				// VideoControlMessagePacket with m_videoControlHandler null leaves handled false
				// and draws a feature-not-implemented error.
				bool handled = false;
				bool queued = false;

				if (p is EndVideoStreamGetPacket)
				{
					EndVideoStreamGetPacket m = p as EndVideoStreamGetPacket;
					if (m_endVideoStreamHandler != null)
					{
						handled = true;
						// The packet travels as the work item's state; the callback casts it back
						// and silently ignores anything of another type.
						queued = ThreadPool.QueueUserWorkItem(new WaitCallback(EndVideoStreamCallback), m);
					}
				}
				else if (p is VideoControlMessagePacket)
				{
					VideoControlMessagePacket m = p as VideoControlMessagePacket;
					if (m_videoControlHandler != null)
					{
						handled = true;
						queued = ThreadPool.QueueUserWorkItem(new WaitCallback(VideoControlMessageCallback), m);
					}
				}
				else if (p is VideoRequestGetPacket)
				{
					VideoRequestGetPacket m = p as VideoRequestGetPacket;
					if (m_videoRequestHandler != null)
					{
						handled = true;
						queued = ThreadPool.QueueUserWorkItem(new WaitCallback(VideoRequestGetCallback), m);
					}
				}


				// Three outcomes: no delegate gives a feature-not-implemented error, a delegate
				// whose work item was refused gives an internal server error, and a queued item
				// sends nothing here because the callback replies.
				if (handled == false)
				{
					/* If we don't get a handler, then we don't know how to deal with
                     * the packet and something is really wrong -- i.e., our packet
                     * interpreter found a valid packet for which no registered handler
                     * exists, but we didn't register a packet handler for that type.
                     * This is really a serious programming error.
                     * 
                     * Technically, this packet is mal-formed, but it's not the client's
                     * fault.  Send back a FeatureNotImplementedException -- and log this.
                     */
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Warning, "XMPP",
							string.Format(
								CultureInfo.InvariantCulture,
								"XMPP Session Manager: {0}.{1}: No handler is registered for {2}: {3}",
								MethodBase.GetCurrentMethod().DeclaringType.Name,
								MethodBase.GetCurrentMethod().Name,
								p.GetType().Name,
								p.GetXML()));
					}

					// The throwing variant is used, so if sending fails the catch below logs it
					// and sends an internal server error with DisconnectAndLog.
					ErrorPacketHelper.SendAndForgetErrorPacket(
						m_session,
						p,
						new FeatureNotImplementedPacketException(
							p,
							string.Format(
								CultureInfo.CurrentCulture,
								Resources.FeatureNotImplementedPacketException_NoHandler_Message,
								p.GetType().Name)));
				}
				else if (queued == false)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Warning, "XMPP",
							string.Format(
								CultureInfo.InvariantCulture,
								"XMPP Session Manager: {0}.{1}: Failed to queue work item to process {2}: {3}",
								MethodBase.GetCurrentMethod().DeclaringType.Name,
								MethodBase.GetCurrentMethod().Name,
								p.GetType().Name,
								p.GetXML()));
					}

					ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session, p,
						new InternalServerErrorPacketException(
							p,
							string.Format(
								CultureInfo.CurrentCulture,
								Resources.InternalServerErrorPacketException_FailedToQueueWorkItem_Message,
								p.GetType().Name)));
				}
			}
			catch (Exception ex)
			{
				// Reached for any exception in dispatch, including one from the error send above;
				// the packet XML and exception are logged, and the NoThrow send is used because
				// nothing outside catches a further failure.
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Warning, "XMPP",
						string.Format(
							CultureInfo.InvariantCulture,
							"XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
							MethodBase.GetCurrentMethod().DeclaringType.Name,
							MethodBase.GetCurrentMethod().Name,
							p.GetType().Name,
							p.GetXML(),
							ex));
				}

				ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session, p,
					new InternalServerErrorPacketException(
						string.Format(
							CultureInfo.CurrentCulture,
							Resources.InternalServerErrorPacketException_UnexpectedException_Message,
							MethodBase.GetCurrentMethod().DeclaringType.Name,
							MethodBase.GetCurrentMethod().Name),
						p,
						ex,
						PacketExceptionActionTypeEnum.DisconnectAndLog));
			}
		}

		private void EndVideoStreamCallback(object state)
		{
			ClientSessionManager.SetThreadCulture();

			// m_session is read once into a local, so a Dispose on another thread after the null
			// check cannot leave the error sends below with a null session.
			ClientSessionManager session = m_session;
			if ((session != null) && (m_endVideoStreamHandler != null))
			{
				EndVideoStreamGetPacket request = state as EndVideoStreamGetPacket;

				if (request != null)
				{
					try
					{
						EndVideoStreamResultResponse response = new EndVideoStreamResultResponse(request);

						// The delegate fills these through ref; they start false and zero, so a
						// delegate that leaves them alone yields a zero duration marked invalid.
						bool durationValid = false;
						TimeSpan duration = new TimeSpan();
						response.State = m_endVideoStreamHandler(ref durationValid, ref duration);
						response.Duration = duration;
						response.DurationValid = durationValid;

						// Only StateCodes.Success sends the result; any other state sends an
						// internal server error with DisconnectAndLog instead, and the duration is
						// discarded.
						switch (response.State)
						{
							case StateCodes.Success:
								// SendAndForget rereads m_session and sends nothing if the handler
								// was disposed meanwhile or the session is not connected.
								SendAndForget(response);
								break;

							default:
								// If this throwing send fails, the catch below logs the failure
								// and tries again through the NoThrow variant.
								ErrorPacketHelper.SendAndForgetErrorPacket(session, request,
									new InternalServerErrorPacketException(
										Resources.InternalServerErrorPacketException_UnexpectedError_Message,
										request,
										PacketExceptionActionTypeEnum.DisconnectAndLog));
								break;
						}
					}
					catch (Exception ex)
					{
						if (m_evrotecLog != null)
						{
							m_evrotecLog.Write(LogLevel.Warning, "XMPP",
								string.Format(
									CultureInfo.InvariantCulture,
									"XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
									MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name,
									request.GetType().Name,
									request.GetXML(),
									ex));
						}

						ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(session, request,
							new InternalServerErrorPacketException(
								string.Format(
									CultureInfo.CurrentCulture,
									Resources.InternalServerErrorPacketException_UnexpectedException_Message,
									MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name),
								request,
								ex,
								PacketExceptionActionTypeEnum.DisconnectAndLog));
					}
				}
			}
		}


		private void VideoRequestGetCallback(object state)
		{
			ClientSessionManager.SetThreadCulture();

			ClientSessionManager session = m_session;
			if ((session != null) && (m_videoRequestHandler != null))
			{
				VideoRequestGetPacket request = state as VideoRequestGetPacket;

				if (request != null)
				{
					try
					{
						VideoRequestResultResponse response = new VideoRequestResultResponse(request);

						// Times only the delegate call; the elapsed milliseconds are logged at
						// verbose level once it returns.
						Stopwatch stopwatch = new Stopwatch();
						stopwatch.Start();

						// Unlike the end-of-stream callback, the response is sent whatever State
						// the delegate returns, so non-success codes reach the client inside a
						// normal result.
						response.State = m_videoRequestHandler(
							request.StreamName,
							request.Sources,
							request.Url,
							request.TimeLimit,
							request.DataRate,
							request.FrameRate,
							request.RequestIP,
							request.Stream,
							request.Width,
							request.Height
							);

						stopwatch.Stop();
						if (m_evrotecLog != null)
						m_evrotecLog.Write(
							LogLevel.Verbose, "XMPP", string.Format(
							CultureInfo.InvariantCulture
							, "XMPP Session Manager, {0}, video request handler took {1} ms"
							, MethodBase.GetCurrentMethod().Name
							, stopwatch.ElapsedMilliseconds));

						SendAndForget(response);
					}
					catch (Exception ex)
					{
						if (m_evrotecLog != null)
						{
							m_evrotecLog.Write(LogLevel.Warning, "XMPP",
								string.Format(
									CultureInfo.InvariantCulture,
									"XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
									MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name,
									request.GetType().Name,
									request.GetXML(),
									ex));
						}

						ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(session, request,
							new InternalServerErrorPacketException(
								string.Format(
									CultureInfo.CurrentCulture,
									Resources.InternalServerErrorPacketException_UnexpectedException_Message,
									MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name),
								request,
								ex,
								PacketExceptionActionTypeEnum.DisconnectAndLog));
					}
				}
			}
		}

		private void VideoControlMessageCallback(object state)
		{
			ClientSessionManager.SetThreadCulture();

			ClientSessionManager session = m_session;
			if ((session != null) && (m_videoControlHandler != null))
			{
				VideoControlMessagePacket request = state as VideoControlMessagePacket;

				if (request != null)
				{
					try
					{
						// Control messages get no reply when the delegate returns normally; only
						// an exception produces an error packet.
						m_videoControlHandler(request.Control, request.CurrentItem);
					}
					catch (Exception ex)
					{
						if (m_evrotecLog != null)
						{
							m_evrotecLog.Write(LogLevel.Warning, "XMPP",
								string.Format(
									CultureInfo.InvariantCulture,
									"XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
									MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name,
									request.GetType().Name,
									request.GetXML(),
									ex));
						}

						ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(session, request,
							new InternalServerErrorPacketException(
								string.Format(
									CultureInfo.CurrentCulture,
									Resources.InternalServerErrorPacketException_UnexpectedException_Message,
									MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name),
								request,
								ex,
								PacketExceptionActionTypeEnum.DisconnectAndLog));
					}
				}
			}
		}

		#endregion // Incoming Packet Handling

		/// <summary>
		/// Send a packet, ignoring if we're disconnected from the server.
		/// </summary>
		/// <param name="p">The packet to send.</param>
		private void SendAndForget(Packet p)
		{
			// This relies on short circuiting.
			ClientSessionManager session = m_session;
			// Uses a local copy of m_session so the connection check and the send act on the same
			// reference even if Dispose runs between them.
			if ((session != null) && (session.IsConnected))
			{
				session.SendAndForget(p);
			}
		}

		/// <summary>
		/// Send a packet, ignoring if we're disconnected from the server and swallowing any exceptions.
		/// </summary>
		/// <param name="p">The packet to send.</param>
		private void SendAndForgetNoThrow(Packet p)
		{
			// This relies on short circuiting.
			if ((m_session != null) && (m_session.IsConnected))
			{
				m_session.SendAndForgetNoThrow(p);
			}
		}


		#region member fields
		/// <summary>
		/// Set once by Dispose and read by Dispose and the finalizer to skip repeated cleanup.
		/// </summary>
		protected bool m_disposed = false;
		/// <summary>
		/// Null after Dispose; the callbacks and send helpers test it before use.
		/// </summary>
		protected ClientSessionManager m_session = null;
		protected SyriRen.Logging.ILog m_evrotecLog;

		/// <summary>
		/// Each delegate is invoked on a thread-pool thread, not the thread that received the
		/// packet, and may run concurrently with other callbacks.
		/// </summary>
		protected HandlerDelegates.EndVideoStreamHandlerDelegate m_endVideoStreamHandler;
		protected HandlerDelegates.VideoControlHandlerDelegate m_videoControlHandler;
		protected HandlerDelegates.VideoRequestHandlerDelegate m_videoRequestHandler;

		#endregion
	}

}
