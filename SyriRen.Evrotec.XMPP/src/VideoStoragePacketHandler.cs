using System;
using Coversant.SoapBox.Base;
using SyriRen.Logging;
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
	/// Class for handling XMPP packets for video storage.
	/// </summary>
	/// <remarks>
	/// NOTE: At present, only the DeletedVideosMessagePacket is handled here.
	/// </remarks>
	internal class VideoStoragePacketHandler : IDisposable, IEvrotecXmppPacketHandler
	{
		#region Constructor / Destructor

		public VideoStoragePacketHandler(ClientSessionManager session)
		{
			m_session = session;
			m_evrotecLog = Logs.OpenNamedLog("SyriRen Event Log");
		}

		~VideoStoragePacketHandler()
		{
			if (m_disposed == false)
			{
				Dispose();
			}
		}

		#endregion // Constructor / Destructor


		#region Disposable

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

		public void InitializePacketHandlers(Session session)
		{
			session.AddHandler(typeof(DeletedVideosMessagePacket), HandleIncomingPacket);
		}


		public void UninitializePacketHandlers(Session session)
		{
			session.RemoveHandler(typeof(DeletedVideosMessagePacket), HandleIncomingPacket);
		}

		#endregion // IEvrotecXmppPacketHandler


		#region Public Events
		/// <summary>
		/// Event which clients of this class can subscribe to that is raised whenever
		/// a packet is received for deleting videos.
		/// </summary>
		public HandlerDelegates.DeletedVideosHandlerDelegate DeletedVideosMessagePacketHandler
		{
			get { return m_deletedVideosHandler; }
			set { m_deletedVideosHandler = value; }
		}


		#endregion

		#region IncomingPacketHandling

		/// <summary>
		/// Handle incoming XMPP packets
		/// </summary>
		/// <param name="p">The packet that was received</param>
		private void HandleIncomingPacket(Packet p)
		{
			ClientSessionManager.SetThreadCulture();

			try
			{
				bool handled = false;
				bool queued = false;

				if (p is DeletedVideosMessagePacket)
				{
					DeletedVideosMessagePacket m = p as DeletedVideosMessagePacket;
					if (m_deletedVideosHandler != null)
					{
						handled = true;
						queued = ThreadPool.QueueUserWorkItem(HandleDeletedVideosMessagePacket, m);
					}
				}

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

		private void HandleDeletedVideosMessagePacket(object state)
		{
			ClientSessionManager.SetThreadCulture();

			if ((m_session != null) && (m_deletedVideosHandler != null))
			{
				DeletedVideosMessagePacket request = state as DeletedVideosMessagePacket;

				if (request != null)
				{
					try
					{
						m_deletedVideosHandler(request.Files);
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

						ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session, request,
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
			if ((m_session != null) && (m_session.IsConnected))
			{
				m_session.SendAndForget(p);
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
		protected bool m_disposed = false;
		protected ClientSessionManager m_session = null;
		protected SyriRen.Logging.ILog m_evrotecLog;

		protected HandlerDelegates.DeletedVideosHandlerDelegate m_deletedVideosHandler;

		#endregion
	}
}
