using System;
using System.Threading;
using System.Reflection;
using System.Globalization;
using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.MetaData;
using Coversant.SoapBox.Types;
using SyriRen.Logging;

namespace SyriRen.Evrotec.XMPP
{
	/// <summary>
	/// Handler for the UserCredentialsChangedMessagePacket
	/// </summary>
	/// <seealso cref="ClientSessionManager"/>
	internal class UserCredentialsChangedMessagePacketHandler : IDisposable, IEvrotecXmppPacketHandler
	{
		#region IDisposable member variables

		/// <summary>
		/// True if this handler has been disposed
		/// </summary>
		protected bool m_disposed = false;

		#endregion
	
		#region Private/protected member variables

		/// <summary>
		/// The client session manager that will be used by this handler in 
		/// reaction to packets arriving from the server
		/// </summary>
		protected ClientSessionManager m_session = null;

		/// <summary>
		/// The ILog object to which this handler should log messages
		/// </summary>
		/// <seealso cref="SyriRen.Logging.Logs"/>
		protected ILog m_evrotecLog = null;


		/// <summary>
		/// The delegate that will called to handle UserCredentialsChangedMessagePackets
		/// that are received by this handler.
		/// </summary>
		protected HandlerDelegates.UserCredentialsChangedHandlerDelegate m_userCredentialsChangedHandler = null;

		#endregion

		#region IDisposable implementation
		/// <summary>
		/// Clean up handler resources
		/// </summary>
		public void Dispose()
		{
			if (!m_disposed)
			{
				m_disposed = true;

				// Clean up resources
				m_session = null;
			}

			// Request the system not to call the finalizer for this object.
			GC.SuppressFinalize(this);
		}
		#endregion

		#region IEvrotecXmppPacketHandler implementation
		/// <summary>
		/// Associates this manager's packet handling methods with their corresponding packets.
		/// </summary>
		public void InitializePacketHandlers(Session session)
		{
			session.AddHandler(typeof(UserCredentialsChangedMessagePacket), new PacketFactory.PacketReceivedDelegate(this.HandleIncomingPacket));
		}

		/// <summary>
		/// Removes association this manager's packet handling methods with their 
		/// corresponding packets.
		/// </summary>
		public void UninitializePacketHandlers(Session session)
		{
			session.RemoveHandler(typeof(UserCredentialsChangedMessagePacket), new PacketFactory.PacketReceivedDelegate(this.HandleIncomingPacket));
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="session">The session manager to use for sending and receiving packets</param>
		public UserCredentialsChangedMessagePacketHandler(ClientSessionManager session)
		{
			m_session = session;
            m_evrotecLog = Logs.OpenNamedLog("SyriRen Event Log");
		}

		/// <summary>
		/// Run the destructor for this packet handler to clean up resources
		/// </summary>
		~UserCredentialsChangedMessagePacketHandler()
		{
			if (!m_disposed)
				// Run Dispose() to cleanup unmanaged resources
				Dispose();
		}
		#endregion

		#region Public properties
		/// <summary>
		/// The delegate that will called to handle UserCredentialsChangedMessagePackets
		/// that are received by this handler.
		/// </summary>
		public HandlerDelegates.UserCredentialsChangedHandlerDelegate UserCredentialsChangedHandler
		{
			get
			{
				return m_userCredentialsChangedHandler;
			}
			set
			{
				m_userCredentialsChangedHandler = value;
			}
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Depending on the type of incoming packet, this method will call various 
		/// other private methods to process the incoming packet
		/// </summary>
		/// <param name="p">Incoming packet from Coversant server</param>
		private void HandleIncomingPacket(Packet p)
		{
			ClientSessionManager.SetThreadCulture();

			try
			{
				bool packetIdentified = false;
				bool packetResult = true;

				// Check to see if this is a UserCredentialsChangedMessagePacket packet
				if (p is UserCredentialsChangedMessagePacket)
				{
					UserCredentialsChangedMessagePacket UserCredentialsChangedPacket = p as UserCredentialsChangedMessagePacket;
					if(m_userCredentialsChangedHandler != null)
					{
						packetIdentified = true;
						// If we are currently registered for this event, queue it up so another method can read it off threadpool and respond
						packetResult = System.Threading.ThreadPool.QueueUserWorkItem(
						new WaitCallback(HandleUserCredentialsChangedMessagePacket), UserCredentialsChangedPacket);
					}
				}

				// If this is a packet type that we don't handle, send an error packet
				if (!packetIdentified)
				{
					if(m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Error, "XMPP", 
							String.Format( 
									CultureInfo.InvariantCulture,
									"XMPP Session Manager: {0}.{1}: No handler is registered for {2}: {3}",
									MethodInfo.GetCurrentMethod().DeclaringType.Name,
									MethodInfo.GetCurrentMethod().Name,
									p.GetType().Name,
									p.GetXML()));
					}

					// Send error packet to the server
					ErrorPacketHelper.SendAndForgetErrorPacket(
						m_session, p,
						new FeatureNotImplementedPacketException(
						p,
						String.Format(
						CultureInfo.CurrentCulture,
						Properties.Resources.FeatureNotImplementedPacketException_NoHandler_Message,
						p.GetType().Name)));
				}
				// else if we did find a defined handler, but we failed to queue the work item
				else if (!packetResult)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Error, "XMPP",
							String.Format(
									CultureInfo.InvariantCulture,
									"XMPP Session Manager: {0}.{1}: Failed to queue work item to process {2}: {3}",
									MethodInfo.GetCurrentMethod().DeclaringType.Name,
									MethodInfo.GetCurrentMethod().Name,
									p.GetType().Name,
									p.GetXML()));
					}

					// Send error packet to the server
					ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(
						m_session,
						p,
						new InternalServerErrorPacketException(
							p,
							String.Format(
							CultureInfo.CurrentCulture,
							Properties.Resources.InternalServerErrorPacketException_FailedToQueueWorkItem_Message,
							p.GetType().Name)));
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP",
						String.Format(
					CultureInfo.InvariantCulture,
					"XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
					MethodInfo.GetCurrentMethod().DeclaringType.Name,
					MethodInfo.GetCurrentMethod().Name,
					p.GetType().Name,
					p.GetXML(),
					e));
				}

