/*
 * Connects this base station to the online remote viewing service and answers its streaming
 * requests. StartRemoteViewing(object) creates a ClientSessionManager and logs in,
 * XMPPSessionManager_LoginComplete registers the site, and XMPPSessionManager_RegisterSiteComplete
 * opens the incoming connection, records products and starts camera registration and updates. Four
 * one-shot System.Threading.Timer objects, camera-manager events and session callbacks drive the
 * work, most of it under m_threadlock, while video requests drive CDxCam for live or file
 * playback. Any value other than Failed_NoError assigned to LastResponseType tears the session
 * down through EndRemoteViewing and schedules a new login. Settings persist through SaveState and
 * RestoreState, and the product list through a ProtectedData cache file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Syriren.Core.Interfaces.RemoteViewing;
using Syriren.Core.Types;
using Syriren.Core.Types.Products;
using Syriren.Core.Types.RemoteViewing;
using SyriRen.Interop;
using static SyriRen.Interop.User32;
using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.RemoteServices;
using SyriRen.Evrotec.RemoteServices.UPnP;
using SyriRen.Evrotec.RemoteServices.UPnPNATInterface;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.XMPP;
using HandlerDelegates = SyriRen.Evrotec.XMPP.HandlerDelegates;

namespace SyriRen.Evrotec.RemoteViewing
{
    public class RemoteViewingManager 
    {
        #region Installed Video Trailer
        /// <summary>
        /// Embedded resource that LoadTrailerVideo copies into the per-application settings folder
        /// as _defaultVideoTrailerFileName; playback requests then use that file as an optional
        /// header and footer clip.
        /// </summary>
        private const string _defaultVideoTrailerResourceName = "SyriRen.Evrotec.Videos.CalbeliaLogoQVGA.wmv";
        private const string _defaultVideoTrailerFileName = "CalbeliaLogoQVGA.wmv";
        /// <summary>
        /// Set after the first extraction attempt, so the resource is written out at most once per
        /// process.
        /// </summary>
        private bool _bLoadedDefaultVideoTrailer;

        #endregion
        #region Login status & response codes...
        private LoginStatus m_loginStatus;
        private StreamType m_currentStreamType;
        /// <summary>
        /// Read by the StreamingStatus setter when it builds StreamingStatusEventArgs, so it must
        /// hold the new format before the status changes.
        /// </summary>
        private StreamFunctionType m_currentStreamFormat;

        #endregion
        #region All other private members...
        /// <summary>
        /// Only _incomingConnection_ConnectionTestEvent changes this after construction:
        /// HighBandwidth when the tested video port was open, back to HighBandwidthFirewalled
        /// otherwise.
        /// </summary>
        private ConnectionMode m_currentConnectionMode = ConnectionMode.HighBandwidthFirewalled;
        /// <summary>
        /// Backs LastResponseType; the constructor assigns Failed_NoError, the value every check in
        /// this class treats as the no-error outcome.
        /// </summary>
        private ResponseType m_lastResponse;
        private bool m_enabled;
        private string m_siteName = "";
        private string m_username = "";
        /// <summary>
        /// Holds DPAPI output as text, both in memory and in the saved state; Password decrypts it
        /// on every read.
        /// </summary>
        private string m_remoteViewingPasswordEncrypted = "";
        /// <summary>
        /// Chooses which port settings XMPPSessionManager_RegisterSiteComplete hands to
        /// IncomingConnection: the automatic range when true, the single manual port when false.
        /// </summary>
        private bool m_enableUPnPNAT = true;
        /// <summary>
        /// The defaults give an automatic range of 30 ports, 20570 through 20599, with the manual
        /// port equal to the start of that range; RestoreState may overwrite all three.
        /// </summary>
        private int m_remoteViewingVideoPortAutoStart = 20570;       // Registered IANA UDP Port
        private int m_remoteViewingVideoPortAutoEnd = 20599;         // Registered IANA UDP Port
        private int m_remoteViewingVideoPortManual = 20570;          // Registered IANA UDP Port

        /// <summary>
        /// Null until it is loaded from the cache file or received from the service;
        /// ExtractRegisteredProductInfo treats null as no data and returns false.
        /// </summary>
        private ProductCollection<RegisteredProduct> m_registeredProducts;
        /// <summary>
        /// Replaced as a whole rather than edited in place, so the StoredVideos setter sees a new
        /// instance and raises its event.
        /// </summary>
        private Collection<VideoFile> m_storedVideos = new Collection<VideoFile>();
        private StorageSpace m_currentStorageSpace;
        /// <summary>
        /// Used as a debounce: every camera event calls Change with a delay, so a burst of events
        /// ends in a single UpdateCameras run after the last one.
        /// </summary>
        private System.Threading.Timer m_cameraUpdateTimer;                                                               //.. Wait until cameras have stabilized
        /// <summary>
        /// Armed by UpdateCameras when it meets a camera not yet flagged as registered with the
        /// backend, or when the service answers that the site is unregistered.
        /// </summary>
        private System.Threading.Timer m_cameraInitialRegistrationTimer;
        /// <summary>
        /// Fires StartRemoteViewing(object); it is armed through StartRemoteViewing(int), which
        /// RefreshRemoteViewing and XMPPErrorOccured both use.
        /// </summary>
        private System.Threading.Timer m_startRemoteViewing;
        /// <summary>
        /// Armed for seven days each time RegisteredProducts changes; its callback reassigns the
        /// list so that product expiry is evaluated again and announced.
        /// </summary>
        private System.Threading.Timer _checkPlatinumStatus;
        /// <summary>
        /// Monitor lock shared by session callbacks, timer callbacks and streaming requests. C#
        /// lock is reentrant, so the nested lock in HandleVideoRequest and the EndRemoteViewing
        /// call inside StartRemoteViewing re-enter it without blocking.
        /// </summary>
        private object m_threadlock = new object();
        private ClientSessionManager m_sessionManager;
        /// <summary>
        /// Cameras last sent successfully by UpdateCameras; EndRemoteViewing empties it so that the
        /// first update after a new login sends every camera.
        /// </summary>
        private RegisterCameraCollection m_previousCameraStatus = new RegisterCameraCollection();
        /// <summary>
        /// Together with _streamIdentifier and _url this identifies the active stream;
        /// StopStreaming passes all three to VideoStreamEnded, so they must be set whenever a
        /// stream starts.
        /// </summary>
        private StreamType _streamType = StreamType.None;
        private string _streamIdentifier = "";
        private Uri _url;
        /// <summary>
        /// The header and footer flags decide whether the trailer clip is added before and after
        /// the requested playback files, and _loopAfterLastClip is passed to the playback start
        /// calls.
        /// </summary>
        private bool _useVideoHeader = true;
        private bool _useVideoFooter = true;
        private bool _loopAfterLastClip;
        /// <summary>
        /// Passed to both playback start calls; the ScriptCommandBitrate setter ignores negative
        /// values, and RestoreState maps older boolean settings to 1000 or 0.
        /// </summary>
        private int _scriptCommandBitrate = 1000;
        private string _remoteViewingOutputFile = String.Empty;
        /// <summary>
        /// The default is 7,200,000 ms; StartRemoteViewing copies the current value into the
        /// session manager before each login.
        /// </summary>
        private int _availablePresenceInterval = 30 * 60 * 4 * 1000; // 2 hours
        /// <summary>
        /// Shared back-off for login retries after ordinary failures;
        /// XMPPSessionManager_RegisterSiteComplete replaces or resets it once a site registration
        /// succeeds.
        /// </summary>
        private RandomizedRetryInterval _loginRandomizedRetryInterval = new RandomizedRetryInterval(60, 1800, 1.5, 1, 1);
        /// <summary>
        /// File name, under the per-application settings folder, of the ProtectedData-encrypted
        /// product list cache.
        /// </summary>
        private const string _cachedProductListFileName = "SyriRen.wccopl";
        private const string _cachedProductListEntropyPart1 = "CACHED_PRODUCT_LIST_ENTROPY_PLACEHOLDER";
        /// <summary>
        /// Local name of the wrapper element that SaveCachedProductList writes around the
        /// serialized list and LoadCachedProductList steps over when reading.
        /// </summary>
        private const string _cachedProductListRootElementLocalName = "SyriRenOnlineProductList";

        /// <summary>
        /// Extra entropy for ProtectedData, built from the constant plus the G.GetSiteGuid()
        /// string, so a cache file only decrypts on the same machine and with the same site
        /// identifier.
        /// </summary>
        private byte[] m_cachedProductListEntropy = Encoding.UTF8.GetBytes(_cachedProductListEntropyPart1 + G.GetSiteGuid());
        #endregion

        #region Event handling...
        /// <summary>
        /// Each of these is raised through EventHelper.FireEventAsync from the matching property
        /// setter, and only when the stored value actually changes.
        /// </summary>
        public event EventHandler OnRVLoginStatusChanged;
        public event EventHandler OnRVLastResultTypeChanged;
        public event EventHandler<StreamingStatusEventArgs> OnRVStreamingStatusChanged;
        public event EventHandler OnRVCurrentConnectionModeChanged;
        public event EventHandler OnRVSiteNameChanged;
        public event EventHandler OnRVUsernameChanged;
        public event EventHandler OnRVPasswordChanged;
        public event EventHandler OnRVEnabledChanged;

        public event EventHandler OnRVRegisteredProductsChanged;
        public event EventHandler OnRVStorageSpaceChanged;
        /// <summary>
        /// Raised by HandleDeletedVideosMessage with the collection the service reported, after
        /// StoredVideos has been reduced by those entries.
        /// </summary>
        public event EventHandler<VideoCollectionEventArgs> OnVideosDeleted;

        #region StoredVideosChange event...
        /// <summary>
        /// Raised by the StoredVideos setter with the new collection whenever a different
        /// collection is assigned.
        /// </summary>
        public event EventHandler<VideoCollectionEventArgs> OnStoredVideosChange;
        #endregion
        #endregion

        #region Public Methods...

        /// <summary>
        /// The status properties are set through their setters, so listeners see the same change
        /// events as at run time.
        /// </summary>
        public RemoteViewingManager()
        {
            StreamingStatus = StreamType.None;
            LoginStatus = LoginStatus.NotLoggedIn;
            LastResponseType = ResponseType.Failed_NoError;
            // Runs before Initialize and before any session manager exists; it writes
            // m_registeredProducts directly, so the cached list is available without reaching the
            // RegisteredProducts setter and its session call.
            LoadCachedProductList();
            // Creates the four timers dormant and subscribes to camera-manager events; no login
            // happens until StartRemoteViewing(int) or RefreshRemoteViewing arms
            // m_startRemoteViewing.
            Initialize();
            // Lets the UPnP/NAT interface ask for a restart; EndRemoteViewing clears this callback
            // and StartRemoteViewing(object) sets it again.
            WiUPnPNATInterface.WiRefreshRemoteView = new RefreshRemoteViewCallback(RefreshRemoteViewing);
            WiUPnPNATInterface.FindRouterInfo = new FindRouterInfoCallback(UPnPRouterInfoManager.FindRouterInfo);
            UPnPRouterInfoManager.Initialize();
            // The session manager's culture statics are copied once, here, from
            // SyriRenCultureManager.
            ClientSessionManager.UICulture = SyriRenCultureManager.UICulture;
            ClientSessionManager.FormatCulture = SyriRenCultureManager.FormatCulture;
        }

        ~RemoteViewingManager()
        {
        }

        /// <summary>
        /// Initialize remote viewing manager
        /// </summary>
        public void Initialize()
        {
            // Every timer starts with Timeout.Infinite as due time and period, so none fires until
            // Change is called; every later Change also passes an infinite period, which makes
            // each run a one-shot.
            m_cameraInitialRegistrationTimer = new System.Threading.Timer(InitialCameraRegistration, null, Timeout.Infinite, Timeout.Infinite);
            m_cameraUpdateTimer = new System.Threading.Timer(UpdateCameras, null, Timeout.Infinite, Timeout.Infinite);
            m_startRemoteViewing = new System.Threading.Timer(StartRemoteViewing, null, Timeout.Infinite, Timeout.Infinite);
            _checkPlatinumStatus = new System.Threading.Timer(CheckPlatinumStatus, null, Timeout.Infinite, Timeout.Infinite);

            // Each of these handlers only reschedules m_cameraUpdateTimer, so they are removed in
            // Uninitialize before the timers are disposed.
            G.CameraMgr.OnAnyCameraRemoved += CameraMgr_OnAnyCameraRemoved;
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += CameraMgr_OnAnyCameraDiscoveryStatusChanged;
            G.CameraMgr.OnAnyCameraEnabledLiveChanged += CameraMgr_OnAnyCameraEnabledLiveChanged;
            G.CameraMgr.OnAnyCameraNameChanged += CameraMgr_OnAnyCameraNameChanged;
        }

        /// <summary>
        /// Uninitialize remote viewing manager
        /// </summary>
        public void Uninitialize()
        {
            // Runs first because it calls Change on all four timers, which must not be disposed
            // yet.
            EndRemoteViewing();

            G.CameraMgr.OnAnyCameraRemoved -= CameraMgr_OnAnyCameraRemoved;
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= CameraMgr_OnAnyCameraDiscoveryStatusChanged;
            G.CameraMgr.OnAnyCameraEnabledLiveChanged -= CameraMgr_OnAnyCameraEnabledLiveChanged;
            G.CameraMgr.OnAnyCameraNameChanged -= CameraMgr_OnAnyCameraNameChanged;

            m_cameraInitialRegistrationTimer.Dispose();
            m_cameraUpdateTimer.Dispose();
            m_startRemoteViewing.Dispose();
            _checkPlatinumStatus.Dispose();

            UPnPRouterInfoManager.Uninitialize();
        }

        /// <summary>
        /// Stop the current remote view stream at the request of the session.
        /// </summary>
        /// <param name="durationValid">Set to true if the stream reported a duration.</param>
        /// <param name="duration">The duration of the stream.</param>
        /// <returns>A StateCodes value indicating the result of the request.</returns>
        public StateCodes HandleEndVideoStreamRequest(ref bool durationValid, ref TimeSpan duration)
        {
            // Same lock as StopStreaming and HandleVideoRequest, so a stop request cannot
            // interleave with a stream start.
            lock (m_threadlock)
            {
                // The playback stop call is chosen only while a multi-file playback stream is
                // active; in every other case, including when nothing streams, the live view stop
                // is called. The returned integer is taken as the stream length in seconds.
                int iSeconds = (StreamingStatus != StreamType.None && StreamingFormat == StreamFunctionType.PlaybackMulti) ? CDxCam.StopRemotePlaybackStreaming() : CDxCam.StopRemoteViewStreaming();
                duration = new TimeSpan(0, 0, iSeconds);
                // Example: a return of 0 gives a zero TimeSpan and durationValid false, while 95
                // gives 00:01:35 and true.
                durationValid = iSeconds != 0;
                StreamingStatus = StreamType.None;
                // Failed_NoError is the value compared against as the no-error outcome throughout
                // this class.
                return StateCodes.Failed_NoError;
            }
        }
        #endregion

        #region Private Methods...



        #region Login, response, & status code handling...
        /// <summary>
        /// Keep track of response codes
        /// </summary>
        public ResponseType LastResponseType
        {
            get 
            {
                return m_lastResponse; 
            }
            private set
            {
                // The change event fires only for a new value, but the error check below runs on
                // every assignment.
                if (m_lastResponse != value)
                {
                    m_lastResponse = value;
                    EventHelper.FireEventAsync(OnRVLastResultTypeChanged, this, EventArgs.Empty, G.EvrotecEventLog);
                }
                // Any result other than Failed_NoError, repeated or not, ends the session and
                // schedules a reconnect through XMPPErrorOccured; apart from the constructor's
                // Failed_NoError, every assignment in this class happens under m_threadlock.
                if (m_lastResponse != ResponseType.Failed_NoError)
                {
                    XMPPErrorOccured();
                }
            }
        }

        /// <summary>
        /// Keep track of managed registered products list.
        /// </summary>
        public ProductCollection<RegisteredProduct> RegisteredProducts
        {
            get
            {
                return m_registeredProducts;
            }
            private set
            {
                // CheckPlatinumStatus assigns a freshly built copy of the list precisely so that
                // this branch runs again.
                if (m_registeredProducts != value)
                {
                    m_registeredProducts = value;
                    // Requires m_sessionManager to be set; the storage reply arrives later through
                    // XMPPSessionManager_StorageSpaceRequestComplete.
                    m_sessionManager.GetStorageSpaceAsync();
                    // A null value deletes the cache file; any other value is serialized and
                    // encrypted to disk again.
                    SaveCachedProductList(m_registeredProducts);
                    EventHelper.FireEventAsync(OnRVRegisteredProductsChanged, this, EventArgs.Empty, G.EvrotecEventLog);
                    // One-shot, seven days out; each new assignment pushes the recheck back by a
                    // full week.
                    _checkPlatinumStatus.Change(TimeSpan.FromDays(7), TimeSpan.FromMilliseconds(-1));
                }
            }
        }

        /// <summary>
        /// True when at least one registered product has DateExpires at or after the current time,
        /// as counted by ExtractRegisteredProductInfo; a null or empty list gives false.
        /// </summary>
        public bool IsPlatinum
        {
            get 
            {
                int activeProducts = 0, inactiveProducts = 0;
                long totalActiveStorage = 0, totalInactiveStorage = 0;
                ExtractRegisteredProductInfo(out activeProducts, out totalActiveStorage, out inactiveProducts, out totalInactiveStorage);
                if (activeProducts > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Keep track of managed login status
        /// </summary>
        public LoginStatus LoginStatus
        {
            get 
            {
                return m_loginStatus; 
            }
            private set
            {
                if(m_loginStatus != value)
                {
                    m_loginStatus = value;
                    EventHelper.FireEventAsync(OnRVLoginStatusChanged, this, EventArgs.Empty, G.EvrotecEventLog);
                }
            }
        }
        #endregion

        #region UPnPNAT I'face...
        /// <summary>
        /// EnableUPnPNAT property
        /// </summary>
        public bool EnableUPnPNAT
        {
            get { return m_enableUPnPNAT; }
            // No validation or change event; the value is read when a site registration completes
            // and when state is saved.
            set
            {
                m_enableUPnPNAT = value;
            }
        }

        /// <summary>
        /// RemoteViewingVideoPortAutoStart property
        /// </summary>
        public int RemoteViewingVideoPortAutoStart
        {
            get { return m_remoteViewingVideoPortAutoStart; }
            // Start of the port range handed to IncomingConnection when EnableUPnPNAT is true at
            // site registration.
            set
            {
                m_remoteViewingVideoPortAutoStart = value;
            }
        }

        /// <summary>
        /// RemoteViewingVideoPortAutoEnd property
        /// </summary>
        public int RemoteViewingVideoPortAutoEnd
        {
            get { return m_remoteViewingVideoPortAutoEnd; }
            // End of the port range handed to IncomingConnection when EnableUPnPNAT is true at
            // site registration.
            set
            {
                m_remoteViewingVideoPortAutoEnd = value;
            }
        }

        /// <summary>
        /// RemoteViewingVideoPortManual property
        /// </summary>
        public int RemoteViewingVideoPortManual
        {
            get { return m_remoteViewingVideoPortManual; }
            // Passed as both the start and the end of the port range when EnableUPnPNAT is false.
            set
            {
                m_remoteViewingVideoPortManual = value;
            }
        }
        #endregion

        #region All other private properties...
        /// <summary>
        /// Raises no event of its own; callers assign it before StreamingStatus so the status event
        /// carries the new format.
        /// </summary>
        public StreamFunctionType StreamingFormat
        {
            get
            {
                return m_currentStreamFormat;
            }
            private set
            {
                m_currentStreamFormat = value;
            }
        }
        public StreamType StreamingStatus
        {
            get 
            {
                return m_currentStreamType;
            }
            private set
            {
                // The event arguments read m_currentStreamFormat at this moment, which is why
                // StreamingFormat must be assigned first.
                if (m_currentStreamType != value)
                {
                    m_currentStreamType = value;
                    EventHelper.FireEventAsync(OnRVStreamingStatusChanged, this,
                        new StreamingStatusEventArgs(m_currentStreamType, m_currentStreamFormat), G.EvrotecEventLog);
                }
            }
        }

        public ConnectionMode CurrentConnectionMode
        {
            get { return m_currentConnectionMode; }
            private set
            {
                if (m_currentConnectionMode != value)
                {
                    m_currentConnectionMode = value;
                    EventHelper.FireEventAsync(OnRVCurrentConnectionModeChanged, this, EventArgs.Empty, G.EvrotecEventLog);
                }
            }
        }

        /// <summary>
        /// Get/Set enable/disable remote viewing (private market feature).
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_enabled;
            }
            // Only records the flag and notifies; StartRemoteViewing(object),
            // InitialCameraRegistration and UpdateCameras read it, so a change takes effect at the
            // next login or timer run.
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    EventHelper.FireEventAsync(OnRVEnabledChanged, this, EventArgs.Empty, G.EvrotecEventLog);
                }
            }
        }
        /// <summary>
        /// Get/Set Remote Viewing Password (encrypted version).
        /// </summary>
        public string PasswordEncrypted
        {
            get
            {
                return m_remoteViewingPasswordEncrypted;
            }
            set
            {
                m_remoteViewingPasswordEncrypted = value;
            }
        }
        /// <summary>
        /// Get/Set Remote Viewing Password (decrypted version).
        /// </summary>
        public string Password
        {
            // Decrypts on every read and returns what DPAPI.Decrypt returns; when nothing is
            // stored, or when decryption throws and is logged, the result is an empty string.
            get
            {
                // Must match the null entropy that the setter uses when encrypting.
                const string entropy = null;
                string password, encPassword = "";
                if (m_remoteViewingPasswordEncrypted != null && m_remoteViewingPasswordEncrypted.Length > 0)
                {
                    try
                    {
                        encPassword = DPAPI.Decrypt(m_remoteViewingPasswordEncrypted, entropy, out password);
                    }
                    catch (Exception ex)
                    {
                        // Otherwise: something went wrong during decryption...
                        G.EvrotecEventLog.Write(LogLevel.Exception, string.Format(CultureInfo.InvariantCulture, "{0}, exception: {1}", MethodBase.GetCurrentMethod().Name, ex));
                    }
                }
                return encPassword;
            }
            set
            {
                // ValidatePassword rejects null and anything outside 6 to 32 characters, so an
                // empty value throws here instead of clearing the password.
                if (ValidatePassword(value))
                {
                    const string entropy = null;

                    string encPwd = null;
                    if (value != null && value.Length > 0)
                    {
                        // Encrypted with the machine key, so any account on this machine can
                        // decrypt the stored text but another machine cannot.
                        encPwd = DPAPI.Encrypt(DPAPI.KeyType.MachineKey, value, entropy, "Plain Text RV Pwd");
                    }

                    // Compares ciphertexts and raises OnRVPasswordChanged only when they differ.
                    if (encPwd != m_remoteViewingPasswordEncrypted)
                    {
                        m_remoteViewingPasswordEncrypted = encPwd;
                        EventHelper.FireEventAsync(OnRVPasswordChanged, this, EventArgs.Empty, G.EvrotecEventLog);
                    }
                }
                else
                {
                    // Throws a plain Exception rather than an ArgumentException, so callers must
                    // catch Exception to handle a rejected password.
                    throw new Exception("Invalid remote viewing password!");
                }
            }
        }

        /// <summary>
        /// Get/Set the remote viewing account username (as an email address).
        /// </summary>
        public string UserName
        {
            get
            {

                return m_username;
            }
            set
            {
                // The syntax check is delegated to CMail.ValidateEmailAddress; an invalid name
                // throws and leaves the previous one in place.
                if (ValidateEmailUsername(value))
                {
                    if (m_username != value)
                    {
                        m_username = value;
                        EventHelper.FireEventAsync(OnRVUsernameChanged, this, EventArgs.Empty, G.EvrotecEventLog);
                    }
                }
                else
                {
                    throw new Exception("Invalid username!");
                }
            }
        }
            /// <summary>
        /// Get/Set the site name to register this base station with the online service when using remote viewing.
        /// </summary>
        public string SiteName
        {
            get
            {
                return m_siteName;
            }
            set
            {
                // Accepts 1 to 50 characters; null, empty or longer names throw and keep the old
                // value.
                if (ValidateSiteName(value))
                {
                    if (m_siteName != value)
                    {
                        m_siteName = value;
                        EventHelper.FireEventAsync(OnRVSiteNameChanged, this, EventArgs.Empty, G.EvrotecEventLog);
                    }
                }
                else
                {
                    throw new Exception("Invalid sitename!");
                }
            }
        }
        /// <summary>
        /// Get/Set the collection of stored videos.
        /// </summary>
        public Collection<VideoFile> StoredVideos
        {
            get { return m_storedVideos; }
            set
            {
                // Only assigning a different collection raises OnStoredVideosChange; changing the
                // contents of the current collection in place raises nothing.
                if (m_storedVideos != value)
                {
                    m_storedVideos = value;
                    EventHelper.FireEventAsync(OnStoredVideosChange, this, new VideoCollectionEventArgs(m_storedVideos), G.EvrotecEventLog);
                }
            }
        }
        /// <summary>
        /// Get/Set the current storage space.
        /// </summary>
        public StorageSpace CurrentStorageSpace
        {
            get { return m_currentStorageSpace; }
            set
            {
                if (m_currentStorageSpace != value)
                {
                    m_currentStorageSpace = value;
                    EventHelper.FireEventAsync(OnRVStorageSpaceChanged, this, EventArgs.Empty, G.EvrotecEventLog);
                }
            }
        }
 
        /// <summary>
        /// Get the ClientSessionManager associated with the remote viewing manager.
        /// </summary>
        public ClientSessionManager ClientSession { get { return m_sessionManager; } }

        #endregion
        #region Validation...
        /// <summary>
        /// Test to see if the given parameters are valid...
        /// </summary>
        /// <param name="strEmailAddress"></param>
        /// <param name="strPassword"></param>
        /// <param name="strSiteName"></param>
        /// <returns></returns>
        public bool ValidateRemoteViewingParameters(string strEmailAddress, string strPassword, string strSiteName)
        {
            // Checks run in the order site name, username, password and stop at the first failure.
            if (!ValidateSiteName(strSiteName))
                return false;

            if (!ValidateEmailUsername(strEmailAddress))
                return false;

            if (!ValidatePassword(strPassword))
                return false;

            return true; // Otherwise
        }
        /// <summary>
        /// Examine the current remote viewing username/password/sitename for validity...
        /// </summary>
        /// <returns></returns>
        public bool ValidateCurrentRemoteViewingParameters()
        {
            // Reads Password, so each call decrypts the stored password again.
            return ValidateRemoteViewingParameters(UserName, Password, SiteName);
        }
        /// <summary>
        /// Validate that a valid syntax is used...
        /// </summary>
        /// <param name="strSiteName"></param>
        /// <returns></returns>
        public bool ValidateSiteName(string strSiteName)
        {
            // Example: a 50-character name passes and a 51-character one fails.
            if (strSiteName == null || strSiteName.Length < 1 || strSiteName.Length > 50)
                return false;

            return true; // Otherwise
        }
        /// <summary>
        /// Validate that the string contains a valid-form email address.
        /// </summary>
        /// <param name="strEmailAddress"></param>
        /// <returns></returns>
        public bool ValidateEmailUsername(string strEmailAddress)
        {
            return CMail.ValidateEmailAddress(strEmailAddress);
        }
        /// <summary>
        /// Validate that the password is in the proper form...
        /// </summary>
        /// <param name="strPassword"></param>
        /// <returns></returns>
        public bool ValidatePassword(string strPassword)
        {
            // Example: a 5-character password fails and a 6-character one passes; only length is
            // checked, not which characters are used.
            if (strPassword == null || strPassword.Length < 6 || strPassword.Length > 32)
                return false;

            return true; // Otherwise
        }
        #endregion
        #region Core RV functionality...
        /// <summary>
        /// Helper method that converts a CCamera camera to a Core Library RegisterCamera type.
        /// </summary>
        /// <param name="camera">A CCamera object to convert.</param>
        /// <returns>A RegisterCamera that corresponds to the values of the CCamera.</returns>
        private RegisterCamera ConvertCCameraToRegisterCamera(CCamera camera)
        {
            // Null in, null out; the callers drop null results.
            if (camera == null)
            {
                return null;
            }

            RegisterCamera registerCamera = new RegisterCamera();
            try
            {
                // The explicit MacAddress conversion throws on a malformed string; that camera is
                // logged and skipped by returning null.
                registerCamera.Mac = (MacAddress)camera.strMacAddress_Camera;
            }
            catch (Exception)
            {
                G.EvrotecEventLog.Write(LogLevel.Exception, String.Format(CultureInfo.InvariantCulture, "{0}, camera.strMacAddress_Camera was invalid: {1}", MethodBase.GetCurrentMethod().Name, camera.strMacAddress_Camera));
                return null;
            }
            registerCamera.Firmware = camera.strFirmwareVersion;
            // Reported online only when its UPnP state is DetectedAndReady and live viewing is
            // enabled, so a camera that is detected but disabled counts as offline.
            registerCamera.Online = camera.UPnPState == CCamera._UPnPState.DetectedAndReady && camera.bEnabled_Live;
            registerCamera.ProductId = camera.strCamCtrl.u16ProductID;
            registerCamera.SiteGuid = new Guid(G.GetSiteGuid());
            // InitialCameraRegistration blanks this name again before the first registration is
            // sent.
            registerCamera.Name = camera.strCamNameNotNullOrEmpty;
            return registerCamera;
        }

        /// <summary>
        /// May be called from any thread; BeginInvoke queues the prompt on the main form's thread
        /// and returns without waiting for it.
        /// </summary>
        public void HandleUserCredentialsChanged(string username)
        {
            G.EvrotecEventLog.Write(LogLevel.Detail, string.Format(CultureInfo.InvariantCulture, "RV: Notified of a change to user credentials for {0}.", username));

            CMainForm mainForm = G.MainForm as CMainForm;
            // Skipped while the application is terminating or when G.MainForm is not a CMainForm.
            if (G.bAppTerminating == false && mainForm != null)
            {
                mainForm.BeginInvoke(new PromptForNewOnlineCredentialsDelegate(PromptForNewOnlineCredentials), new object[] { username });
            }
        }

        private delegate void PromptForNewOnlineCredentialsDelegate(string defaultUsername);

        /// <summary>
        /// Prompt for new online credentials.
        /// </summary>
        /// <param name="defaultUsername">The default username to display in the "new credentials" prompt.</param>
        private void PromptForNewOnlineCredentials(string defaultUsername)
        {
            // Shows at most one prompt at a time: it acts only on the UI thread and only when no
            // PromptForNewOnlineCredentialsForm instance is active.
            if (G.bAppTerminating == false && G.MainForm != null && G.MainForm.InvokeRequired == false && PromptForNewOnlineCredentialsForm.FormInstancesActive == 0)
            {
                PromptForNewOnlineCredentialsForm f = new PromptForNewOnlineCredentialsForm(defaultUsername);
                // The form is modeless and owned by the main form, so this method returns at once.
                f.Show(G.MainForm);
            }
        }

        /// <summary>
        /// Handle a video control message request.
        /// </summary>
        /// <param name="control">A VideoControl containing the control message request.</param>
        /// <param name="currentItem">The current item of the stream.</param>
        public void HandleVideoControlMessage(VideoControl control, String currentItem)
        {
            // Only logs: the active-stream branch and the idle branch each write an error, and
            // neither control nor currentItem changes any state.
            lock (m_threadlock)
            {
                if (StreamingStatus != StreamType.None)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Error in {0}: not currently streaming files, video control messages are not implemented for live streams!", MethodBase.GetCurrentMethod().Name), true);
                }
                else
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Error in {0}: not currently streaming!", MethodBase.GetCurrentMethod().Name), true);
                }
            }
        }

        /// <summary>
        /// Handle a video playback streaming request...
        /// </summary>
        /// <param name="streamName">What we're going to call the stream</param>
        /// <param name="url">URL to send the video to</param>
        /// <param name="timeLimit">Limit of time to go to</param>
        /// <param name="stream">Action to do</param>
        /// <returns>A StateCodes value indicating the result of the request.</returns>
        /// 
        private StateCodes HandleVideoRequest(String streamName, List<IVideoSource> sources, Uri url, TimeSpan timeLimit, int dataRate, short frameRate, IPAddress requestIP, StreamType stream, short width, short height)
        {
            // The whole request runs under m_threadlock; the inner lock on the same object further
            // down is re-entered without blocking.
            lock (m_threadlock)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "RV, {0}: Received stream event {1}", MethodBase.GetCurrentMethod().Name, stream), false);
                int iResult;
                // A pull request while IncomingConnection runs its connectivity test is refused
                // before anything is stopped.
                if (stream == StreamType.Pull && RemoteServices.IncomingConnection.PerformingConnectivityTest)
                {
                    G.MsgToEventLog("RV, Pull Stream requested while a Connectivity Test is being performed; returning error.", true);
                    return StateCodes.Failed_ConnectivityTestInProgress;
                }

                // Any active multi-file playback is stopped before the new request is examined, so
                // a live request replaces playback.
                if (StreamingStatus != StreamType.None && StreamingFormat == StreamFunctionType.PlaybackMulti)
                {
                    CDxCam.StopRemotePlaybackStreaming();
                    StreamingStatus = StreamType.None;
                }

                //If there are any file sources, than playback and fully decompress should be used...
                foreach (var vsource in sources)
                {
                    // One source with a non-empty File is enough to send the whole list to file
                    // playback, which runs while this lock is still held.
                    if (string.IsNullOrEmpty(vsource.File) == false)
                    {
                        return IncomingVideoPlaybackRequest(streamName, sources, url, timeLimit, dataRate, frameRate, requestIP, stream, width, height);
                    }
                }
                //Otherwise, we're ready to handle the network playback request...

                IVideoSource vs = sources[0];
                // Live handling uses only the first source, so sources must hold at least one
                // entry; -1 stays as the result when the stream type is neither Push nor Pull,
                // which ends in Failed_GeneralEngineError.
                iResult = -1;

                lock (m_threadlock)
                {
                    #region Stop non-playback stream...
                    // StreamType.None is a stop request: StopStreaming reports the end to the
                    // session and Failed_NoError is returned; if it throws, the status is cleared
                    // and an engine error returned.
                    if ((stream == StreamType.None))
                    {
                        try
                        {
                            StopStreaming();
                            return StateCodes.Failed_NoError;
                        }
                        catch (Exception ex)
                        {
                            G.MsgToEventLog(
                                String.Format(CultureInfo.InvariantCulture,
                                              "RV, {0}: exception in {1} handling: {2}",
                                              MethodBase.GetCurrentMethod().Name, stream, ex), true);
                        }
                        StreamingStatus = StreamType.None;
                        return StateCodes.Failed_GeneralEngineError;
                    }
                    #endregion

                    // Throws ArgumentException for any StreamFunction other than SlideShow,
                    // Multiview or SingleCamera, and nothing in this method catches it.
                    var streamFunctionType = StreamFunctionTypeToRemoteViewSourceState(vs);
                    // -1 goes to CDxCam when the stream function does not target one camera.
                    int iCamera = -1;
                    #region Handle stream functions using cameras... 
                    // Only SingleCamera needs a camera index; an unknown MAC fails the request
                    // with Failed_ArgumentError before any CDxCam call.
                    if ((vs.StreamFunction == StreamFunctionType.SingleCamera))
                    {
                        CCamera camera = G.CameraMgr.MacAddress2Camera(vs.CameraMac.ToString());
                        if (camera != null)
                        {
                            iCamera = camera.s8Index;
                        }
                        else
                        {
                            G.MsgToEventLog(
                                String.Format(CultureInfo.InvariantCulture,
                                              "RV, {0}: MacAddress2Camera returned null camera, mac address was {1}",
                                              MethodBase.GetCurrentMethod().Name, vs.CameraMac.Address), true);
                            return StateCodes.Failed_ArgumentError;
                        }
                    }
                    #endregion
                    #region If changing stream...
                    // When the same stream type is already running, only the source is switched
                    // through ChangeRemoteViewSource; the connection and the saved stream
                    // identifiers stay as they were.
                    if (((stream == StreamType.Push) && (StreamingStatus == StreamType.Push)) ||
                        ((stream == StreamType.Pull) && (StreamingStatus == StreamType.Pull)))
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "RV, {0}: Received {1} event to change to {2}", MethodBase.GetCurrentMethod().Name, stream, vs.StreamFunction), false);
                        iResult = CDxCam.ChangeRemoteViewSource(streamFunctionType, iCamera, vs.Interval);
                    }
                    #endregion
                    #region Else if starting new stream...
                    else if ((stream == StreamType.Push) || (stream == StreamType.Pull))
                    {
                        G.MsgToEventLog(
                            String.Format(CultureInfo.InvariantCulture,
                                          "RV, {0}: Starting {1} stream to url {2}, resolution is {3} x {4}, format is {5}, bitrate is {6}, framerate is {7}",
                                          MethodBase.GetCurrentMethod().Name, stream, url,
                                          width, height,
                                          vs.StreamFunction,
                                          dataRate, frameRate
                                  ), false);

                        // Remembered for StopStreaming, which reports the end of this stream to
                        // the session with these values.
                        _streamIdentifier = streamName;
                        _url = url;
                        _streamType = stream;

                        RECT rect = new RECT(0, 0, width, height);

                        #region Start video streaming...
                        if (stream == StreamType.Pull)
                        {
                            #region Video streaming start - pull...
                            // Pull streams are served on IncomingConnection.VideoPort; url is not
                            // used on this path.
                            iResult = CDxCam.StartRemoteViewPullStream(
                                SiteName,
                                RemoteServices.IncomingConnection.VideoPort,
                                streamFunctionType,
                                iCamera,
                                rect,
                                frameRate, dataRate,
                                vs.Interval);
                            #endregion
                        }
                        else
                        {
                            #region Video streaming start - push...
                            iResult = CDxCam.StartRemoteViewPushStream(
                                string.Format(CultureInfo.InvariantCulture, "http://{0}/{1}", url.Host, streamName),
                                SiteName,
                                streamFunctionType,
                                iCamera,
                                false,
                                rect,
                                frameRate, dataRate,
                                vs.Interval);
                            #endregion
                        }
                        #endregion
                    }
                    #endregion
                }


                #region Check for any errors
                // Only exactly 1 counts as success here; 0, -1 or any other code clears the status
                // and reports an engine error.
                if (iResult == 1)
                // success code
                {
                    // Format before status, so the StreamingStatus event carries this stream
                    // function.
                    StreamingFormat = vs.StreamFunction;
                    StreamingStatus = stream;
                    return StateCodes.Success;
                }
                StreamingStatus = StreamType.None;
                return StateCodes.Failed_GeneralEngineError;
                #endregion
            }
        }

        /// <summary>
        /// Maps the request's stream function to the CDxCam source mode; PlaybackMulti and any
        /// other value reach the default branch and throw.
        /// </summary>
        static RemoteViewSourceState StreamFunctionTypeToRemoteViewSourceState(IVideoSource videoSource)
        {
            switch (videoSource.StreamFunction)
            {
                case StreamFunctionType.SlideShow:
                    return RemoteViewSourceState.CycleCameras;
                case StreamFunctionType.Multiview:
                    return RemoteViewSourceState.HollywoodSquares;
                case StreamFunctionType.SingleCamera:
                    return RemoteViewSourceState.SingleCamera;
                default:
                    throw new ArgumentException(String.Format(
                        "{0}: cannot convert StreamFunctionType {1} to RemoteViewSourceState",
                        MethodBase.GetCurrentMethod().Name,
                        videoSource.StreamFunction));
            }
        }

        /// <remarks>
        /// This is the method that does the streaming.  This method gets called when a new Video Request packet is 
        /// received with streamtype=Playback. The playback method is currently identical to the pull streaming method
        /// with the exception the playback related videos are specified.
        /// </remarks>
        private StateCodes IncomingVideoPlaybackRequest(string streamIdentifier, List<IVideoSource> sources, Uri url, TimeSpan timeLimit, int dataRate, short frameRate, IPAddress requestIP, StreamType stream, short width, short height)
        {
            // Any live view is stopped and the status cleared first, even when the request turns
            // out to be a stop.
            CDxCam.StopRemoteViewStreaming();
            StreamingStatus = StreamType.None;

            // None means stop: playback is stopped as well and Failed_NoError returned.
            if (stream == StreamType.None)
            {
                CDxCam.StopRemotePlaybackStreaming();
                StreamingStatus = stream;
                return StateCodes.Failed_NoError;
            }
            string playbackFilePath;
            try
            {
                // Makes sure the trailer clip is on disk; if extraction failed, the File.Exists
                // checks below simply leave out the header and footer.
                LoadTrailerVideo();
                playbackFilePath = Path.Combine(G.GetSettingsPerApplicationFolder(), _defaultVideoTrailerFileName);
                // The playback list is built in order: header trailer, the requested files in list
                // order, then the footer trailer, each appended to CDxCam's list as it comes.
                if (File.Exists(playbackFilePath) && _useVideoHeader)
                {
                    CDxCam.AddRemotePlaybackFile(playbackFilePath, "", "", "");
                }

                G.EvrotecEventLog.Write(LogLevel.Detail, String.Format(CultureInfo.InvariantCulture, "RV, {0}: Remote playback sources: Count: {1}", MethodBase.GetCurrentMethod().Name, sources.Count));
                foreach (var videoSource in sources)
                {
                    G.EvrotecEventLog.Write(LogLevel.Detail, String.Format(CultureInfo.InvariantCulture, "RV, {0}: Remote playback source: File: '{1}'", MethodBase.GetCurrentMethod().Name, videoSource.File));
                    string videoFilePath = G.VideoFileManager.FullPathFromVideoId(videoSource.File);
                    // Sources whose id resolves to no path are skipped without failing the
                    // request.
                    if (string.IsNullOrEmpty(videoFilePath) == false)
                    {
                        CCamera camera = null;
                        // The camera found for the video id supplies the name and MAC passed with
                        // the clip, and the id itself goes as the last argument.
                        G.VideoFileManager.VideoSegmentFromVideoId(videoSource.File, out camera);
                        CDxCam.AddRemotePlaybackFile(videoFilePath, camera.strAssignedName, camera.strMacAddress_Camera, videoSource.File);
                    }
                }
                
                if (File.Exists(playbackFilePath) && _useVideoFooter)
                {
                    CDxCam.AddRemotePlaybackFile(playbackFilePath, "", "", "");
                }

                // -1 stays when the stream is neither Pull nor Push, which fails below.
                int code = -1;
                if (stream == StreamType.Pull)
                {
                    code = CDxCam.StartRemotePlaybackPullStream(SiteName, RemoteViewingOutputFile, RemoteServices.IncomingConnection.VideoPort, new RECT(0, 0, width, height), frameRate, dataRate, _loopAfterLastClip, ScriptCommandBitrate);
                }
                else if (stream == StreamType.Push)
                {
                    code = CDxCam.StartRemotePlaybackPushStream(SiteName, RemoteViewingOutputFile, string.Format(CultureInfo.InvariantCulture, "http://{0}/{1}", url.Host, streamIdentifier), new RECT(0, 0, width, height), frameRate, dataRate, _loopAfterLastClip, ScriptCommandBitrate);
                }
                // Only negative codes fail here; zero and positive codes count as a started
                // stream.
                if (code < 0)
                {
                    StreamingStatus = StreamType.None;
                    return StateCodes.Failed_GeneralEngineError;
                }

                // Format before status again, so the status event reports PlaybackMulti.
                StreamingFormat = StreamFunctionType.PlaybackMulti;
                StreamingStatus = stream;

                // Saved only after a successful start, for the VideoStreamEnded report that
                // StopStreaming makes later.
                _streamIdentifier = streamIdentifier;
                _url = url;
                _streamType = stream;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the file lookups, leaves no stream marked
                // active.
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "RV, {0}: {1}", MethodBase.GetCurrentMethod().Name, ex), true);
                StreamingStatus = StreamType.None;
                return StateCodes.Failed_GeneralEngineError;
            }
            return StateCodes.Success;
        }

        /// <summary>
        /// Returns the result of the first extraction attempt, and true on every later call because
        /// the flag is already set by then.
        /// </summary>
        private bool LoadTrailerVideo()
        {
            bool bNoProblems = true;

            // Has this been done already???
            if (_bLoadedDefaultVideoTrailer == false)
            {
                //Save out to the same directory as the base UI splash screen...
                string newFilePath = Path.Combine(G.GetSettingsPerApplicationFolder(), _defaultVideoTrailerFileName);
                bNoProblems = ResourceLoader.Current.TrySaveLocalizedStreamResource(_defaultVideoTrailerResourceName, newFilePath, false);
                _bLoadedDefaultVideoTrailer = true;
            }

            return bNoProblems;
        }

        /// <summary>
        /// Process an incoming video file deletion...
        /// </summary>
        /// <param name="videoFiles"></param>
        private void HandleDeletedVideosMessage(Collection<VideoFile> videoFiles)
        {
            //Subtract the supplied list of videos
            if (StoredVideos != null)
            {
                // Copies into a new Collection so the StoredVideos setter sees a different
                // instance and raises OnStoredVideosChange.
                var result = new Collection<VideoFile>(new List<VideoFile>(StoredVideos));
                foreach (var video in videoFiles)
                {
                    // Remove uses the element type's equality and drops only the first match;
                    // reported videos not in the list are ignored.
                    result.Remove(video);
                }
                StoredVideos = result;
            }

            //Refresh  the list from onlineservice
            m_sessionManager.GetStoredVideoListAsync();
            m_sessionManager.GetStorageSpaceAsync();
            EventHelper.FireEventAsync(OnVideosDeleted, this, new VideoCollectionEventArgs(videoFiles), G.EvrotecEventLog);
        }

        public void HandleRegisteredProductsMessage(ProductCollection<RegisteredProduct> products)
        {
            // Through the setter: the cache is saved, listeners are notified and the weekly
            // recheck is re-armed before the counts below are logged.
            RegisteredProducts = products;

            int nActiveProducts = 0, nInactiveProducts = 0;
            long lTotalActiveStorage = 0, lTotalInactiveStorage = 0;

            ExtractRegisteredProductInfo(out nActiveProducts, out lTotalActiveStorage, out nInactiveProducts, out lTotalInactiveStorage);

            G.EvrotecEventLog.Write(LogLevel.Detail, String.Format(CultureInfo.InvariantCulture,
        "RV: Received new Registered Products from Registered Products Message packet.  {0} active products, {1} active storage, {2} inactive products, {3} inactive storage",

                                        nActiveProducts,
                                        Shlwapi.StrFormatByteSize(lTotalActiveStorage),
                                        nInactiveProducts,
                                        Shlwapi.StrFormatByteSize(lTotalInactiveStorage)));
        }
        #endregion
        /// <summary>
        /// Allow an incoming remote viewing request to restart remote viewing now.
        /// </summary>
        public void RefreshRemoteViewing()
        {
            // Only arms m_startRemoteViewing five seconds out; repeated calls within that time
            // restart the countdown, so they collapse into one login.
            StartRemoteViewing(5 * 1000);
        }

        /// <summary>
        /// Close the UPnP NAT port...
        /// </summary>
        public void CloseUPNPNATPort()
        {
            SyriRen.Evrotec.RemoteServices.UPnP.CUPnP_NAT.ClosePortOnUPNPNAT();
        }

        /// <summary>
        /// End remote viewing...
        /// </summary>
        /// 
        public void EndRemoteViewing()
        {
            lock (m_threadlock)
            {
                // Cleared first so the UPnP/NAT side cannot ask for a restart while teardown runs;
                // StartRemoteViewing(object) restores it.
                WiUPnPNATInterface.WiRefreshRemoteView = null;
                // Port closing and removal of the connection-test handler happen only if the
                // session reached login or the last response was no error.
                if ((LoginStatus == LoginStatus.LoggedIn) ||
                    (LastResponseType == ResponseType.Failed_NoError))
                {
                    WiUPnPNATInterface.bRVConnected = false;
                    IncomingConnection.ConnectionTestEvent -= _incomingConnection_ConnectionTestEvent;
                    CloseUPNPNATPort();
                }

                // Listeners see LoggedOut here and NotLoggedIn at the end of teardown.
                LoginStatus = LoginStatus.LoggedOut;
                // Must run while m_sessionManager still exists, because StopStreaming reports the
                // stream's end through it.
                StopStreaming();

                // All four timers are stopped, so no pending login, registration, update or
                // product recheck fires after teardown; a caller that wants a reconnect arms
                // m_startRemoteViewing afterwards, as XMPPErrorOccured does.
                m_cameraInitialRegistrationTimer.Change(Timeout.Infinite, Timeout.Infinite);
                m_cameraUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                m_startRemoteViewing.Change(Timeout.Infinite, Timeout.Infinite);
                _checkPlatinumStatus.Change(Timeout.Infinite, Timeout.Infinite);

                // Detaching the handlers and events before Logout means nothing the session raises
                // from then on reaches this manager; each one wired in StartRemoteViewing needs
                // its matching removal here.
                if (m_sessionManager != null)
                {
                    //Release manager objects / event handlers
                    m_sessionManager.CameraGetSettingsHandler =
                        null;
                    m_sessionManager.CameraSetSettingsHandler =
                        null;
                    m_sessionManager.VideoSearchCamerasHandler =
                        null;
                    m_sessionManager.VideoSearchFieldsHandler =
                        null;
                    m_sessionManager.VideoSearchQueryHandler =
                        null;
                    m_sessionManager.RegisteredProductHandler =
                        null;
                    m_sessionManager.EndVideoStreamHandler =
                        null;
                    m_sessionManager.VideoControlMessageHandler =
                        null;
                    m_sessionManager.VideoRequestHandler =
                        null;
                    m_sessionManager.AlertsModeGetHandler =
                        null;
                    m_sessionManager.AlertsModeSetHandler =
                        null;
                    m_sessionManager.DeletedVideosMessagePacketHandler =
                        null;
                    m_sessionManager.UserCredentialsChangedHandler =
                        null;
                    m_sessionManager.SessionStreamClosed -= XMPPSessionManager_SessionStreamClosed;
                    m_sessionManager.SessionStreamOpened -= XMPPSessionManager_SessionStreamOpened;
                    m_sessionManager.RegisterSiteComplete -= XMPPSessionManager_RegisterSiteComplete;
                    m_sessionManager.LoginComplete -= XMPPSessionManager_LoginComplete;
                    m_sessionManager.UpdateCamerasComplete -= XMPPSessionManager_UpdateCamerasComplete;
                    m_sessionManager.RegisterCamerasComplete -=
                        XMPPSessionManager_RegisterCamerasComplete;
                    m_sessionManager.StorageSpaceRequestComplete -=
                        XMPPSessionManager_StorageSpaceRequestComplete;
                    m_sessionManager.StoredVideoRequestComplete -=
                        XMPPSessionManager_StoredVideoRequestComplete;

                    m_sessionManager.Logout();
                    m_sessionManager.Dispose();
                    m_sessionManager = null;
                }
                StreamingStatus = StreamType.None;
                LoginStatus = LoginStatus.NotLoggedIn;
                // Emptying the snapshot makes the next UpdateCameras after a login send every
                // camera.
                m_previousCameraStatus.Clear();
            }

            // Done outside the lock, and only during application shutdown on the UI thread.
            if (G.bAppTerminating && G.MainForm != null && G.MainForm.InvokeRequired == false)
            {
                SyriRen.Evrotec.XMPP.XmppTrace.UninitializeTraceWindow();
            }
        }

        /// <summary>
        /// Check to see whether you have platinum functionality based on whether you have any product activations.
        /// </summary>
        /// <param name="obj"></param>
        private void CheckPlatinumStatus(object obj)
        {
            // Timer callback, seven days after the last product change. Copying the products into
            // a new collection and assigning it drives the RegisteredProducts setter again: the
            // cache is saved, OnRVRegisteredProductsChanged is raised so listeners re-read
            // IsPlatinum against the current date, and the timer is re-armed.
            SyriRenCultureManager.SetThreadCulture();
            var newList = new ProductCollection<RegisteredProduct>();
            foreach (var product in RegisteredProducts)
            {
                newList.Add(product);
            }
            RegisteredProducts = newList;
        }

        /// <summary>
        /// Start remote viewing! (if there are valid credentials)
        /// </summary>
        private void StartRemoteViewing(object obj)
        {
            // System.Threading.Timer callbacks run on thread-pool threads, so the culture is set
            // here first.
            SyriRenCultureManager.SetThreadCulture();
            lock (m_threadlock)
            {
                // A login already in progress wins: this run returns without tearing that login
                // down.
                if (LoginStatus == LoginStatus.LoginInProgress)
                {
                    G.EvrotecEventLog.Write(String.Format(CultureInfo.InvariantCulture, "{0}: current login status is {1}, exiting...", MethodBase.GetCurrentMethod().Name, LoginStatus));
                    return; // Some other thread already claimed this...
                }
                else if (G.bAppTerminating == true)
                {
                    G.EvrotecEventLog.Write(String.Format(CultureInfo.InvariantCulture, "{0}: app terminating, so we won't login...", MethodBase.GetCurrentMethod().Name));
                    return;
                }

                // A full reset first: it disposes any old session, stops all timers and clears
                // WiRefreshRemoteView, which is why the callback is set again on the next line.
                EndRemoteViewing(); // Reset the manager...
                WiUPnPNATInterface.WiRefreshRemoteView = new RefreshRemoteViewCallback(RefreshRemoteViewing);
                if (!SyriRen.Evrotec.XMPP.XmppTrace.TraceWindowInitialized)
                {
                    SyriRen.Evrotec.XMPP.XmppTrace.InitializeTraceWindow(G.MainForm);
                }

                //Start up...
                if (ValidateRemoteViewingParameters(m_username, Password, m_siteName) && Enabled)
                {
                    // Every event and handler wired from here on is detached in EndRemoteViewing,
                    // so anything added here needs a matching removal there.
                    m_sessionManager = new ClientSessionManager(G.GetSiteGuid(), G.GetEvrotecVersion());
                    m_sessionManager.LoginComplete += XMPPSessionManager_LoginComplete;
                    m_sessionManager.RegisterSiteComplete += XMPPSessionManager_RegisterSiteComplete;
                    m_sessionManager.SessionStreamOpened += XMPPSessionManager_SessionStreamOpened;
                    m_sessionManager.SessionStreamClosed += XMPPSessionManager_SessionStreamClosed;
                    m_sessionManager.RegisterCamerasComplete += XMPPSessionManager_RegisterCamerasComplete;
                    m_sessionManager.UpdateCamerasComplete += XMPPSessionManager_UpdateCamerasComplete;
                    m_sessionManager.StorageSpaceRequestComplete += XMPPSessionManager_StorageSpaceRequestComplete;
                    m_sessionManager.StoredVideoRequestComplete += XMPPSessionManager_StoredVideoRequestComplete;
                    m_sessionManager.CameraGetSettingsHandler = new HandlerDelegates.CameraGetSettingsHandlerDelegate(CameraSettingsHandler.Get);
                    m_sessionManager.CameraSetSettingsHandler = new HandlerDelegates.CameraSetSettingsHandlerDelegate(CameraSettingsHandler.Set);
                    m_sessionManager.VideoSearchCamerasHandler = new HandlerDelegates.VideoSearchCamerasHandlerDelegate(VideoSearchHandler.CamerasGet);
                    m_sessionManager.VideoSearchFieldsHandler = new HandlerDelegates.VideoSearchFieldsHandlerDelegate(VideoSearchHandler.FieldsGet);
                    m_sessionManager.VideoSearchQueryHandler = new HandlerDelegates.VideoSearchQueryHandlerDelegate(VideoSearchHandler.QueryGet);
                    m_sessionManager.RegisteredProductHandler = new HandlerDelegates.RegisteredProductHandlerDelegate(HandleRegisteredProductsMessage);
                    m_sessionManager.EndVideoStreamHandler = new HandlerDelegates.EndVideoStreamHandlerDelegate(HandleEndVideoStreamRequest);
                    m_sessionManager.VideoControlMessageHandler = new HandlerDelegates.VideoControlHandlerDelegate(HandleVideoControlMessage);
                    m_sessionManager.VideoRequestHandler = new HandlerDelegates.VideoRequestHandlerDelegate(HandleVideoRequest);
                    m_sessionManager.AlertsModeGetHandler = new HandlerDelegates.AlertsModeGetHandlerDelegate(AlertsModeHandler.Get);
                    m_sessionManager.AlertsModeSetHandler = new HandlerDelegates.AlertsModeSetHandlerDelegate(AlertsModeHandler.Set);
                    m_sessionManager.DeletedVideosMessagePacketHandler =
                        new HandlerDelegates.DeletedVideosHandlerDelegate(HandleDeletedVideosMessage);
                    m_sessionManager.UserCredentialsChangedHandler = new HandlerDelegates.UserCredentialsChangedHandlerDelegate(HandleUserCredentialsChanged);

                                        

                    // The server path is CommandCenter/ followed by the site identifier string.
                    string serverUrl = String.Format(CultureInfo.InvariantCulture, "CommandCenter/{0}", G.GetSiteGuid());
                    // Copied before login so the session uses the current interval, for example
                    // the default 7,200,000 ms.
                    m_sessionManager.AvailablePresencePacketMillisecondInterval = AvailablePresenceInterval;
                    m_sessionManager.LoginAsync(m_username, Password, serverUrl);
                    LoginStatus = LoginStatus.LoginInProgress; // Set this after we call LoginAsync so that if it synchronously fails we get the correct status (Not Logged In)            
                }
            }
        }

        #region Cached product list...
        /// <summary>
        /// Try to load a cached project list (only for cached purposes on a really flakey connection)
        /// </summary>
        /// <returns>True if we loaded. (still might have problems during loading)</returns>
        private bool LoadCachedProductList()
        {
            bool bLoadSuccess = false;

            // Both the load and the save use the same path under the per-application settings
            // folder.
            string fullFilePath = Path.Combine(G.GetSettingsPerApplicationFolder(), _cachedProductListFileName);

            if (File.Exists(fullFilePath))
            {
                try
                {
                    var cipherText = File.ReadAllBytes(fullFilePath);

                    if (cipherText != null)
                    {
                        // LocalMachine scope plus m_cachedProductListEntropy: a file written on
                        // another machine or under another site identifier fails to decrypt,
                        // throws and is logged below.
                        var plainTextBytes = ProtectedData.Unprotect(cipherText, m_cachedProductListEntropy, DataProtectionScope.LocalMachine);

                        // Now deserialize the product list
                        var stream = new MemoryStream(plainTextBytes);
                        var reader = new XmlTextReader(stream);
                        // With no resolver set, the reader does not fetch external resources named
                        // in the XML.
                        reader.XmlResolver = null;
                        var xmlSerializer = new XmlSerializer(typeof(ProductCollection<RegisteredProduct>), new Type[] { typeof(Product), typeof(RegisteredProduct) });
                        // Must mirror SaveCachedProductList, which writes the serializer output
                        // inside a root element named by _cachedProductListRootElementLocalName.
                        reader.ReadStartElement(); // Dump the weird <q1:rplist> wrapper that XmlSerializer wrote...
                        // Written to the field, not through the RegisteredProducts setter, so
                        // loading raises no event, saves nothing and needs no session manager;
                        // this is what lets the constructor call it first.
                        m_registeredProducts = xmlSerializer.Deserialize(reader) as ProductCollection<RegisteredProduct>;
                        reader.ReadEndElement(); //.. Finally, read the end element.
                        reader.Close(); // Clean up after ourselves...

                        // This is where we wanted to get to :-)
                        bLoadSuccess = (m_registeredProducts != null);
                        return bLoadSuccess;
                    }
                }
                catch (Exception e)
                {
                    G.EvrotecEventLog.Write(LogLevel.Exception,
                                          String.Format(CultureInfo.InvariantCulture,
                                                        "Exception reading the cached product list. Ignoring it.\r\n{0}",
                                                        e));
                }
            }

            // False when the file is missing, unreadable, fails to decrypt or parse, or
            // deserializes to null.
            return bLoadSuccess;
        }

        /// <summary>
        /// Save the list of products to the encrypted cache file.
        /// </summary>
        /// <param name="productList">A product list... If the product list is null, the cache file is deleted.</param>
        /// <returns>True on success...</returns>
        private bool SaveCachedProductList(ProductCollection<RegisteredProduct> productList)
        {
            bool bSaveSuccess = false;
            string fullFilePath = Path.Combine(G.GetSettingsPerApplicationFolder(), _cachedProductListFileName);

            // Null means clear the cache; true is returned only if a file existed and was deleted.
            if (productList == null) // Then delete the cache list of products
            {
                if (File.Exists(fullFilePath))
                {
                    try
                    {
                        File.Delete(fullFilePath);
                        bSaveSuccess = true;
                    }
                    catch (Exception e)
                    {
                        G.EvrotecEventLog.Write(LogLevel.Exception,
                                          String.Format(CultureInfo.InvariantCulture,
                                                        "Exception clearing the cached product list. Ignoring.\r\n{0}",
                                                        e));
                    }
                }
            }
            else
            {
                try
                {
                    // Serialize object to XML...
                    var stream = new MemoryStream();

                    var writer = new XmlTextWriter(stream, Encoding.UTF8);

                    // Writes the XML declaration by hand as a processing instruction before any
                    // element.
                    writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                    writer.Formatting = Formatting.Indented;
                    writer.IndentChar = '\t';
                    writer.Indentation = 1;
                    writer.QuoteChar = '"';

                    var xmlSerializer = new XmlSerializer(typeof(ProductCollection<RegisteredProduct>), new Type[] { typeof(Product), typeof(RegisteredProduct) });

                    // The wrapper root element; LoadCachedProductList consumes it with
                    // ReadStartElement and ReadEndElement around the deserialized list.
                    writer.WriteStartElement(_cachedProductListRootElementLocalName); // We're now leaving a beginning element tag open...

                    xmlSerializer.Serialize(writer, productList); //.. at this point, our enclosing element is still open.

                    writer.WriteEndElement(); //... but we close it out here.

                    writer.Flush();

                    // Encrypt serialized object...
                    stream.Capacity = (int)stream.Length;
                    byte[] unencryptedData = stream.GetBuffer();
                    // Same LocalMachine scope and entropy as LoadCachedProductList; changing
                    // either one makes existing cache files unreadable.
                    var encryptedData = ProtectedData.Protect(unencryptedData, m_cachedProductListEntropy, DataProtectionScope.LocalMachine);

                    // Save encrypted data...
                    File.WriteAllBytes(fullFilePath, encryptedData);
                    bSaveSuccess = true;
                    writer.Close();
                }
                catch (Exception e)
                {
                    G.EvrotecEventLog.Write(LogLevel.Exception,
                                          String.Format(CultureInfo.InvariantCulture,
                                                        "Exception saving the cached product list.\r\n{0}",
                                                        e));
                }
            }

            return bSaveSuccess;
        }
        #endregion

        /// <summary>
        /// Find some stats out about the local RegisteredProducts member.  This method does not alter the "platinum" status of the RemoteViewingManager.
        /// 
        /// This function will always iterate through the entire RegisteredProducts to do the computations, so be mindful of the bigO factor.
        /// </summary>
        /// <param name="activeProductsOut">Number of active products</param>
        /// <param name="totalActiveStorageOut">Total allocated storage for active products</param>
        /// <returns>True if successful, false if RegisteredProducts doesn't have any members (can still be true without any registered products - this just indicates function success.)</returns>
        public bool ExtractRegisteredProductInfo(out int activeProductsOut, out long totalActiveStorageOut)
        {
            // Takes the inactive totals from the four-output overload and throws them away.
            int iDiscard1 = 0;
            long lDiscard1 = 0;

            return ExtractRegisteredProductInfo(out activeProductsOut, out totalActiveStorageOut, out iDiscard1, out lDiscard1);
        }

        /// <summary>
        /// Find some stats out about the local RegisteredProducts member.  This method does not alter the "platinum" status of the RemoteViewingManager
        /// 
        /// This function will always iterate through the entire RegisteredProducts to do the computations, so be mindful of the bigO factor.
        /// </summary>
        /// <param name="activeProductsOut">Number of active products</param>
        /// <param name="totalActiveStorageOut">Total allocated storage for active products</param>
        /// <param name="inactiveProductsOut">Number of inactive products</param>
        /// <param name="totalInactiveStorageOut">Total allocated storage for inactive products</param>
        /// <returns>True if successful, false if RegisteredProducts doesn't have any members (can still be true without any registered products - this just indicates function success.)</returns>
        public bool ExtractRegisteredProductInfo(out int activeProductsOut, out long totalActiveStorageOut, out int inactiveProductsOut, out long totalInactiveStorageOut)
        {
            // The outputs are zeroed first, so they are defined even when the list is null and
            // false is returned.
            inactiveProductsOut = activeProductsOut = 0;
            totalActiveStorageOut = totalInactiveStorageOut = 0;

            if (m_registeredProducts != null)
            {
                foreach (RegisteredProduct product in m_registeredProducts)
                {
                    // Null entries are skipped and counted as neither active nor inactive.
                    if (product != null)
                    {
                        // A product counts as active up to the moment DateExpires passes. Example:
                        // with one product expiring tomorrow and one that expired yesterday, the
                        // result is one active and one inactive, each adding its own storage
                        // limits to its own total.
                        if (product.DateExpires >= DateTime.Now)//.. which means it has not expired yet.
                        {
                            activeProductsOut++;
                            ExtractRegisteredProductInfo_AccumulateStorage(product.ProductLimits, ref totalActiveStorageOut);
                        }
                        else
                        {
                            inactiveProductsOut++;
                            ExtractRegisteredProductInfo_AccumulateStorage(product.ProductLimits, ref totalInactiveStorageOut);
                        }
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only limits of type Storage add to the total, scaled by their unit; a storage limit in
        /// any other unit adds nothing. Example: a Gigabytes limit with Unit 2 adds 2 * C.s64OneGB.
        /// </summary>
        private void ExtractRegisteredProductInfo_AccumulateStorage(ProductLimitList limits, ref long totalStorage)
        {
            foreach (ProductLimit limit in limits)
            {
                if (limit.LimitTypeId == ProductLimitType.Storage)
                {
                    if (limit.UnitId == UnitType.Bytes)
                    {
                        totalStorage += limit.Unit;
                    }
                    else if (limit.UnitId == UnitType.Kilobytes)
                    {
                        totalStorage += limit.Unit * C.s64OneKB;
                    }
                    else if (limit.UnitId == UnitType.Megabytes)
                    {
                        totalStorage += limit.Unit * C.s64OneMB;
                    }
                    else if (limit.UnitId == UnitType.Gigabytes)
                    {
                        totalStorage += limit.Unit * C.s64OneGB;
                    }
                    else if (limit.UnitId == UnitType.Terabytes)
                    {
                        totalStorage += limit.Unit * C.s64OneTB;
                    }
                }
            }
        }

        private void XMPPSessionManager_StoredVideoRequestComplete(object sender, VideoCollectionEventArgs e)
        {
            lock (m_threadlock)
            {
                // Replaces the whole collection, so OnStoredVideosChange fires with the service's
                // list.
                StoredVideos = e.Files;
            }
        }

        private void XMPPSessionManager_StorageSpaceRequestComplete(object sender, GetStorageSpaceEventArgs e)
        {
            lock (m_threadlock)
            {
                // Cancelled or failed replies leave CurrentStorageSpace unchanged.
                if (e.Error == null && !e.Cancelled)
                {
                    G.EvrotecEventLog.Write(LogLevel.Detail, String.Format(CultureInfo.InvariantCulture,
                        "RV: Received new storage space from request: Total Bytes: {0}, Used Bytes: {1}, Available Bytes: {2}",
                        e.AvailableStorageSpace.TotalBytes,
                        e.AvailableStorageSpace.UsedBytes,
                        e.AvailableStorageSpace.AvailableBytes));
                    CurrentStorageSpace = e.AvailableStorageSpace;
                }
            }
        }

        private void XMPPSessionManager_UpdateCamerasComplete(object sender, ResponseTypeEventArgs e)
        {
            lock (m_threadlock)
            {
                // Assigning the result may end the session and schedule a reconnect through the
                // LastResponseType setter.
                LastResponseType = e.Result;
            }
        }

        private void XMPPSessionManager_RegisterCamerasComplete(object sender, ResponseTypeEventArgs e)
        {
            lock (m_threadlock)
            {
                LastResponseType = e.Result;
            }
        }

        private void CameraMgr_OnAnyCameraNameChanged(object sender, CCamera.CameraEventArgs e)
        {
            // Restarts the five-second countdown each time, so a run of renames produces one
            // UpdateCameras call.
            m_cameraUpdateTimer.Change(5 * 1000, Timeout.Infinite);
        }

        private void CameraMgr_OnAnyCameraEnabledLiveChanged(object sender, CCamera.CameraEventArgs e)
        {
            long delay = 5 * 1000;
            // While all cameras are temporarily disabled the wait is 60 seconds instead of 5.
            if (G.CameraMgr.bLiveEnable_TemporaryDisableAll)
            {
                G.EvrotecEventLog.Write(LogLevel.Detail, String.Format(CultureInfo.InvariantCulture, "RV: {0}, cameras temporarily disabled, scheduling camera update in 60 seconds", MethodBase.GetCurrentMethod().Name));
                delay = 60 * 1000;       // I hate hardcoded stuff like this, but I'm running out of time :-(
            }
            m_cameraUpdateTimer.Change(delay, Timeout.Infinite);
        }

        private void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
        {
            // The default wait is 10 seconds. The checks below are exclusive and run in order:
            // password change, firmware update, temporary disable, then a camera neither ready nor
            // detected-but-disabled; any of them raises the wait to 60 seconds.
            long delay = 10 * 1000;
            // sender may not be a CCamera; then only the first three checks can apply.
            CCamera camera = sender as CCamera;
            if (G.Password.bAddSinkDisable)
            {
                G.EvrotecEventLog.Write(LogLevel.Detail,
                    String.Format(CultureInfo.InvariantCulture,
                        "RV: {0}, password change in progress, scheduling camera update in 60 seconds",
                        MethodBase.GetCurrentMethod().Name));
                delay = 60 * 1000; // ... give everything more time to settle before attempting to webservice it.
            }
            else if (CFirmwareUpdateCheck.bUpdateInProgress)
            {
                G.EvrotecEventLog.Write(LogLevel.Detail,
                    String.Format(CultureInfo.InvariantCulture,
                        "RV: {0}, firmware update in progress, scheduling camera update in 60 seconds",
                        MethodBase.GetCurrentMethod().Name));
                delay = 60 * 1000; // ... give everything more time to settle before attempting to webservice it.
            }
            else if (G.CameraMgr.bLiveEnable_TemporaryDisableAll)
            {
                G.EvrotecEventLog.Write(LogLevel.Detail,
                    String.Format(CultureInfo.InvariantCulture,
                        "RV: {0}, cameras temporarily disabled, scheduling camera update in 60 seconds",
                        MethodBase.GetCurrentMethod().Name));
                delay = 60 * 1000; // ... give everything more time to settle before attempting to webservice it.
            }
            else if (camera != null && camera.UPnPState != CCamera._UPnPState.DetectedAndReady && camera.UPnPState != CCamera._UPnPState.DetectedButDisabled)
            {
                // If it's not ready, let's lengthen the delay since it's likely to be removed...
                delay = 60 * 1000;
            }
            m_cameraUpdateTimer.Change(delay, Timeout.Infinite);
        }

        private void CameraMgr_OnAnyCameraRemoved(object sender, CCameraMgr.CameraRemovedEventArgs e)
        {
            // Five seconds after a removal the next update sends the remaining cameras.
            m_cameraUpdateTimer.Change(5 * 1000, Timeout.Infinite);
        }

        /// <summary>
        /// Called for native engine events. Client disconnect, all playback files processed,
        /// timeout and error all end the stream; client connect and any other value do nothing
        /// beyond the log line.
        /// </summary>
        public void EventFromNativeCode(DxCamEvents dxcamevents, uint Param2, uint Param1)
        {
            bool bStopStreaming = false;
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "DxCamEvents.{0}", dxcamevents), false);

            switch (dxcamevents)
            {
                case DxCamEvents.DX_CLIENT_DISCONNECT:
                case DxCamEvents.DX_ALL_REMOTE_PLAYBACK_FILES_PROCESSED:
                case DxCamEvents.DX_TIMEOUT_ELAPSED:
                    bStopStreaming = true;
                    break;
                case DxCamEvents.DX_ERROR:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                                     "DxCamEvents.DX_ERROR, {0}",
                                                     (int)Param1), false);
                    bStopStreaming = true;
                    break;
                case DxCamEvents.DX_CLIENT_CONNECT:
                    break;
            }

            if (bStopStreaming)
            {
                // StopStreaming takes m_threadlock, so running it on its own thread lets this
                // callback return without waiting for that lock.
                Thread stopThread = new Thread(StopStreaming);
                stopThread.Name = "CDxCam.StopRemoteViewStreaming";
                lock (G.Lock_ThreadCreation)
                {
                    stopThread.Start();
                }
            }
        }

        private void StopStreaming()
        {
            lock (m_threadlock)
            {
                // Nothing is reported unless a session exists and a stream is marked active;
                // either way the status ends as None.
                if ((m_sessionManager != null) && (StreamingStatus != StreamType.None))
                {
                    int iResult = 0;
                    TimeSpan span = new TimeSpan((long)0);
                    #region Stop local/camera viewing...
                    // The stop call must match the start call, since playback streams and live
                    // streams are stopped by different CDxCam methods.
                    if (StreamingFormat == StreamFunctionType.PlaybackMulti)
                    {
                        iResult = CDxCam.StopRemotePlaybackStreaming();
                    }
                    else
                    {
                        iResult = CDxCam.StopRemoteViewStreaming();
                    }

                    // The return value is read as seconds, for example 75 gives 00:01:15; a zero
                    // span is reported as an invalid duration.
                    span = new TimeSpan(0, 0, iResult);
                    #endregion
                    // Uses the identifiers saved when the stream started.
                    m_sessionManager.VideoStreamEnded(_streamIdentifier, _streamType, _url,
                                                      StateCodes.Failed_NoError, span.Ticks != 0, span);
                }
                StreamingStatus = StreamType.None;
            }
        }
        /// <summary>
        /// Process a remote viewing admin connection login...
        /// </summary>
        private void XMPPSessionManager_LoginComplete(object sender, ResponseTypeEventArgs e)
        {
            lock (m_threadlock)
            {
                // A failed login is handled inside the setter, which tears the session down and
                // schedules a retry, so only the success path continues here.
                LastResponseType = e.Result;

                if (e.Result == ResponseType.Failed_NoError)
                {
                    // Now send a RegisterSite messsage to complete the bidirectional handshake with the administrative (platform) server...
                    string osversion = null;
                    // The OS version string from CDxCam joins the version and platform from
                    // Environment.OSVersion in the registration.
                    CDxCam.GetOperatingSystemFullVersionString(out osversion);

                    SiteOperatingSystem operatingSystem = new SiteOperatingSystem(Environment.OSVersion.Version, Environment.OSVersion.Platform.ToString(), osversion);
                    // Second half of the handshake; its reply arrives in
                    // XMPPSessionManager_RegisterSiteComplete.
                    m_sessionManager.RegisterSiteAsync(G.GetEvrotecVersion(), m_siteName, new Guid(G.GetSiteGuid()), operatingSystem);
                }
            }
        }

        private void XMPPErrorOccured()
        {
            // Runs from inside the LastResponseType setter, so the caller already holds
            // m_threadlock.
            G.EvrotecEventLog.Write(LogLevel.Detail, String.Format(CultureInfo.InvariantCulture, "RV, {0}: {1}", MethodBase.GetCurrentMethod().Name, LastResponseType));
            bool bReattempt = false;
            uint iReattemptSeconds = 120;

            // Every branch ends the session and retries; they differ only in where the delay comes
            // from. OnlineServicesUnavailable builds a fresh RandomizedRetryInterval from 1800 and
            // 3600 each time, while other responses draw from the shared
            // _loginRandomizedRetryInterval, whose state carries across attempts until a site
            // registration succeeds.
            switch (LastResponseType)
            {
                case ResponseType.Unchecked_OnlineServicesUnavailable:
                    EndRemoteViewing();
                    RandomizedRetryInterval servDownRetryInterval = new RandomizedRetryInterval(1800, 3600, 1.5, 0.25, 1);
                    iReattemptSeconds = servDownRetryInterval.GetNextInterval();
                    bReattempt = true;
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}, reattempting to connect to backend servers in {1} seconds", MethodBase.GetCurrentMethod().Name, iReattemptSeconds), true);
                    break;
                case ResponseType.Failed_UnsupportedFirmwareVersion:
                    EndRemoteViewing();
                    bReattempt = true;
                    iReattemptSeconds = _loginRandomizedRetryInterval.GetNextInterval();
                    break;
                default:
                    EndRemoteViewing();
                    bReattempt = true;
                    iReattemptSeconds = _loginRandomizedRetryInterval.GetNextInterval();
                    break;
            }

            if (bReattempt)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}, reattempting to connect to backend servers in {1} seconds", MethodBase.GetCurrentMethod().Name, iReattemptSeconds), true);
                // Seconds become milliseconds for the timer; for example 120 seconds arms
                // m_startRemoteViewing for 120000 ms, and the login itself happens later on the
                // timer thread.
                StartRemoteViewing((int)(iReattemptSeconds * 1000));
            }
        }

        private void XMPPSessionManager_RegisterSiteComplete(object sender, RegisterSiteCompleteEventArgs e)
        {
            lock (m_threadlock)
            {
                // A failure here also tears down and reschedules through the setter before the log
                // line in the else branch runs.
                LastResponseType = e.Result;
                if (e.Result == ResponseType.Failed_NoError)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "RV: RegisterSite successful, maximum initial reconnect delay has been set at {0} seconds", e.MaxReconnectDelay.TotalSeconds), false);

                    // With UPnP on, the automatic range is passed; with it off, the manual port is
                    // passed as both ends of the range.
                    if (m_enableUPnPNAT)
                    {
                        RemoteServices.IncomingConnection.SetIncomingConnection(m_username, Password, new Guid(G.GetSiteGuid()), m_remoteViewingVideoPortAutoStart, m_remoteViewingVideoPortAutoEnd);
                    }
                    else
                    {
                        RemoteServices.IncomingConnection.SetIncomingConnection(m_username, Password, new Guid(G.GetSiteGuid()), m_remoteViewingVideoPortManual, m_remoteViewingVideoPortManual);
                    }

                    // EndRemoteViewing removes this handler again when the session had logged in.
                    IncomingConnection.ConnectionTestEvent += _incomingConnection_ConnectionTestEvent;

                    WiUPnPNATInterface.bEnableUPnPNAT = m_enableUPnPNAT;
                    // The connectivity test targets the session's server name when G.RemoteViewing
                    // exposes a session, and a fixed host name otherwise.
                    if (G.RemoteViewing.ClientSession != null)
                    {
                        WiUPnPNATInterface.SetTestInternetServer(G.RemoteViewing.ClientSession.ServerName);
                    }
                    else
                    {
                        WiUPnPNATInterface.SetTestInternetServer("google.com");
                    }

                    // The test result comes back through _incomingConnection_ConnectionTestEvent,
                    // which sets CurrentConnectionMode.
                    SyriRen.Evrotec.RemoteServices.IncomingConnection.PerformConnectivityTest();
                    WiUPnPNATInterface.bRVConnected = true;

                    // The first camera update comes five seconds on; if it fires while this
                    // handler still holds m_threadlock it waits, then sees the LoggedIn status set
                    // further down.
                    m_cameraUpdateTimer.Change(5 * 1000, Timeout.Infinite);
                    // Through the setter: the cache is saved, the event raised, the weekly recheck
                    // armed and storage requested.
                    RegisteredProducts = e.RegisteredProducts;
                    m_sessionManager.GetStorageSpaceAsync();

                    // Example: a MaxReconnectDelay of 600 seconds gives bounds of 300 and 1800,
                    // and 5000 seconds gives 2500 and 2500; below 2 seconds the existing interval
                    // is only reset.
                    if (e.MaxReconnectDelay.TotalSeconds >= 2)
                    {
                        _loginRandomizedRetryInterval = new RandomizedRetryInterval(Convert.ToUInt32(e.MaxReconnectDelay.TotalSeconds / 2), Convert.ToUInt32((e.MaxReconnectDelay.TotalSeconds / 2) > 1800 ? e.MaxReconnectDelay.TotalSeconds / 2 : 1800));
                    }
                    else
                    {
                        _loginRandomizedRetryInterval.Reset();
                    }
                    // Set late but still under the lock, so timer callbacks waiting for the lock
                    // see LoggedIn.
                    LoginStatus = LoginStatus.LoggedIn;
                    int iActiveProducts = 0, iInactiveProducts = 0;
                    long lTotalStorageActive = 0, lTotalStorageInactive = 0;
                    ExtractRegisteredProductInfo(out iActiveProducts, out lTotalStorageActive, out iInactiveProducts, out lTotalStorageInactive);
                    G.EvrotecEventLog.Write(LogLevel.Detail, String.Format(CultureInfo.InvariantCulture,
                        "RV: Received new Registered Products from RegisterSite.  {0} active products, {1} active storage, {2} inactive products, {3} inactive storage",
                        iActiveProducts,
                        Shlwapi.StrFormatByteSize(lTotalStorageActive),
                        iInactiveProducts,
                        Shlwapi.StrFormatByteSize(lTotalStorageInactive)));
                }
                else
                {
                    G.EvrotecEventLog.Write(LogLevel.Exception,
                        String.Format(CultureInfo.InvariantCulture, "RV: RegisterSite failed: {0}", LastResponseType));
                }
            }
        }

        private void _incomingConnection_ConnectionTestEvent(object sender, ConnectionTestEventArgs e)
        {
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "RV, Connection Test Result: {0} Firewall Detected: {1} Firewall Configured: {2} Port: {3} Open: {4}"
                , e.Response
                , e.FirewallDetected
                , e.FirewallConfigured
                , e.VideoPort
                , e.VideoOpen)
                , false);

            // VideoOpen alone decides the mode; the firewall flags are only logged.
            if (e.VideoOpen)
            {
                CurrentConnectionMode = ConnectionMode.HighBandwidth;
            }
            else
            {
                CurrentConnectionMode = ConnectionMode.HighBandwidthFirewalled;
            }
        }

        private void XMPPSessionManager_SessionStreamOpened(object sender, System.EventArgs e)
        {

        }

        private void XMPPSessionManager_SessionStreamClosed(object sender, SessionStreamClosedEventArgs e)
        {
            lock (m_threadlock)
            {
                // A closed stream is recorded as the response, so any reason other than
                // Failed_NoError leads to teardown and a reconnect.
                LastResponseType = e.CloseReason;
            }
        }

        private void InitialCameraRegistration(object stateinfo)
        {
            SyriRenCultureManager.SetThreadCulture();
            lock (m_threadlock)
            {
                // Cancelled unless logged in and enabled, and nothing is rescheduled in that case.
                if ((LoginStatus != LoginStatus.LoggedIn) ||
                    !Enabled)
                {
                    G.EvrotecEventLog.Write(LogLevel.Exception,
                                          String.Format(CultureInfo.InvariantCulture,
                                                        "RV, {0}: not logged in, or disabled.  Canceling registration.",
                                                        MethodBase.GetCurrentMethod().Name));
                    return;
                }

                RegisterCameraCollection cameras = new RegisterCameraCollection();

                #region Camera retrieval and generation of list of cameras to register...
                // Collects only present cameras not yet flagged as registered; a camera whose MAC
                // cannot be converted is left out and stays unregistered.
                for (sbyte iter = 0; iter < C.s8MaxSyriRenCams; iter++)
                {
                    CCamera camera = G.CameraMgr.CameraIndex2Camera(iter);
                    if ((camera != null) && !camera.bRegisteredWithBackend)
                    {
                        RegisterCamera cam = ConvertCCameraToRegisterCamera(camera);
                        if (cam != null)
                            cameras.Add(cam);
                    }
                }

                // For this first registration every camera is sent with a blank name and marked
                // online, whatever its real state; the update armed at the end then sends the
                // actual state.
                foreach (RegisterCamera iter1 in cameras)
                {
                    iter1.Name = ""; // We don't want to tell the server about the cam names...
                    iter1.Online = true;
                }
                #endregion

                if (cameras.Count > 0)
                {
                    G.EvrotecEventLog.Write(LogLevel.Detail,
                        String.Format(CultureInfo.InvariantCulture,
                            "RV, {0}: Performing Initial Camera registration on the following cameras:",
                            MethodBase.GetCurrentMethod().Name));

                    foreach (RegisterCamera cam in cameras)
                    {
                        G.EvrotecEventLog.Write(LogLevel.Detail,
                            String.Format(CultureInfo.InvariantCulture, "\t\t\t{0}", cam));
                    }

                    // Synchronous call made while holding m_threadlock.
                    ResponseTypeEventArgs result = m_sessionManager.RegisterCameras(cameras);
                    // On failure the setter has already ended the session; the update armed below
                    // then finds the manager not logged in and returns.
                    LastResponseType = result.Result;
                    if (result.Result == ResponseType.Failed_NoError)
                    {
                        foreach (RegisterCamera cam in cameras)
                        {
                            // Flags are set by looking each camera up again by MAC, so a camera
                            // removed in the meantime is skipped.
                            CCamera camera = G.CameraMgr.MacAddress2Camera(cam.Mac.Address);
                            if (camera != null)
                            {
                                camera.bRegisteredWithBackend = true;
                            }
                        }
                    }
                }
                else
                {
                    G.EvrotecEventLog.Write(LogLevel.Exception,
                        String.Format(CultureInfo.InvariantCulture, "RV, {0}: no cameras to register",
                            MethodBase.GetCurrentMethod().Name));
                }

                // Runs whether or not anything was registered, one second later, to send the full
                // camera state.
                m_cameraUpdateTimer.Change(1 * 1000, Timeout.Infinite);
            }
        }


        /// <summary>public method to request a start remote viewing
        ///
        /// </summary>
        public void StartRemoteViewing(int Delay)
        {
            // Only arms the timer; Delay is in milliseconds, and a new call replaces any pending
            // due time.
            m_startRemoteViewing.Change(Delay, Timeout.Infinite);
        }

        private void UpdateCameras(object stateinfo)
        {
            SyriRenCultureManager.SetThreadCulture();
            lock (m_threadlock)
            {
                if ((LoginStatus != LoginStatus.LoggedIn) ||
                    !Enabled ||
                    (G.bAppTerminating))
                {
                    G.EvrotecEventLog.Write(LogLevel.Exception, String.Format(CultureInfo.InvariantCulture, "RV, {0}: canceling update, LoginStatus: {1}, Enabled: {2}, Terminating: {3}", MethodBase.GetCurrentMethod().Name, LoginStatus, Enabled, G.bAppTerminating));
                    return;
                }

                RegisterCameraCollection updatedCameras = new RegisterCameraCollection();

                #region Camera retrieval and generation of list of all known cameras...
                for (sbyte iter = 0; iter < C.s8MaxSyriRenCams; iter++)
                {
                    CCamera camera = G.CameraMgr.CameraIndex2Camera(iter);
                    if (camera == null)
                        continue;
                    // A single unregistered camera aborts the whole update and schedules
                    // InitialCameraRegistration a second later, which arms this update again when
                    // it finishes.
                    if (!camera.bRegisteredWithBackend)
                    {
                        G.EvrotecEventLog.Write(LogLevel.Detail, String.Format(CultureInfo.InvariantCulture, "RV, {0}: have a camera that has not been registered.  Scheduling registration.", MethodBase.GetCurrentMethod().Name));
                        m_cameraInitialRegistrationTimer.Change(1 * 1000, Timeout.Infinite);
                        return;
                    }

                    RegisterCamera cam = ConvertCCameraToRegisterCamera(camera);
                    if (cam != null)
                        updatedCameras.Add(cam);
                }
                #endregion

                // camerasToUpdate refers to the same collection object as updatedCameras, not to a
                // copy.
                RegisterCameraCollection camerasToUpdate = updatedCameras;

                #region Determine if any changes were actually made to the cameras, otherwise don't report the same exact thing...
                // With no snapshot, every camera is sent. Otherwise a camera is dropped when its
                // entry found by MAC equals the snapshot entry under RegisterCamera's == operator;
                // cameras added since the snapshot are kept.
                if (m_previousCameraStatus.Count > 0) // Then do a comparison - otherwise report EVERYTHING...
                {
                    foreach (RegisterCamera cam in m_previousCameraStatus)
                    {
                        RegisterCamera updatedCam = updatedCameras[cam.Mac];
                        if (updatedCam != null)
                        {
                            if (updatedCam == cam)
                            {
                                camerasToUpdate.Remove(updatedCam);
                            }
                            // Otherwise, we have to count this as an updated camera!
                        }
                    }
                }
                #endregion

                if (camerasToUpdate.Count < 1) // Don't tell the backend anything if the camera list hasn't changed...
                {
                    G.EvrotecEventLog.Write(LogLevel.Detail,
                        String.Format(CultureInfo.InvariantCulture, "RV, {0}: no cameras to update",
                            MethodBase.GetCurrentMethod().Name));
                    return;
                }

                G.EvrotecEventLog.Write(LogLevel.Detail,
                    String.Format(CultureInfo.InvariantCulture, "RV, {0}: updating the following cameras:",
                        MethodBase.GetCurrentMethod().Name));
                foreach (RegisterCamera cam in camerasToUpdate)
                {
                    G.EvrotecEventLog.Write(LogLevel.Detail,
                        String.Format(CultureInfo.InvariantCulture, "\t\t\t{0}", cam));
                }

                // Synchronous call made under m_threadlock.
                ResponseTypeEventArgs result = m_sessionManager.UpdateCameras(camerasToUpdate);
                // The service no longer knows the site's cameras: every camera's registered flag
                // is cleared and InitialCameraRegistration runs a second later. LastResponseType
                // is not assigned on this path, so it does not end the session.
                if (result.Result == ResponseType.Failed_UnregisteredSite)
                {
                    G.EvrotecEventLog.Write(LogLevel.Exception,
                        String.Format(CultureInfo.InvariantCulture,
                            "RV, {0}: {1} - scheduling initial camera registration.",
                            MethodBase.GetCurrentMethod().Name,
                            result.Result));

                    for (sbyte iter = 0; iter < C.s8MaxSyriRenCams; iter++)
                    {
                        CCamera camera = G.CameraMgr.CameraIndex2Camera(iter);
                        if (camera != null)
                        {
                            camera.bRegisteredWithBackend = false;
                        }
                    }
                    m_cameraInitialRegistrationTimer.Change(1 * 1000, Timeout.Infinite);
                    return;
                }

                // Any other failure goes through the setter and ends the session; only success
                // stores the snapshot.
                LastResponseType = result.Result;
                if (result.Result == ResponseType.Failed_NoError)
                {
                    m_previousCameraStatus = updatedCameras; // store off the current camera status
                }
            }
        }
        #endregion

        #region SyriRen State Save...
        /// <summary>
        /// RestoreState
        /// </summary>
        /// <param name="sr"></param>
        public void RestoreState(StreamReader sr)
        {
            string var, arg;
            int ind, subind;

            bool tmpBool;
            int tmpInt;

            // Reads one value per line in the order SaveState writes them; the name part of each
            // line is ignored, so fields are matched by position and by file version. Nothing is
            // read from files older than 2.0.35.
            if (CPers.CompareFileVersionToVersion(2, 0, 35) >= 0)
            {
                // Each GetParamsFromNextLine call consumes a line even when its value fails to
                // parse, so a bad value is skipped without shifting the fields after it.
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    if (Boolean.TryParse(arg, out tmpBool))
                    {
                        // The first four values go straight into the fields, so they raise no
                        // change events and skip validation.
                        m_enabled = tmpBool;
                    }
                }
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    m_siteName = arg;
                }
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    m_username = arg;
                }
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    // Still the encrypted text; it is decrypted only when Password is read.
                    m_remoteViewingPasswordEncrypted = arg;
                }

                bool bSaveFileHasNewUPnPInformation = false;
                if (CPers.CompareFileVersionToVersion(2, 0, 43) >= 0)
                {
                    if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                    {
                        if (Boolean.TryParse(arg, out tmpBool))
                        {
                            EnableUPnPNAT = tmpBool;
                            bSaveFileHasNewUPnPInformation = true;
                        }
                    }
                }

                // Files older than 2.0.43 have no UPnP line and get UPnP enabled.
                if (bSaveFileHasNewUPnPInformation == false)
                {
                    EnableUPnPNAT = true;
                }

                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    if (Int32.TryParse(arg, out tmpInt))
                    {
                        m_remoteViewingVideoPortAutoStart = tmpInt;
                    }
                }
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    if (Int32.TryParse(arg, out tmpInt))
                    {
                        // Example: a file older than 2.0.43 holding 20575 as the end port is read
                        // as 20599; any other value is kept as it is.
                        if (CPers.CompareFileVersionToVersion(2, 0, 43) >= 0)
                        {
                            m_remoteViewingVideoPortAutoEnd = tmpInt;
                        }
                        else
                        {
                            if (tmpInt == 20575)//... which was the old default set in correspondence with 20570
                            {
                                m_remoteViewingVideoPortAutoEnd = 20599;
                            }
                            else
                            {
                                m_remoteViewingVideoPortAutoEnd = tmpInt;
                            }
                        }
                    }
                }

                bSaveFileHasNewUPnPInformation = false;
                if (CPers.CompareFileVersionToVersion(2, 0, 43) >= 0)
                {
                    if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                    {
                        if (Int32.TryParse(arg, out tmpInt))
                        {
                            bSaveFileHasNewUPnPInformation = true;
                            m_remoteViewingVideoPortManual = tmpInt;
                        }
                    }
                }
                // Without a manual-port line the manual port equals the restored automatic start,
                // for example 20570.
                if (bSaveFileHasNewUPnPInformation == false)
                {
                    m_remoteViewingVideoPortManual = m_remoteViewingVideoPortAutoStart;
                }
            }

            if (CPers.CompareFileVersionToVersion(2, 0, 37) >= 0)
            {
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    if (Boolean.TryParse(arg, out tmpBool))
                    {
                        UseVideoHeader = tmpBool;
                    }
                }
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    if (Boolean.TryParse(arg, out tmpBool))
                    {
                        UseVideoFooter = tmpBool;
                    }
                }
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    if (Boolean.TryParse(arg, out tmpBool))
                    {
                        LoopAfterLastClip = tmpBool;
                    }
                }
            }

            if (CPers.CompareFileVersionToVersion(2, 0, 38) >= 0)
            {
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    // Older files hold true or false here, with true giving 1000 and false giving
                    // 0; newer files hold the number itself, and negative numbers are ignored by
                    // the setter.
                    if (Boolean.TryParse(arg, out tmpBool)) //Before v4.4.0131, this was a Boolean value:
                    {
                        ScriptCommandBitrate = tmpBool ? 1000 : 0;    //... false == 0kbps (off), true == 1000kbps (default)
                    }
                    else if (Int32.TryParse(arg, out tmpInt))           //After v4.4.0131, ScriptCommandBitrate is a number:
                    {
                        ScriptCommandBitrate = tmpInt;
                    }
                }
                // For files older than 2.0.41 the value is reset to 1000 whatever was read.
                if (CPers.CompareFileVersionToVersion(2, 0, 41) < 0)    // Removed ScriptCommandBitrate from the ui, non-advanced preferences blows out any previously set script bitrate
                {
                    ScriptCommandBitrate = 1000;
                }
            }
            if (CPers.CompareFileVersionToVersion(2, 0, 39) >= 0)
            {
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    RemoteViewingOutputFile = arg;
                }
            }
            if (CPers.CompareFileVersionToVersion(2, 0, 40) >= 0)
            {
                if (CPers.GetParamsFromNextLine(sr, out var, out arg, out ind, out subind))
                {
                    if (Int32.TryParse(arg, out tmpInt))
                    {
                        // Goes through the setter, so any value other than -1 below 300000 is
                        // logged and the previous value kept.
                        AvailablePresenceInterval = tmpInt;
                    }
                }
            }
        }
        /// <summary>
        /// SaveState
        /// </summary>
        /// <param name="sw"></param>
        public void SaveState(StreamWriter sw)
        {
            string strLn;

            // Each line holds the PersObj.SyriRenOnline value, the fixed index 1, a field name and
            // the value, separated by colons; for example Enabled true ends in :1:Enabled:True.
            // The order must match RestoreState, which reads by position.
            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "Enabled", m_enabled);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "SiteName",
                                                                                      m_siteName);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "UserName",
                                                                                      m_username);
            sw.WriteLine(strLn);

            // The encrypted form is written, never the plain password.
            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "Password",
                                                                                      m_remoteViewingPasswordEncrypted);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "EnableUPnPNAT",
                                                                                      m_enableUPnPNAT);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "VideoPortAutoStart",
                                                                                      m_remoteViewingVideoPortAutoStart);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "VideoPortAutoEnd",
                                                                                      m_remoteViewingVideoPortAutoEnd);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "VideoPortManual",
                                                                                      m_remoteViewingVideoPortManual);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "PlaybackUseVideoHeader",
                                                                                      UseVideoHeader);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "PlaybackUseVideoFooter",
                                                                                      UseVideoFooter);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "PlaybackLoopAfterLastClip",
                                                                                      LoopAfterLastClip);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "PlaybackUseScriptCommands",
                                                                                     ScriptCommandBitrate);
            sw.WriteLine(strLn);
            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "PlaybackOutputFile", RemoteViewingOutputFile);
            sw.WriteLine(strLn);

            strLn = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersObj.SyriRenOnline, 1, "AvailablePresenceIntervalInMilliseconds", AvailablePresenceInterval);
            sw.WriteLine(strLn);

            // Ends the section with a line holding only a slash.
            sw.WriteLine("/");
        }
        #endregion

        #region Remote Viewing Playback properties...
        public int ScriptCommandBitrate
        {
            get { return _scriptCommandBitrate; }
            // Negative values are ignored and the old bitrate kept; 0 is accepted.
            set { if (value >= 0) { _scriptCommandBitrate = value; } }
        }


        public bool UseVideoHeader
        {
            get { return _useVideoHeader; }
            // Read when a playback request builds its file list; setting it raises no event.
            set { _useVideoHeader = value; }
        }
        public bool UseVideoFooter
        {
            get { return _useVideoFooter; }
            set { _useVideoFooter = value; }
        }
        public bool LoopAfterLastClip
        {
            get { return _loopAfterLastClip; }
            set { _loopAfterLastClip = value; }
        }
        public string RemoteViewingOutputFile
        {
            get { return _remoteViewingOutputFile; }
            set { _remoteViewingOutputFile = value; }
        }

        // measured in milliseconds
        public int AvailablePresenceInterval
        {
            get { return _availablePresenceInterval; }
            set
            {
                // -1 is accepted as it is; any other value must be at least five minutes, 300000
                // ms. Example: 600000 is stored, while 60000 is logged and rejected.
                if (value == -1)
                {
                    _availablePresenceInterval = value;
                }
                else if (value >= 5 * 60 * 1000)
                {
                    _availablePresenceInterval = value;
                }
                else
                {
                    G.EvrotecEventLog.Write(LogLevel.Exception, String.Format(CultureInfo.InvariantCulture, "RV, {0}: invalid value specified: {1}, retaining old value: {2}", MethodBase.GetCurrentMethod().Name, value, _availablePresenceInterval));
                }
            }
        }
        #endregion
    }
}
