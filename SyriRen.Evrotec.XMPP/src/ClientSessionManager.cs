/*
 * Wraps one XMPP session that connects to the server and port read from settings and exchanges
 * request packets with a gateway address built as gateway name, a dot, then server name. Login
 * runs off the caller's thread: LoginAsync starts the library login and queues LoginCallback on
 * the thread pool. LoginCallback stores the new session, registers packet parsers and handlers,
 * announces presence and arms a one-shot keep-alive timer. Requests come as blocking methods that
 * return event args and as Async methods whose callbacks raise events; every event goes through
 * FireEventAsync. m_session is null until a login succeeds and again after Logout, and each
 * sending method checks it first.
 */
namespace SyriRen.Evrotec.XMPP
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Net.Sockets;
	using System.Reflection;
	using System.Runtime.Remoting.Messaging;
	using System.Threading;
	using System.Windows.Forms;

	using Coversant.SoapBox.Base;
	using Coversant.SoapBox.Core;
	using Coversant.SoapBox.Core.IQ;
	using Coversant.SoapBox.Core.Message;
	using Coversant.SoapBox.Core.Presence;

	using SyriRen.Logging;
	using Syriren.Core.Types;
	using Syriren.Core.Types.RemoteViewing;
	using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;

	/// <summary>
	/// Wrapper class for Session that provides explicit methods for sending "business" packets.
	/// </summary>
	public class ClientSessionManager : IDisposable
	{
		/// <summary>
		/// Static, so one value is shared by every instance. It stays null until a caller assigns
		/// UICulture, and SetThreadCulture copies it onto worker threads.
		/// </summary>
		private static CultureInfo s_uiCulture;
		private static CultureInfo s_formatCulture;

		/// <summary>
		/// May be null if the named log cannot be opened, which is why log writes below are wrapped
		/// in null checks.
		/// </summary>
		protected ILog m_evrotecLog;

		/// <summary>
		/// This correctly is not declared read-only.  It needs to be replaced whenever the client logs in.
		/// </summary>
		protected Session m_session;
		/// <summary>
		/// Read once from settings in the constructor. Together with m_gatewayName it forms the
		/// gateway JID that every request packet is addressed to.
		/// </summary>
		protected string m_serverName;
		protected int m_serverPort;
		protected string m_gatewayName;
		/// <summary>
		/// Added as an entity-capabilities extension to each available presence, both at login and
		/// in the keep-alive check.
		/// </summary>
		protected string m_siteGuid;
		/// <summary>
		/// Its ToString() becomes the entity-capabilities version in the same presences.
		/// </summary>
		protected Version m_clientVersion;

		/// <summary>
		/// Guards the Dispose body so that it runs at most once, whether Dispose is reached from
		/// user code or from the finalizer.
		/// </summary>
		private bool m_disposed = false;

		// Packet handlers
		private CameraSettingsPacketHandler m_cameraSettingsPacketHandler;
		/// <summary>
		/// The seven handler objects are created once in the constructor, each with a back
		/// reference to this manager. They outlive individual sessions: they are attached to each
		/// new session in InitializeHandlersForSession and detached in
		/// UninitializeHandlersForSession.
		/// </summary>
		private VideoSearchPacketHandler m_videoSearchPacketHandler;
		private RegisteredProductPacketHandler m_registeredProductPacketHandler;
		private VideoStreamPacketHandler m_videoStreamPacketHandler;
		private VideoStoragePacketHandler m_videoStoragePacketHandler;
		private AlertsModePacketHandler m_alertsModePacketHandler;
		private UserCredentialsChangedMessagePacketHandler m_userCredentialsChangedMessagePacketHandler;

		// Timer to make sure we're still connected
		// every 2 hours (7200 sec), this fires and sends an available presence
		private int m_availablePresencePacketMillisecondInterval = 7200000;
		/// <summary>
		/// A one-shot timer with no period. Only LoginCallback and a successful keep-alive call
		/// re-arm it, and Logout disarms it.
		/// </summary>
		private System.Threading.Timer m_AvailableRequestPacketTimer;

		/// <summary>
		/// Raised through FireEventAsync, so handlers run on thread-pool threads, or on a control's
		/// UI thread when the handler belongs to a Windows Forms control.
		/// </summary>
		public event EventHandler<ResponseTypeEventArgs> LoginComplete;
		public event EventHandler<RegisterSiteCompleteEventArgs> RegisterSiteComplete;
		public event EventHandler SessionStreamOpened;
		/// <summary>
		/// Raised both when the library reports that the stream has closed and when the keep-alive
		/// check fails. In the keep-alive case the args carry ResponseType.Fail.
		/// </summary>
		public event EventHandler<SessionStreamClosedEventArgs> SessionStreamClosed;
		public event EventHandler<ResponseTypeEventArgs> UpdateCamerasComplete;
		public event EventHandler<ResponseTypeEventArgs> RegisterCamerasComplete;
		public event EventHandler<GetStorageSpaceEventArgs> StorageSpaceRequestComplete;
		public event EventHandler<VideoCollectionEventArgs> StoredVideoRequestComplete;

		/// <summary>
		/// Reads connection settings, builds the packet handlers and creates a disarmed timer; no
		/// network activity happens until LoginAsync is called.
		/// </summary>
		public ClientSessionManager(string siteGuid, Version clientVersion)
		{
			m_evrotecLog = Logs.OpenNamedLog("SyriRen Event Log");
			// Get settings
			m_serverName = Properties.Settings.Default.XmppServerName;
			m_serverPort = Properties.Settings.Default.XmppServerPort;
			m_gatewayName = Properties.Settings.Default.XmppGatewayName;
			m_cameraSettingsPacketHandler = new CameraSettingsPacketHandler(this);
			m_videoSearchPacketHandler = new VideoSearchPacketHandler(this);
			m_registeredProductPacketHandler = new RegisteredProductPacketHandler(this);
			m_videoStreamPacketHandler = new VideoStreamPacketHandler(this);
			m_videoStoragePacketHandler = new VideoStoragePacketHandler(this);
			m_alertsModePacketHandler = new AlertsModePacketHandler(this);
			m_userCredentialsChangedMessagePacketHandler = new UserCredentialsChangedMessagePacketHandler(this);
			m_siteGuid = siteGuid;
			m_clientVersion = clientVersion;
			// Due time and period are both Infinite, so the callback cannot fire until
			// LoginCallback schedules it with Change.
			m_AvailableRequestPacketTimer = new System.Threading.Timer(new TimerCallback(this.SendAvailableRequestPacket), null, Timeout.Infinite, Timeout.Infinite);
			if (m_evrotecLog != null)
			{
				// The server and port are logged with the invariant culture because the static
				// cultures may not have been set yet.
				m_evrotecLog.Write(LogLevel.Debug, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Server: {0}:{1}", m_serverName, m_serverPort));
			}
		}

		/// <summary>
		/// Finalizer path; the m_disposed check skips Dispose if it has already run.
		/// </summary>
		~ClientSessionManager()
		{
			if (!m_disposed)
			{
				Dispose();
			}
		}

		/// <summary>
		/// Calls Logout first, so the handlers are detached from the live session by
		/// UninitializeHandlersForSession before each of them is disposed.
		/// </summary>
		public void Dispose()
		{
			if (!m_disposed)
			{
				// Set before doing the work, so a second call, including the finalizer's call,
				// skips the body.
				this.m_disposed = true;
				// If you need thread safety, use a lock around these
				// operations, as well as in your methods that use the resource.
				Logout();

				m_videoStreamPacketHandler.Dispose();
				m_cameraSettingsPacketHandler.Dispose();
				m_videoSearchPacketHandler.Dispose();
				m_videoStoragePacketHandler.Dispose();
				m_registeredProductPacketHandler.Dispose();
				m_alertsModePacketHandler.Dispose();
				m_userCredentialsChangedMessagePacketHandler.Dispose();
			}

			// Take yourself off of the Finalization queue 
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The culture to be used for JID resource identifiers, as well as parsing text within packets.
		/// </summary>
		public static CultureInfo UICulture
		{
			// Also passed as the stream culture at login and as the Culture of the site
			// registration packet, besides serving as the UI culture of worker threads.
			get 
			{
				return s_uiCulture;
			}
			set 
			{ 
				s_uiCulture = value; 
			}
		}

		/// <summary>
		/// The culture to be used for formatting text within packets.
		/// </summary>
		public static CultureInfo FormatCulture
		{
			// Applied as CurrentCulture by SetThreadCulture, so it controls number and date
			// formatting on the callback threads.
			get 
			{
				return s_formatCulture;
			}
			set 
			{ 
				s_formatCulture = value;
			}
		}

		/// <summary>
		/// Called at the start of every pool-thread and timer callback, because those threads do
		/// not inherit the caller's cultures. Both static cultures must be set beforehand, since
		/// assigning null to a thread culture throws.
		/// </summary>
		public static void SetThreadCulture() 
		{
			Thread.CurrentThread.CurrentUICulture = UICulture;
			Thread.CurrentThread.CurrentCulture = FormatCulture; 
		}

		/// <summary>
		/// Send an UpdateCamerasSetPacket (asynchronously)
		/// </summary>
		/// <param name="cameras">List of cameras to update.</param>
		public void UpdateCamerasAsync(RegisterCameraCollection cameras)
		{
			// On a null session this only logs and returns, so UpdateCamerasComplete is never
			// raised for this call. The result arrives later through UpdateCamerasCallback.
			try
			{
				if( m_session == null)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: m_session is null", MethodBase.GetCurrentMethod().Name));
					}
					return;
				}
				// Construct UpdateCamerasSetPacket
				UpdateCamerasSetPacket p = new UpdateCamerasSetPacket();
				// Each request is addressed to the gateway JID, rebuilt from the stored names on
				// every call.
				p.To = GatewayJabberID();
				// The whole caller collection is appended to the packet's own camera list.
				p.Cameras.AddRange(cameras);
				// Send packet
				m_session.BeginSend(p, this.UpdateCamerasCallback);
			}
			catch(Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
		}

		/// <summary>
		/// Fire-and-callback counterpart of GetStorageSpace. A null session only logs, and an
		/// outcome otherwise reaches StorageSpaceRequestComplete through GetStorageSpaceCallback.
		/// </summary>
		public void GetStorageSpaceAsync()
		{
			try
			{
				if (m_session == null)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: m_session is null", MethodBase.GetCurrentMethod().Name));
					}
					return;
				}
				// Construct StorageSpaceGetPacket
				StorageSpaceGetPacket p = new StorageSpaceGetPacket();
				p.To = GatewayJabberID();
				// Send packet
				m_session.BeginSend(p, this.GetStorageSpaceCallback);
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
		}

		/// <summary>
		/// Gets the total space used by the site.
		/// </summary>
		/// <returns></returns>
		public GetStorageSpaceEventArgs GetStorageSpace()
		{
			// Blocks in Session.Send until a reply arrives. A null session, a null reply, a reply
			// of another packet type (the cast throws InvalidCastException) or any other exception
			// all result in null being returned.
			try
			{
				if (m_session == null)
				{
					// Thrown only to reach the shared catch, which logs it; the method then
					// returns null.
					throw new Exception("m_session is null!");
				}
				// Construct StorageSpaceGetPacket
				StorageSpaceGetPacket p = new StorageSpaceGetPacket();
				p.To = GatewayJabberID();
				StorageSpaceResultPacket result = (StorageSpaceResultPacket)m_session.Send(p);
				if (result != null)
				{
					return new GetStorageSpaceEventArgs(result.Total, result.Protected, result.Unprotected, result.AuthChallenge);
				}
				else
				{
					return null;
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
			return null;
		}

		/// <summary>
		/// Blocking form of the stored-video request. It returns the reply's file collection
		/// wrapped in event args, or null on a null session, a null reply, a reply of the wrong
		/// type or any exception.
		/// </summary>
		public VideoCollectionEventArgs GetStoredVideoList()
		{
			try
			{
				if (this.m_session == null)
				{
					throw new Exception("m_session is null!");
				}
				// Construct StoredVideosGetPacket
				StoredVideosGetPacket p = new StoredVideosGetPacket();
				p.To = GatewayJabberID();
				StoredVideosResultResponse result = (StoredVideosResultResponse)this.m_session.Send(p);
				if (result != null)
				{
					// forward the collection
					return new VideoCollectionEventArgs(result.Files);
				}
				else
				{
					return null;
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					this.m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a list of all the video segments that exist on the server. (asynchronously)
		/// </summary>
		public void GetStoredVideoListAsync()
		{
			// Sends the same request without blocking; GetStoredVideoListCallback raises
			// StoredVideoRequestComplete with the files or with the error.
			try
			{
				if (m_session == null)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: m_session is null", MethodBase.GetCurrentMethod().Name));
					}
					return;
				}
				// Construct StoredVideosGetPacket
				StoredVideosGetPacket p = new StoredVideosGetPacket();
				p.To = GatewayJabberID();
				// Send packet
				m_session.BeginSend(p, this.GetStoredVideoListCallback);
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					this.m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
		}

		/// <summary>
		/// Send an UpdateCamerasSetPacket (synchronously)
		/// </summary>
		/// <param name="cameras">List of cameras to update.</param>
		public ResponseTypeEventArgs UpdateCameras(RegisterCameraCollection cameras)
		{
			// Never returns null. A null session, a null reply, a wrong reply type or any
			// exception all yield a ResponseTypeEventArgs of Fail; otherwise the gateway's own
			// Result is passed through.
			try
			{
				if (m_session == null)
				{
					throw new Exception("m_session is null!");
				}
				// Construct UpdateCamerasSetPacket
				UpdateCamerasSetPacket p = new UpdateCamerasSetPacket();
				p.To = GatewayJabberID();
				p.Cameras.AddRange(cameras);
				UpdateCamerasResultResponse result = (UpdateCamerasResultResponse)m_session.Send(p);
				if (result != null)
				{
					return new ResponseTypeEventArgs(result.Result);
				}
				else
				{
					return new ResponseTypeEventArgs(ResponseType.Fail);
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
			return new ResponseTypeEventArgs(ResponseType.Fail);
		}

		/// <summary>
		/// Sends a VideoStreamEndedGetPacket
		/// </summary>
		/// <param name="streamName"></param>
		/// <param name="streamType"></param>
		/// <param name="url"></param>
		public ResponseTypeEventArgs VideoStreamEnded(string streamName, StreamType streamType, Uri url, StateCodes state, bool durationValid, TimeSpan duration)
		{
			// Copies every argument into the packet unchanged and blocks for the gateway's reply,
			// mapping failures to Fail in the same way as UpdateCameras.
			try
			{
				if (m_session == null)
				{
					throw new Exception("m_session is null!");
				}
				VideoStreamEndedGetPacket p = new VideoStreamEndedGetPacket();
				p.To = GatewayJabberID();
				p.StreamName = streamName;
				p.Stream = streamType;
				p.Url = url;
				p.State = state;
				p.DurationValid = durationValid;
				p.Duration = duration;
				VideoStreamEndedResultResponse response = (VideoStreamEndedResultResponse)m_session.Send(p);
				if (response != null)
				{
					return new ResponseTypeEventArgs(response.Result);
				}
				else
				{
					return new ResponseTypeEventArgs(ResponseType.Fail);
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
			return new ResponseTypeEventArgs(ResponseType.Fail);
		}

		/// <summary>
		/// Blocking registration of the cameras, with the same Fail mapping as UpdateCameras.
		/// </summary>
		public ResponseTypeEventArgs RegisterCameras(RegisterCameraCollection cameras)
		{
			try
			{
				if (m_session == null)
				{
					throw new Exception("m_session is null!");
				}
				RegisterCamerasSetPacket p = new RegisterCamerasSetPacket();
				p.To = GatewayJabberID();
				p.Cameras.AddRange(cameras);
				RegisterCamerasResultResponse result = (RegisterCamerasResultResponse)m_session.Send(p);
				if (result != null)
				{
					return new ResponseTypeEventArgs(result.Result);
				}
				else
				{
					return new ResponseTypeEventArgs(ResponseType.Fail);
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
			return new ResponseTypeEventArgs(ResponseType.Fail);
		}

		/// <summary>
		/// Sends a RegisterCamerasSetPacket
		/// </summary>
		/// <param name="cameras"></param>
		public void RegisterCamerasAsync(RegisterCameraCollection cameras)
		{
			// Non-blocking registration; the outcome arrives through RegisterCamerasCallback,
			// except on a null session, where nothing is raised.
			try
			{
				if ( m_session == null)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: m_session is null", MethodBase.GetCurrentMethod().Name));
					}
					return;
				}
				RegisterCamerasSetPacket p = new RegisterCamerasSetPacket();
				p.To = GatewayJabberID();
				p.Cameras.AddRange(cameras);
				m_session.BeginSend(p, this.RegisterCamerasCallback);
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
		}

		/// <summary>
		/// Holds at most one session: any existing one is logged out first. Failures while starting
		/// the login raise LoginComplete right away, with true as the third argument. Failures
		/// inside LoginCallback pass false.
		/// </summary>
		public void LoginAsync(string userName, string password, string resource)
		{
			try
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Debug, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Login: userName: {0}, resource: {1}{2}", userName, resource, (m_session == null) ? "" : string.Format(CultureInfo.InvariantCulture, ", Already Logged in: )", m_session.ClientJID)));
				}
				// Logout detaches the old session's handlers and disposes it before the
				// replacement is created in LoginCallback.
				if (m_session != null)
				{
					Logout();
				}
				// Build login arguments
				bool autoConnectIfNecessary = true;
				// Server and port come from the settings captured in the constructor.
				ConnectionOptions options = new ConnectionOptions(m_serverName,m_serverPort);
				options.StreamCulture = UICulture;
				// The user name is escaped so that characters not allowed in a JID node are
				// encoded before login.
				string escapedUserName = JabberID.EscapeNode(userName);
				// This version will put the connection process on a worker thread.
				IAsyncResult ar = Session.BeginLogin(escapedUserName, password, resource, autoConnectIfNecessary, options, null, null);
				// Callback args
				bool queued = ThreadPool.QueueUserWorkItem(new WaitCallback(LoginCallback), ar);
				// If queueing fails, EndLogin is never called and LoginComplete never fires; the
				// only trace is this log entry.
				if( !queued && m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Failed to queue LoginCallback on a thread pool thread", MethodBase.GetCurrentMethod().Name));
				}
			}
			catch (FileNotFoundException e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
				// A missing file and any unclassified exception are reported as Error, while a
				// socket failure is reported as Fail.
				FireEventAsync(LoginComplete, new ResponseTypeEventArgs(ResponseType.Error, e, true));
			}
			catch(SocketException e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}, Sockets.SocketException: {1}", MethodBase.GetCurrentMethod().Name, e.Message));
				}
				FireEventAsync(LoginComplete, new ResponseTypeEventArgs(ResponseType.Fail, e, true));
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
				FireEventAsync(LoginComplete, new ResponseTypeEventArgs(ResponseType.Error, e, true));
			}
		}

		/// <summary>
		/// Safe to call with no session; the finally block then only sets the field to null again.
		/// Otherwise it detaches events and handlers first, so the old session stops calling into
		/// this manager. It sends unavailable presence and closes the stream only while connected,
		/// and it stops the keep-alive timer.
		/// </summary>
		public void Logout()
		{
			try
			{
				if (m_session != null)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Debug, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Logout: ClientJID: {0}",m_session.ClientJID));
					}

					// These four subscriptions are the ones added in LoginCallback; removing them
					// here keeps the old session from raising manager events during teardown.
					m_session.OnAsynchronousException -= Session_OnAsynchronousException;
					m_session.OnAsynchronousExceptionWithSocketID -= Session_OnAsynchronousExceptionWithSocketID;
					m_session.StreamOpenEvent -= Session_StreamOpenEvent;
					m_session.StreamCloseEvent -= Session_StreamCloseEvent;
					UninitializeHandlersForSession();

					// SendAndForget does not wait for a reply, so Logout does not block on the
					// server before closing the stream.
					if (m_session.IsConnected)
					{
						UnavailableRequest mUnavailable = new UnavailableRequest("Evrotec");
						m_session.SendAndForget(mUnavailable);
						m_session.CloseStream();
					}
					// make sure the timer is disabled
					m_AvailableRequestPacketTimer.Change(Timeout.Infinite, Timeout.Infinite);
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in Logout: {0}", e));
				}
			}
			finally
			{
				// Runs even if the unsubscribe or close steps threw, so the session is always
				// disposed and m_session ends up null.
				if (m_session != null)
				{
					m_session.Dispose();
				}
				m_session = null;
			}
		}

		/// <summary>
		/// Does nothing at all, and raises no event, when there is no session. Only BeginSend is
		/// guarded by the try block, so an exception while building the packet reaches the caller.
		/// </summary>
		public void RegisterSiteAsync(Version evrotecVersion, string siteName, Guid siteGuid, SiteOperatingSystem operatingSystem)
		{
			if (m_session != null)
			{
				RegisterSiteSetPacket rss = new RegisterSiteSetPacket();
				rss.Culture = UICulture;
				rss.To = GatewayJabberID();
				// The version parts are copied one by one; a Version built from two parts, such as
				// 3.1, has Build and Revision of -1, and those values are sent as they are.
				rss.Major = evrotecVersion.Major;
				rss.Minor = evrotecVersion.Minor;
				rss.Build = evrotecVersion.Build;
				rss.Revision = evrotecVersion.Revision;
				rss.SiteName = siteName;
				rss.SiteGuid = siteGuid;
				rss.Online = true;
				// The resource is taken from the live session's client JID, which is why a session
				// is required before the packet is built.
				rss.JIDResource = m_session.ClientJID.Resource;
				rss.OperatingSystem = operatingSystem;
				try
				{
					m_session.BeginSend(rss, this.RegisterSiteCallback);
				}
				catch (Exception e)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in BeginRegisterSite: {0}", e));
					}
				}
			}
		}

		/// <summary>
		/// With a gateway name A and a server name B the result is the JID "A.B", formatted with
		/// the invariant culture.
		/// </summary>
		private JabberID GatewayJabberID()
		{
			return new JabberID(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", m_gatewayName, m_serverName));
		}

		/// <summary>
		/// Silently drops the packet when there is no session or it is not connected; exceptions
		/// from the library's send are left to the caller.
		/// </summary>
		public void SendAndForget(Packet p)
		{
			if (m_session != null && m_session.IsConnected)
			{
				m_session.SendAndForget(p);
			}
		}

		/// <summary>
		/// Same as SendAndForget, but any exception is logged instead of propagated.
		/// </summary>
		public void SendAndForgetNoThrow(Packet p)
		{
			try
			{
				this.SendAndForget(p);
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected exception in ClientSessionManager.SendAndForgetNoThrow: {0}", e));
				}
			}
		}

		#region Properties

		/// <summary>
		/// Each handler property forwards to one of the handler objects created in the constructor.
		/// A delegate assigned here stays on that object across logins, because only the session is
		/// replaced. The null checks make the getter return null and the setter do nothing if the
		/// handler object is missing.
		/// </summary>
		public HandlerDelegates.DeletedVideosHandlerDelegate DeletedVideosMessagePacketHandler
		{
			get
			{
				return this.m_videoStoragePacketHandler == null ? null : this.m_videoStoragePacketHandler.DeletedVideosMessagePacketHandler;
			}
			set
			{
				if (this.m_videoStoragePacketHandler != null)
				{
					this.m_videoStoragePacketHandler.DeletedVideosMessagePacketHandler = value;
				}
			}
		}

		/// <summary>
		/// The video stream handler backs three of these delegates: end of stream, control messages
		/// and stream requests.
		/// </summary>
		public HandlerDelegates.EndVideoStreamHandlerDelegate EndVideoStreamHandler
		{
			get
			{
				return this.m_videoStreamPacketHandler == null ? null : this.m_videoStreamPacketHandler.EndVideoStreamHandler;
			}
			set
			{
				if (this.m_videoStreamPacketHandler != null)
				{
					this.m_videoStreamPacketHandler.EndVideoStreamHandler = value;
				}
			}
		}

		public HandlerDelegates.VideoControlHandlerDelegate VideoControlMessageHandler
		{
			get
			{
				return this.m_videoStreamPacketHandler == null ? null : this.m_videoStreamPacketHandler.VideoControlMessageHandler;
			}
			set
			{
				if (this.m_videoStreamPacketHandler != null)
				{
					this.m_videoStreamPacketHandler.VideoControlMessageHandler = value;
				}
			}
		}

		public HandlerDelegates.VideoRequestHandlerDelegate VideoRequestHandler
		{
			get
			{
				return this.m_videoStreamPacketHandler == null ? null : this.m_videoStreamPacketHandler.VideoRequestHandler;
			}
			set
			{
				if (this.m_videoStreamPacketHandler != null)
				{
					this.m_videoStreamPacketHandler.VideoRequestHandler = value;
				}
			}
		}

		/// <summary>
		/// Get and set requests for camera settings are served by the same camera settings handler.
		/// </summary>
		public HandlerDelegates.CameraGetSettingsHandlerDelegate CameraGetSettingsHandler
		{
			get
			{
				return this.m_cameraSettingsPacketHandler == null ? null : this.m_cameraSettingsPacketHandler.CameraGetSettingsHandler;
			}
			set
			{
				if (this.m_cameraSettingsPacketHandler != null)
				{
					this.m_cameraSettingsPacketHandler.CameraGetSettingsHandler = value;
				}
			}
		}

		public HandlerDelegates.CameraSetSettingsHandlerDelegate CameraSetSettingsHandler
		{
			get
			{
				return this.m_cameraSettingsPacketHandler == null ? null : this.m_cameraSettingsPacketHandler.CameraSetSettingsHandler;
			}
			set
			{
				if (this.m_cameraSettingsPacketHandler != null)
				{
					this.m_cameraSettingsPacketHandler.CameraSetSettingsHandler = value;
				}
			}
		}

		/// <summary>
		/// The three video search delegates share one handler object.
		/// </summary>
		public HandlerDelegates.VideoSearchCamerasHandlerDelegate VideoSearchCamerasHandler
		{
			get
			{
				return this.m_videoSearchPacketHandler == null ? null : this.m_videoSearchPacketHandler.VideoSearchCamerasHandler;
			}
			set
			{
				if (this.m_videoSearchPacketHandler != null)
				{
					this.m_videoSearchPacketHandler.VideoSearchCamerasHandler = value;
				}
			}
		}

		public HandlerDelegates.VideoSearchFieldsHandlerDelegate VideoSearchFieldsHandler
		{
			get
			{
				return this.m_videoSearchPacketHandler == null ? null : this.m_videoSearchPacketHandler.VideoSearchFieldsHandler;
			}
			set
			{
				if (this.m_videoSearchPacketHandler != null)
				{
					this.m_videoSearchPacketHandler.VideoSearchFieldsHandler = value;
				}
			}
		}

		public HandlerDelegates.VideoSearchQueryHandlerDelegate VideoSearchQueryHandler
		{
			get
			{
				return this.m_videoSearchPacketHandler == null ? null : this.m_videoSearchPacketHandler.VideoSearchQueryHandler;
			}
			set
			{
				if (this.m_videoSearchPacketHandler != null)
				{
					this.m_videoSearchPacketHandler.VideoSearchQueryHandler = value;
				}
			}
		}

		/// <summary>
		/// The public name differs from the handler's RegisteredProductMessagePacketHandler member
		/// it forwards to.
		/// </summary>
		public HandlerDelegates.RegisteredProductHandlerDelegate RegisteredProductHandler
		{
			get
			{
				return this.m_registeredProductPacketHandler == null ? null : this.m_registeredProductPacketHandler.RegisteredProductMessagePacketHandler;
			}
			set
			{
				if (this.m_registeredProductPacketHandler != null)
				{
					this.m_registeredProductPacketHandler.RegisteredProductMessagePacketHandler = value;
				}
			}
		}

		/// <summary>
		/// Get and set of the alerts mode share the alerts mode handler.
		/// </summary>
		public HandlerDelegates.AlertsModeGetHandlerDelegate AlertsModeGetHandler
		{
			get
			{
				return this.m_alertsModePacketHandler == null ? null : this.m_alertsModePacketHandler.AlertsModeGetHandler;
			}
			set
			{
				if (this.m_alertsModePacketHandler != null)
				{
					this.m_alertsModePacketHandler.AlertsModeGetHandler = value;
				}
			}
		}

		public HandlerDelegates.AlertsModeSetHandlerDelegate AlertsModeSetHandler
		{
			get
			{
				return this.m_alertsModePacketHandler == null ? null : this.m_alertsModePacketHandler.AlertsModeSetHandler;
			}
			set
			{
				if (this.m_alertsModePacketHandler != null)
				{
					this.m_alertsModePacketHandler.AlertsModeSetHandler = value;
				}
			}
		}

		/// <summary>
		/// Forwards to the handler for user-credentials-changed messages.
		/// </summary>
		public HandlerDelegates.UserCredentialsChangedHandlerDelegate UserCredentialsChangedHandler
		{
			get
			{
				return this.m_userCredentialsChangedMessagePacketHandler == null ? null : this.m_userCredentialsChangedMessagePacketHandler.UserCredentialsChangedHandler;
			}
			set
			{
				if (this.m_userCredentialsChangedMessagePacketHandler != null)
				{
					this.m_userCredentialsChangedMessagePacketHandler.UserCredentialsChangedHandler = value;
				}
			}
		}

		/// <summary>
		/// Reflects the settings as read in the constructor; later changes to the settings do not
		/// reach an existing instance.
		/// </summary>
		public string ServerName
		{
			get
			{
				return this.m_serverName;
			}
		}

		public int ServerPort
		{
			get
			{
				return this.m_serverPort;
			}
		}

		public string GatewayName
		{
			get
			{
				return this.m_gatewayName;
			}
		}

		/// <summary>
		/// False when no session exists, so callers need not check for null themselves.
		/// </summary>
		public bool IsConnected
		{
			get
			{
				bool isConnected = false;
				if (m_session != null)
				{
					isConnected = this.m_session.IsConnected;
				}
				return isConnected;
			}
		}

		#endregion Properties

		#region Timer Callback Method

		/// <summary>
		/// Keep-alive check run on a timer thread. It resends the login presence and then sends an
		/// empty camera update as a blocking round trip. Any failure raises SessionStreamClosed
		/// with Fail and leaves the timer disarmed, so recovery is up to subscribers. On success it
		/// re-arms after the exact configured interval, without the randomisation used at login.
		/// </summary>
		private void SendAvailableRequestPacket(object obj)
		{
			SetThreadCulture();
			try
			{
				if (this.m_session == null)
				{
					// Thrown so that the catch raises SessionStreamClosed and the timer is not
					// re-armed.
					throw new Exception("m_session is null!");
				}
				// Built with the same show value, status text and capabilities as the presence
				// sent in LoginCallback.
				AvailableRequest mSiteAvailable = new AvailableRequest(default(AvailableRequest.ShowValuesEnum), "Command Center");
				mSiteAvailable.EntityCapabilitiesNode = "syriren.command-center";
				mSiteAvailable.EntityCapabilitiesVersion = this.m_clientVersion.ToString();
				mSiteAvailable.EntityCapabilitiesExtensions.Add(this.m_siteGuid);
				// Unlike the presence sent at login, this send uses the blocking Send, so the
				// timer thread waits on it.
				this.m_session.Send(mSiteAvailable);

				// send a basic packet to verify that we're still connected
				UpdateCamerasSetPacket p = new UpdateCamerasSetPacket();
				// No cameras are added, so the packet serves only as a probe whose reply shows
				// that the gateway still answers.
				p.To = this.GatewayJabberID();
				// The as cast turns a reply of any other packet type into null, so that case
				// counts as a failed check instead of throwing.
				UpdateCamerasResultResponse r = this.m_session.Send(p) as UpdateCamerasResultResponse;
				if (r == null)
				{
					if (this.m_evrotecLog != null)
					{
						this.m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Failed to send UpdateCamerasSetPacket in periodic connection check.  Attempting reconnection."));
					}
					// Reported as a closed stream so that the same subscriber logic handles a
					// silent connection loss.
					FireEventAsync(this.SessionStreamClosed, new SessionStreamClosedEventArgs(ResponseType.Fail));
				}
				else
				{
					// schedule the next keep alive packet
					m_AvailableRequestPacketTimer.Change(m_availablePresencePacketMillisecondInterval, Timeout.Infinite);
				}
			}
			catch (Exception e)
			{
				if (this.m_evrotecLog != null)
				{
					this.m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
				FireEventAsync(this.SessionStreamClosed, new SessionStreamClosedEventArgs(ResponseType.Fail));
			}
		}

		#endregion Timer Callback Method

		#region GWS Response Callbacks

		/// <summary>
		/// The state argument is the IAsyncResult from BeginLogin. The session is kept only when it
		/// is both connected and authenticated. On success, handlers are registered before presence
		/// is sent, so packets that arrive in response can be parsed. LoginComplete is queued
		/// before the session events are hooked up and the timer is armed.
		/// </summary>
		protected void LoginCallback(object state)
		{
			SetThreadCulture();
			try
			{
				// have to cast the first param back into an IAsyncResult
				IAsyncResult ar = (IAsyncResult)state;
				// EndLogin waits for the login started in LoginAsync; any connection,
				// authentication or timeout error surfaces here and is sorted by the catch blocks
				// below.
				this.m_session = Session.EndLogin(ar);
				// test session state
				if (this.m_session == null)
				{
					if (this.m_evrotecLog != null)
					{
						this.m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: LoginCallback - EndLogin returned null!"));
					}
					// fire event
					FireEventAsync(this.LoginComplete, new ResponseTypeEventArgs(ResponseType.Fail));
				}
				else
				{
					// test session state
					if (!this.m_session.IsConnected || !this.m_session.IsAuthenticated)
					{
						if (this.m_evrotecLog != null)
						{
							this.m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: LoginCallback, session not usable - IsConnected: {0}, IsAuthenticated: {1}!", this.m_session.IsConnected, this.m_session.IsAuthenticated));
						}
						try
						{
							if (this.m_session.IsConnected)
							{
								this.m_session.CloseStream();
							}
						}
						catch (Exception)
						{
							// do nothing, we're already failing 
						}
						finally 
						{
							// Runs even if CloseStream throws, so an unusable session is never
							// left in m_session.
							if (this.m_session != null)
							{
								this.m_session.Dispose();
							}
							this.m_session = null;
						}
						// fire event
						FireEventAsync(this.LoginComplete, new ResponseTypeEventArgs(ResponseType.Fail));
					}
					else
					{
						// Must run before any packet is sent, so that replies and unsolicited
						// packets have parsers and handlers on the new session.
						this.InitializeHandlersForSession();
						AvailableRequest mSiteAvailable = new AvailableRequest(default(AvailableRequest.ShowValuesEnum), "Command Center");
						mSiteAvailable.EntityCapabilitiesNode = "syriren.command-center";
						mSiteAvailable.EntityCapabilitiesVersion = this.m_clientVersion.ToString();
						mSiteAvailable.EntityCapabilitiesExtensions.Add(this.m_siteGuid);
						this.m_session.SendAndForget(mSiteAvailable);
						// fire event
						FireEventAsync(this.LoginComplete, new ResponseTypeEventArgs(ResponseType.Success));

						// Hooked up only for a usable session; Logout removes exactly these four
						// subscriptions.
						this.m_session.OnAsynchronousException += new Session.OnAsynchronousExceptionEventHandler(Session_OnAsynchronousException);
						this.m_session.OnAsynchronousExceptionWithSocketID += new Session.OnAsynchronousExceptionWithSocketIDEventHandler(Session_OnAsynchronousExceptionWithSocketID);
						this.m_session.StreamOpenEvent += new Session.StreamOpenEventEventHandler(Session_StreamOpenEvent);
						this.m_session.StreamCloseEvent += new Session.StreamCloseEventEventHandler(Session_StreamCloseEvent);

						// schedule the first connection check packet _after_ logon succeeds.
						if (this.m_availablePresencePacketMillisecondInterval > 1)
						{
							// randomize the scheduling of the available request packet
							// choose a random number of millseconds between half the configured interval and twice the configured interval. 
							Random schedRand = new Random(Environment.TickCount);
							// The first check is scheduled at a random time from half to twice the
							// interval, with the upper bound exclusive. For the default 7,200,000
							// ms that is Next(3600000, 14400000), between one and four hours. An
							// interval of 1 or less skips scheduling, which turns the keep-alive
							// off. An interval above int.MaxValue / 2 overflows when doubled, so
							// Random.Next throws and the general catch handles it.
							int scheduleTime = schedRand.Next(this.m_availablePresencePacketMillisecondInterval/2, this.m_availablePresencePacketMillisecondInterval*2);
							if (m_evrotecLog != null)
							{
								m_evrotecLog.Write(LogLevel.Debug, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: LoginCallback, scheduling available request packet in {0} milliseconds", scheduleTime));
							}
							m_AvailableRequestPacketTimer.Change(scheduleTime, Timeout.Infinite);
						}
					}
				}
			}
			catch (NotAuthorizedSASLException)
			{
				// fire event
				FireEventAsync(this.LoginComplete, new ResponseTypeEventArgs(ResponseType.Deny));
			}
			catch (SocketException e)
			{
				// Each failure is mapped to a result type. A SASL rejection becomes Deny, a socket
				// failure or a library timeout becomes Fail, and anything else becomes Error. All
				// carry false as the third argument, unlike the failures raised directly in
				// LoginAsync.
				if (this.m_evrotecLog != null)
				{
					this.m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unable to connect to server when logging in: {0}", e.Message));
				}
				// fire event
				FireEventAsync(this.LoginComplete, new ResponseTypeEventArgs(ResponseType.Fail, e, false));
			}
			catch (Coversant.SoapBox.Base.TimeoutException e)
			{
				if (this.m_evrotecLog != null)
				{
					this.m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager, Timeout: {0}", e.Message));
				}
				// fire event
				FireEventAsync(this.LoginComplete, new ResponseTypeEventArgs(ResponseType.Fail, e, false));
			}
			catch (Exception e)
			{
				if (this.m_evrotecLog != null)
				{
					this.m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in LoginCallback: {0}", e));
				}
				// fire event
				FireEventAsync(this.LoginComplete, new ResponseTypeEventArgs(ResponseType.Error, e, false));
			}
		}

		/// <summary>
		/// A matching reply returns early after raising its result. A null session, a reply of
		/// another type or any exception falls through to the final line, which raises
		/// RegisterCamerasComplete with Error.
		/// </summary>
		protected void RegisterCamerasCallback(IAsyncResult ar)
		{
			SetThreadCulture();
			try	
			{
				if (m_session == null)
				{
					throw new Exception("m_session is null!");
				}
				// Receive ResultPacket
				Packet p = m_session.EndSend(ar);
				if (p is RegisterCamerasResultResponse)
				{
					RegisterCamerasResultResponse result = p as RegisterCamerasResultResponse;
					FireEventAsync(this.RegisterCamerasComplete, new ResponseTypeEventArgs(result.Result));
					return;
				}
				else
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: received {1}", MethodBase.GetCurrentMethod().Name, p.GetType().Name));
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
			// Reached by every non-success path, so each of those paths still produces a
			// completion event.
			FireEventAsync(this.RegisterCamerasComplete, new ResponseTypeEventArgs(ResponseType.Error));
		}

		/// <summary>
		/// Unlike the camera callbacks, each failure branch raises its own event. The args carry
		/// either the caught exception or an InvalidOperationException whose message is the
		/// unexpected packet's type name.
		/// </summary>
		protected void GetStoredVideoListCallback(IAsyncResult ar)
		{
			SetThreadCulture();
			try	
			{
				if (m_session == null)
				{
					throw new Exception("m_session is null!");
				}
				// Receive ResultPacket
				Packet p = m_session.EndSend(ar);
				if (p is StoredVideosResultResponse)
				{
					StoredVideosResultResponse result = p as StoredVideosResultResponse;
					FireEventAsync(StoredVideoRequestComplete, new VideoCollectionEventArgs(result.Files));
				}
				else
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: received {1}", MethodBase.GetCurrentMethod().Name, p.GetType().Name));
					FireEventAsync(StoredVideoRequestComplete, new VideoCollectionEventArgs(new InvalidOperationException(p.GetType().Name), false));
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
				FireEventAsync(StoredVideoRequestComplete, new VideoCollectionEventArgs(e, false));
			}
		}

		/// <summary>
		/// Follows the same pattern as GetStoredVideoListCallback. Success passes the total,
		/// protected and unprotected amounts and the auth challenge from the reply.
		/// </summary>
		protected void GetStorageSpaceCallback(IAsyncResult ar)
		{
			SetThreadCulture();
			try
			{
				if (m_session == null)
				{
					throw new Exception("m_session is null!");
				}
				// Receive ResultPacket
				Packet p = m_session.EndSend(ar);
				if (p is StorageSpaceResultPacket)
				{
					StorageSpaceResultPacket result = p as StorageSpaceResultPacket;
					FireEventAsync(StorageSpaceRequestComplete, new GetStorageSpaceEventArgs(result.Total, result.Protected, result.Unprotected, result.AuthChallenge));
				}
				else
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: received {1}", MethodBase.GetCurrentMethod().Name, p.GetType().Name));
					FireEventAsync(StorageSpaceRequestComplete, new GetStorageSpaceEventArgs(new InvalidOperationException(p.GetType().Name), false));
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
				FireEventAsync(StorageSpaceRequestComplete, new GetStorageSpaceEventArgs(e, false));
			}
		}

		/// <summary>
		/// Uses the same structure as RegisterCamerasCallback; every non-success path ends in the
		/// trailing Error event.
		/// </summary>
		protected void UpdateCamerasCallback(IAsyncResult ar)
		{
			SetThreadCulture();
			try	
			{
				if (m_session == null)
				{
					throw new Exception("m_session is null!");
				}
				// Receive ResultPacket
				Packet p = m_session.EndSend(ar);
				if (p is UpdateCamerasResultResponse)
				{
					UpdateCamerasResultResponse result = p as UpdateCamerasResultResponse;
					FireEventAsync(UpdateCamerasComplete, new ResponseTypeEventArgs(result.Result));
					return;
				}
				else
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: received {1}", MethodBase.GetCurrentMethod().Name, p.GetType().Name));
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error, "XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
				}
			}
			FireEventAsync(UpdateCamerasComplete, new ResponseTypeEventArgs(ResponseType.Error));
		}

		/// <summary>
		/// If the session was logged out before the reply arrived, EndSend is not called and no
		/// RegisterSiteComplete is raised. Otherwise a timeout, an error reply (logged with its
		/// error code), a wrong packet type or any other exception each become a Fail result
		/// carrying the exception.
		/// </summary>
		protected void RegisterSiteCallback(IAsyncResult ar) 
		{
			SetThreadCulture();
			if (m_session != null)
			{
				try 
				{
					Packet p = m_session.EndSend(ar);
					if (p is RegisterSiteResultResponse)
					{
						RegisterSiteResultResponse rs_rsp = p as RegisterSiteResultResponse;
						// On success the result, the registered products and the maximum reconnect
						// delay are passed through from the gateway reply.
						FireEventAsync(RegisterSiteComplete, new RegisterSiteCompleteEventArgs(rs_rsp.Result, rs_rsp.RegisteredProducts, rs_rsp.MaxReconnectDelay));
					}
					else
					{
						m_evrotecLog.Write(LogLevel.Error,"XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}: received {1}", MethodBase.GetCurrentMethod().Name, p.GetType().Name));
						FireEventAsync(RegisterSiteComplete, new RegisterSiteCompleteEventArgs(ResponseType.Fail, new InvalidOperationException(p.GetType().Name), false));
					}
				}
				catch (Coversant.SoapBox.Base.TimeoutException e)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Error,"XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Timeout in {0}.{1}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name));
					}
					FireEventAsync(RegisterSiteComplete, new RegisterSiteCompleteEventArgs(ResponseType.Fail, e, false));
				}
				catch (PacketException e)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(
							LogLevel.Error,"XMPP", 
							string.Format( 
							CultureInfo.InvariantCulture, 
							"XMPP Session Manager: Error packet received in {0}.{1}. Error code: {2}, Type: {3}, Message: {4}", 
							MethodInfo.GetCurrentMethod().DeclaringType.FullName, 
							MethodBase.GetCurrentMethod().Name,
							e.ErrorCode,
							e.GetType().FullName,
							e.Message));
					}
					FireEventAsync(RegisterSiteComplete, new RegisterSiteCompleteEventArgs(ResponseType.Fail, e, false));
				}
				catch (Exception e)
				{
					if (m_evrotecLog != null)
					{
						m_evrotecLog.Write(LogLevel.Error,"XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected error in {0}.{1}.\r\n{2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, e));
					}
					FireEventAsync(RegisterSiteComplete, new RegisterSiteCompleteEventArgs(ResponseType.Fail, e, false));
				}
			}
		}
		#endregion GWS Response Callbacks
		
		#region Session Events

		/// <summary>
		/// Only logs; asynchronous session exceptions do not raise any manager event.
		/// </summary>
		private void Session_OnAsynchronousException(Exception ex)
		{
			if (m_evrotecLog != null)
			{
				string msg = string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Session raised async exception: {0}", ex);
				m_evrotecLog.Write(LogLevel.Error,"XMPP", msg);
			}
		}

		private void Session_OnAsynchronousExceptionWithSocketID(Exception ex, long socketID)
		{
			if (m_evrotecLog != null)
			{
				string msg = string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Session raised async exception with socket id ({0}): {1}", socketID, ex);
				m_evrotecLog.Write(LogLevel.Error,"XMPP", msg);
			}
		}

		/// <summary>
		/// Logs the stream details and forwards the notice as SessionStreamOpened with empty args.
		/// </summary>
		private void Session_StreamOpenEvent(StreamOpenEventArgs eventArgs)
		{ 
			if( m_evrotecLog != null)
			{
				string msg = string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Session raised stream open event: From: {0}, ID: {1}, Status: {2}, StreamFeatures: {3}", eventArgs.SessionFrom, eventArgs.SessionFrom, eventArgs.Status, eventArgs.StreamFeatures);
				m_evrotecLog.Write(LogLevel.Debug,"XMPP", msg);
			}
			FireEventAsync(SessionStreamOpened, EventArgs.Empty);
		}

		/// <summary>
		/// Uses the parameterless SessionStreamClosedEventArgs constructor, whereas the keep-alive
		/// failure passes ResponseType.Fail. The close reason itself only reaches the log.
		/// </summary>
		private void Session_StreamCloseEvent(ConnectionCloseReason reason)
		{
			if( m_evrotecLog != null)
			{
				string msg = string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Session raised stream close event: {0}", reason);
				m_evrotecLog.Write(LogLevel.Debug,"XMPP", msg);
			}
			FireEventAsync(SessionStreamClosed, new SessionStreamClosedEventArgs());
		}

		#endregion Session Events

		#region Session Handler Registration		   
		/// <summary>
		/// Requires a live m_session and is called only from LoginCallback once the session is
		/// connected and authenticated. It first lets the library scan the assemblies that contain
		/// the custom packet types, so those packets can be parsed. It then adds the manager's own
		/// handlers for messages, presence and IQ packets and attaches each business handler
		/// object.
		/// </summary>
		protected void InitializeHandlersForSession()
		{
			AssemblyPacketScanner.BuildPriorityTrees(typeof(MacAddress).Assembly, this.m_session);
			AssemblyPacketScanner.BuildPriorityTrees(typeof(CameraGetSettingsPacket).Assembly, this.m_session);
			AssemblyPacketScanner.BuildPriorityTrees(typeof(RegisterCamerasSetPacket).Assembly, this.m_session);
			AssemblyPacketScanner.BuildPriorityTrees(typeof(RegisterSiteSetPacket).Assembly, this.m_session);
			AssemblyPacketScanner.BuildPriorityTrees(typeof(AlertsModeGetPacket).Assembly, this.m_session);
			AssemblyPacketScanner.BuildPriorityTrees(typeof(VideoSearchFieldsGetPacket).Assembly, this.m_session);
			AssemblyPacketScanner.BuildPriorityTrees(typeof(VideoRequestGetPacket).Assembly, this.m_session);
			// Add message handlers. These packets need handlers, otherwise they will throw an exception when they arrive
			// because the packet has no parser and therefore cannot be deserialized.
			m_session.AddHandler(typeof(MessageErrorPacket), this.OnIncomingMessage);
			// Every message, presence and IQ handler below points at one of the empty methods
			// further down, so matching packets are parsed and then dropped.
			m_session.AddHandler(typeof(MessagePacket), this.OnIncomingMessage);
			m_session.AddHandler(typeof(NormalMessagePacket), this.OnIncomingMessage);

			// Presence
			m_session.AddHandler(typeof(AvailableRequest), this.OnIncomingPresence);
			// All eight presence packet types share the same empty handler.
			m_session.AddHandler(typeof(UnavailableRequest), this.OnIncomingPresence);
			m_session.AddHandler(typeof(ProbeRequest), this.OnIncomingPresence);
			m_session.AddHandler(typeof(SubscribeRequest), this.OnIncomingPresence);
			m_session.AddHandler(typeof(SubscribedResponse), this.OnIncomingPresence);
			m_session.AddHandler(typeof(UnsubscribeRequest), this.OnIncomingPresence);
			m_session.AddHandler(typeof(UnsubscribedResponse), this.OnIncomingPresence);
			m_session.AddHandler(typeof(ErrorResponse), this.OnIncomingPresence);

			// IQ
			m_session.AddHandler(typeof(IQErrorResponse), this.OnIncomingIQError);
			// The generic IQ types get their own empty handlers, while the custom IQ packets are
			// handled by the objects attached below.
			m_session.AddHandler(typeof(IQResultResponse), this.OnIncomingIQResult);
			m_session.AddHandler(typeof(IQGetPacket), this.OnIncomingIQGetPacket);
			m_session.AddHandler(typeof(IQSetPacket), this.OnIncomingIQSetPacket);

			// Initialize packet handlers
			m_cameraSettingsPacketHandler.InitializePacketHandlers(m_session);
			// Each handler object registers its own packet types on the current session.
			m_videoSearchPacketHandler.InitializePacketHandlers(m_session);
			m_videoStreamPacketHandler.InitializePacketHandlers(m_session);
			m_registeredProductPacketHandler.InitializePacketHandlers(m_session);
			m_videoStoragePacketHandler.InitializePacketHandlers(m_session);
			m_alertsModePacketHandler.InitializePacketHandlers(m_session);
			m_userCredentialsChangedMessagePacketHandler.InitializePacketHandlers(m_session);
		}

		/// <summary>
		/// Called from Logout while the session is still open. It removes the presence and IQ
		/// handlers added at login and detaches each business handler object from the session.
		/// </summary>
		protected void UninitializeHandlersForSession()
		{
			// Presence
			m_session.RemoveHandler(typeof(AvailableRequest), this.OnIncomingPresence);
			m_session.RemoveHandler(typeof(UnavailableRequest), this.OnIncomingPresence);
			m_session.RemoveHandler(typeof(ProbeRequest), this.OnIncomingPresence);
			m_session.RemoveHandler(typeof(SubscribeRequest), this.OnIncomingPresence);
			m_session.RemoveHandler(typeof(SubscribedResponse), this.OnIncomingPresence);
			m_session.RemoveHandler(typeof(UnsubscribeRequest), this.OnIncomingPresence);
			m_session.RemoveHandler(typeof(UnsubscribedResponse), this.OnIncomingPresence);
			m_session.RemoveHandler(typeof(ErrorResponse), this.OnIncomingPresence);

			// IQ
			m_session.RemoveHandler(typeof(IQErrorResponse), this.OnIncomingIQError);
			m_session.RemoveHandler(typeof(IQResultResponse), this.OnIncomingIQResult);
			m_session.RemoveHandler(typeof(IQGetPacket), this.OnIncomingIQGetPacket);
			m_session.RemoveHandler(typeof(IQSetPacket), this.OnIncomingIQSetPacket);

			// Uninitialize handlers
			m_videoStreamPacketHandler.UninitializePacketHandlers(m_session);
			// Detaches the handler objects, the video stream handler first and the rest in their
			// registration order.
			m_cameraSettingsPacketHandler.UninitializePacketHandlers(m_session);
			m_videoSearchPacketHandler.UninitializePacketHandlers(m_session);
			m_registeredProductPacketHandler.UninitializePacketHandlers(m_session);
			m_videoStoragePacketHandler.UninitializePacketHandlers(m_session);
			m_alertsModePacketHandler.UninitializePacketHandlers(m_session);
			m_userCredentialsChangedMessagePacketHandler.UninitializePacketHandlers(m_session);
		}
		#endregion Session Handler Registration

		#region Incoming Packet Handlers

		/// <summary>
		/// Empty handler: packets routed here are parsed and then dropped.
		/// </summary>
		protected void OnIncomingMessage(Packet p)
		{
		}

		protected void OnIncomingPresence(Packet p)
		{
		}

		protected void OnIncomingRoster(Packet p)
		{
		}

		protected void OnIncomingRosterChange(Packet p)
		{
		}

		/// <summary>
		/// Empty handler for IQ errors; errors that answer a request this manager sent reach the
		/// caller through EndSend or Send instead.
		/// </summary>
		protected void OnIncomingIQError(Packet p)
		{
		}

		protected void OnIncomingIQResult(Packet p)
		{
		}

		protected void OnIncomingIQGetPacket(Packet p)
		{
		}

		protected void OnIncomingIQSetPacket(Packet p)
		{
		}

		#endregion Incoming Packet Handlers

		#region Event Firing

		/// <summary>
		/// Does nothing when the event has no subscribers. Otherwise it takes a snapshot of the
		/// invocation list and queues each subscriber as its own pool work item, so they may run
		/// concurrently and in any order. Unsubscribing after this call does not cancel work that
		/// is already queued. The class constraint lets an event field of any delegate type be
		/// passed in and treated as a Delegate.
		/// </summary>
		protected void FireEventAsync<TDelegate, TArgs>(TDelegate eventDelegate, TArgs eventArgs) where TDelegate : class
		{
			if (eventDelegate != null)
			{
				// get the delegate
				Delegate[] handles;
				handles = (eventDelegate as Delegate).GetInvocationList();
				// Loop thru the number of registered methods
				foreach(Delegate delegateToCall in handles)
				{
					// The sender is always this manager, and the same args object is shared by
					// every subscriber.
					FireEventAsyncInfo handlerInfo = new FireEventAsyncInfo(delegateToCall, this, eventArgs);

					// put the execution on a thread pool thread so that setting up the handlers won't hog the thread
					// of execution
					bool queued = ThreadPool.QueueUserWorkItem(
						new WaitCallback(this.FireEventAsyncCallback),
						handlerInfo);

					// If queueing fails, that subscriber is skipped for this firing and only a log
					// entry remains.
					if( !queued && m_evrotecLog != null)
					{
						m_evrotecLog.Write(
							LogLevel.Error, 
							string.Format(
							CultureInfo.InvariantCulture, 
							"XMPP Session Manager: Failed to queue FireEventAsyncCallback on a thread pool thread in {0} with {1} targetting {2}.", 
							MethodBase.GetCurrentMethod().Name,
							delegateToCall.Method.Name,
							(delegateToCall.Target != null) ? delegateToCall.Target.GetType().FullName : "null"));
					}
				}
			}
		}

		/// <summary>
		/// An immutable bundle of one handler, its sender and its args, passed as the WaitCallback
		/// state to FireEventAsyncCallback.
		/// </summary>
		private class FireEventAsyncInfo
		{
			private Delegate m_handlerDelegate;
			private object m_sender;
			private object m_eventArgs;

			public FireEventAsyncInfo(Delegate handlerDelegate, object sender, object eventArgs)
			{
				this.m_handlerDelegate = handlerDelegate;
				this.m_sender = sender;
				this.m_eventArgs = eventArgs;
			}

			public Delegate HandlerDelegate
			{
				get
				{
					return this.m_handlerDelegate;
				}
			}

			public object Sender
			{
				get
				{
					return this.m_sender;
				}
			}

			public object EventArgs
			{
				get
				{
					return this.m_eventArgs;
				}
			}
		}

		
		/// <summary>
		/// FireEventAsyncCallback
		/// </summary>
		/// <param name="state"></param>
		[OneWay()]
		protected void FireEventAsyncCallback(object state)
		{
			// Note: localize the value of the delegate, when the delegate is invoked,
			// another thread may have changed one of the event handlers and replaced this
			// delegate with a new instance or the user has unsubscribed from the event
			// and the delegate (if it was a single cast) becomes null.  Localizing it 
			// ensures that we won't get a null reference.
			SetThreadCulture();
			// Declared outside the try block so that the catch can name the handler in its log
			// entry.
			Delegate handlerDelegate = null;
			// Always a FireEventAsyncInfo, since FireEventAsync is the only code shown that queues
			// this callback.
			FireEventAsyncInfo eventInfo = (FireEventAsyncInfo)state;
			try
			{
				handlerDelegate = eventInfo.HandlerDelegate;
				object sender = eventInfo.Sender;
				object eventArgs = eventInfo.EventArgs;
				if (handlerDelegate != null)
				{
					// When the handler's target is a control with a created handle, Control.Invoke
					// runs it on that control's UI thread and blocks this pool thread until it
					// returns. Without a handle, or for a target that is not a control,
					// DynamicInvoke runs it here and wraps any exception from the handler in
					// TargetInvocationException, which the catch logs.
					Control target = handlerDelegate.Target as Control;
					// if the delegate target is a System.Windows.Forms.Control, then the Control is a UI Control
					if (target != null && target.IsHandleCreated)
					{
						// UI components was not created on this thread, execute on thread that created them so we don't cross the thread boundry
						target.Invoke(handlerDelegate, new object[] { sender, eventArgs });
					}
					else
					{
						// no target, or the handler is not a UI event thus no cross-thread problems
						handlerDelegate.DynamicInvoke(new object[] { sender, eventArgs });
					}
				}
				else if (m_evrotecLog != null)
				{
					// Logged rather than thrown, because nothing above this pool thread could
					// catch it.
					m_evrotecLog.Write(LogLevel.Error,"XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: {0} unexpectedly received a null handlerDelegate", MethodBase.GetCurrentMethod().Name));
				}
			}
			catch (Exception e)
			{
				if (m_evrotecLog != null)
				{
					m_evrotecLog.Write(LogLevel.Error,"XMPP", string.Format( CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected exception in {0} with {1} targetting {2}: {3}", MethodBase.GetCurrentMethod().Name, handlerDelegate.Method.Name, handlerDelegate.Target != null ? handlerDelegate.Target.GetType().FullName : "null", e));
				}
			}
		}
		#endregion Event Firing

		/// <summary>
		/// Read when LoginCallback schedules the first check and when a successful check re-arms
		/// the timer. A new value therefore takes effect at the next scheduling, not on an
		/// already-armed timer. A value of 1 or less stops LoginCallback from arming the timer.
		/// </summary>
		public int AvailablePresencePacketMillisecondInterval
		{
			get { return m_availablePresencePacketMillisecondInterval; }
			set { m_availablePresencePacketMillisecondInterval = value; }
		}
	}
}