				//send error packet to server
				ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session, p,
						new InternalServerErrorPacketException(
							String.Format(
								 CultureInfo.CurrentCulture,
								 Properties.Resources.InternalServerErrorPacketException_UnexpectedException_Message,
								 MethodInfo.GetCurrentMethod().DeclaringType.Name,
								 MethodInfo.GetCurrentMethod().Name),
							p, e));
			}
		}

		/// <summary>
		/// Passes the user name from the packet to the registered handler
		/// </summary>
		/// <param name="state">A UserCredentialsChangedMessagePacket object received from the server</param>
		private void HandleUserCredentialsChangedMessagePacket(object state)
		{
			ClientSessionManager.SetThreadCulture();

			if (m_session != null && m_userCredentialsChangedHandler != null)
			{
				//get the packet from the parameter
				UserCredentialsChangedMessagePacket p = state as UserCredentialsChangedMessagePacket;
				if (p != null)
				{
					try
					{
						// Send the received user credentials to the registered handler
						m_userCredentialsChangedHandler(p.UserName);
					}
					catch (Exception exc)
					{
						if (m_evrotecLog != null)
						{
							m_evrotecLog.Write(LogLevel.Error, "XMPP",
								String.Format(
								CultureInfo.InvariantCulture,
								"XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
								MethodInfo.GetCurrentMethod().DeclaringType.Name,
								MethodInfo.GetCurrentMethod().Name,
								p.GetType().Name,
								p.GetXML(),
								exc));
						}

						//this can only mean that the handler delegate threw, since the above was in a try-catch block
						//send error packet to server
						ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session, p,
								new InternalServerErrorPacketException(
									String.Format(
										 CultureInfo.CurrentCulture,
										 Properties.Resources.InternalServerErrorPacketException_UnexpectedException_Message,
										 MethodInfo.GetCurrentMethod().DeclaringType.Name,
										 MethodInfo.GetCurrentMethod().Name),
									p, exc));
					}
				}
			}
		}
		#endregion

		#region Private packet sending wrapper methods
		/// <summary>
		/// A helpful wrapper method that sends packets easily via SendPacket()
		/// </summary>
		private void SendAndForget(Packet p)
		{
			if (m_session != null && m_session.IsConnected)
				m_session.SendAndForget(p);
		}

		/// <summary>
		/// A helpful wrapper method that sends packets easily via SendPacket()
		/// </summary>
		private void SendAndForgetNoThrow(Packet p)
		{
			if (m_session != null && m_session.IsConnected)
				m_session.SendAndForgetNoThrow(p);
		}
		#endregion
	}
}
