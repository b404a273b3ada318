using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Threading;
using SyriRen.Interop;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Utilities;
using System.Drawing;
using System.ComponentModel;
using SyriRen.Evrotec.Properties;

/// <summary>
/// A windows message handler for listening to machine shutdown/logoff events, as well as power settings changes
/// Also used to listen for session related information for locking events
/// </summary>

namespace SyriRen.Evrotec
{
    public class SystemEventMessageWindow : NativeWindow
    {
        protected nint m_hWnd = IntPtr.Zero;

        /// <summary>
        /// The system session connects, or is connected to the console session
        /// </summary>
        public event CSystemEventsHandler.SessionEventHandler SessionConsoleConnect;

        /// <summary>
        /// The system session has been disconnected from the console session
        /// </summary>
        public event CSystemEventsHandler.SessionEventHandler SessionConsoleDisconnect;

        /// <summary>
        /// The system session has been connected to the remote session
        /// </summary>
        public event CSystemEventsHandler.SessionEventHandler SessionRemoteConnect;

        /// <summary>
        /// The system session has been disconnected from the remote session
        /// </summary>
        public event CSystemEventsHandler.SessionEventHandler SessionRemoteDisconnect;

        /// <summary>
        /// A user has logged on to the session
        /// </summary>
        public event CSystemEventsHandler.SessionEventHandler SessionLogon;

        /// <summary>
        /// A user has logged off the session
        /// </summary>
        public event CSystemEventsHandler.SessionEventHandler SessionLogoff;

        /// <summary>
        /// The session has been locked.
        /// </summary>
        public event CSystemEventsHandler.SessionEventHandler SessionLock;

        /// <summary>
        /// The session has been unlocked.
        /// </summary>
        public event CSystemEventsHandler.SessionEventHandler SessionUnlock;

        /// <summary>
        /// A screen saver has started to run
        /// </summary>
        public event CSystemEventsHandler.SessionEventHandler SessionStartScreenSaver;

        /// <summary>
        /// A screen saver has stopped running
        /// </summary>
        public event CSystemEventsHandler.SessionEventHandler SessionStopScreenSaver;

        protected const uint ENDSESSION_LOGOFF = 0x80000000;
        protected const int BROADCAST_QUERY_DENY = 0x424d5144;
        protected const int PBT_APMQUERYSUSPEND = 0x0000;
        protected const int PBT_APMQUERYSTANDBY = 0x0001;
        protected const int PBT_APMQUERYSUSPENDFAILED = 0x0002;
        protected const int PBT_APMQUERYSTANDBYFAILED = 0x0003;
        protected const int PBT_APMSUSPEND = 0x0004;
        protected const int PBT_APMSTANDBY = 0x0005;
        protected const int PBT_APMRESUMECRITICAL = 0x0006;
        protected const int PBT_APMRESUMESUSPEND = 0x0007;
        protected const int PBT_APMRESUMESTANDBY = 0x0008;
        protected const int PBTF_APMRESUMEFROMFAILURE = 0x00000001;
        protected const int PBT_APMBATTERYLOW = 0x0009;
        protected const int PBT_APMPOWERSTATUSCHANGE = 0x000A;
        protected const int PBT_APMOEMEVENT = 0x000B;
        protected const int PBT_APMRESUMEAUTOMATIC = 0x0012;
        protected const int WM_CREATE = 0x0001;
        protected const int WM_DESTROY = 0x0002;
        protected const int WM_NCDESTROY = 0x0082;
        protected const int WM_TIMER = 0x0113;
        protected const int WM_DISPLAYCHANGE = 0x007E;
        protected const int WM_QUERYENDSESSION = 0x0011;
        protected const int WM_ENDSESSION = 0x0016;
        protected const int WM_ACTIVATEAPP = 0x001C;
        protected const int WM_POWERBROADCAST = 0x0218;
        protected const int WM_WTSSESSION_CHANGE = 0x02b1;

        protected int m_eventHoldOffTimerWaitMilliseconds = 750; // time before taking any system change action; we sometimes get lots of messages, mostly display change messages, even though nothing is changing, and this gives us some time to stop reacting to them.

        protected bool m_isXpOrLater = false; // will only be true if we're running on XP, or VSTA, or something newer than that
        protected bool m_isVistaOrLater = false; // same as m_isXpOrLater, but for Vista or something above Vista

        protected bool m_sensUnavailable = false; // an ISENS component was not present
        protected bool m_registeredSessionNotifications = false; // session notifications were registered

        protected bool m_allowEndSession = false; // in response to WM_QUERYENDSESSION, we keep track of whether to allow the session to end or not
        protected bool m_endSessionCalled = false; // has the OS ever sent a WM_ENDSESSION message
        protected bool m_endSessionIsSessionEnding = false; // did the last WM_ENDSESSION message say that the session is ending
        protected bool m_sessionEndShutdownAttempted = false; // we tell Evrotec to begin shutting down when WM_ENDSESSION says the session is ending; don't send it again

        protected bool m_disposed = false;
        protected SensLogon m_sensLogon;
        protected SensLogon2 m_sensLogon2;

        protected bool m_isLocked; // used to figure out the current locking state, and handle events properly
        protected bool m_isScreenSaverRunning; // used to figure out the current screen saver state, and handle events properly

        protected bool m_isSessionConsole; // is this session the console session
        protected bool m_isSessionRemote; // is this session remoted

        protected volatile Timer m_timerHoldOffLogon; // delays the reaction to a user logon event
        protected volatile Timer m_timerHoldOffUnlock; // delays the reaction to a user unlock event
        protected volatile Timer m_timerHoldOffConsoleConnect; // delays the reaction to a console connect event
        protected volatile Timer m_timerHoldOffRemoteConnect; // delays the reaction to a remote connect event
        protected volatile Timer m_timerHoldOffScreenSaverStop; // delays the reaction to a screen saver stop event

        protected uint m_lastEventSessionId; // use this to pass the sessionId from an event happening, to a timer event handler

        private readonly object m_unlockSyncLock = new object(); // guards the unlock hold-off timer and the locked state

        protected bool m_logActiveSessionMessage = true; // set this to true in responding to some changes to get a fresh logging of session changes

        protected DateTime m_lastDisplayResolutionChangeTime = DateTime.MinValue; // date of last display resolution changed event; use this to decide whether to alert a user about resolutions below requirements


        public SystemEventMessageWindow()
        {
            // we will run on one of the 2000/XP/VSTA/Win7 family
            // test our platform
            this.m_isXpOrLater = ((Environment.OSVersion.Platform == PlatformID.Win32NT) && ((Environment.OSVersion.Version.Major > 5) || ((Environment.OSVersion.Version.Major == 5) && (Environment.OSVersion.Version.Minor >= 1))));
            this.m_isVistaOrLater = ((Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version.Major >= 6));

            //
            // use the ISENS interfaces to provide a list of possible system events manageable at the user session level
            // we can get system startup events, logoff events, and - if running in the XP OS or later - session disconnect/reconnect events
            //
            InitializeSensLogon();

            // create a window to receive window messages
            CreateParams cp = new CreateParams();
            cp.Caption = String.Format(CultureInfo.InvariantCulture, "SyriRen System Message Window");
            cp.ClassStyle = 0;
            cp.ClassName = null;
            cp.Parent = IntPtr.Zero;
            cp.Style = unchecked((int)0x80000000); /* WS_POPUP */

            // create the window in windows
            try
            {
                CreateHandle(cp);
                m_hWnd = Handle;
            }
            catch (Win32Exception ex)
            {
                string sTemp = string.Format(CultureInfo.InvariantCulture, "Unable to create system event message window. Code: {0}, Message: {1}", 
                    ex.NativeErrorCode, ex.Message);
                G.MsgToEventLog(sTemp, true);
            }

            // record the current system state
            m_isLocked = CheckOSSessionLockedState(); // find our current screen locking state
            m_isScreenSaverRunning = CheckOSScreenSaverRunning(true); // find our current screen saver running state, and record in Event Viewer logs if we're running
            m_logActiveSessionMessage = true; // whether to log the following messages
            m_isSessionConsole = CheckOSSessionIsConsoleConnectedAndActive(); // true if the OS indicates we're in the console session
            if (m_isSessionConsole == false)
            {
                // we're not the active console session; reset the flag so we can log the next active session message
                m_logActiveSessionMessage = true;
            }
            m_isSessionRemote = CheckOSSessionIsRemoteConnectedAndActive(); // true if the OS indicates we're in a remote session
        }

        public void Dispose()
        {
            if (!m_disposed)
            {
                if (Handle != IntPtr.Zero)
                {
                    // we have to do our cleanup when the handle is being destroyed.
                    try
                    {
                        DestroyHandle();
                    }
                    catch (InvalidCastException)
                    {
                        // Mono's X11 driver destroys only the windows of controls (a cast in its DestroyWindow): there the handle is let go
                        ReleaseHandle();
                    }
                }

                if (m_sensLogon != null)
                {
                    UninitializeSensLogon();
                }
            }

            m_disposed = true;
            GC.SuppressFinalize(this);
        }

        ~SystemEventMessageWindow()
        {
            if (!m_disposed)
            {
                Dispose();
            }
        }

        public void InitializeSensLogon()
        {
            // subscribe to session notifications so we can react to various system events, and do our work
            try
            {
                m_sensLogon = new SensLogon();
                m_sensLogon.SubscribeToEvents();
            }
            catch (System.Exception)
            {
                m_sensLogon = null;
                this.m_sensUnavailable = true;
            }

            if (m_sensLogon != null)
            {
                m_sensLogon.OnStartScreenSaver += new SensLogon.SensLogonEventHandler(SensLogon_OnStartScreenSaver);
                m_sensLogon.OnStopScreenSaver += new SensLogon.SensLogonEventHandler(SensLogon_OnStopScreenSaver);
                m_sensLogon.OnDisplayLock += new SensLogon.SensLogonEventHandler(SensLogon_OnDisplayLock);
                m_sensLogon.OnDisplayUnlock += new SensLogon.SensLogonEventHandler(SensLogon_OnDisplayUnlock);
                m_sensLogon.OnLogon += new SensLogon.SensLogonEventHandler(SensLogon_OnLogon);
                m_sensLogon.OnLogoff += new SensLogon.SensLogonEventHandler(SensLogon_OnLogoff);
                m_sensLogon.OnStartShell += new SensLogon.SensLogonEventHandler(SensLogon_OnStartShell);
            }

            if (m_isXpOrLater && !m_sensUnavailable)
            {
                try
                {
                    this.m_sensLogon2 = new SensLogon2();
                    this.m_sensLogon2.SubscribeToEvents();
                }
                catch (Exception)
                {
                    m_sensLogon2 = null;
                }

                if (m_sensLogon2 != null)
                {
                    m_sensLogon2.OnLogon += new SensLogon2.SensLogon2EventHandler(SensLogon2_OnLogon);
                    m_sensLogon2.OnLogoff += new SensLogon2.SensLogon2EventHandler(SensLogon2_OnLogoff);
                    m_sensLogon2.OnPostShell += new SensLogon2.SensLogon2EventHandler(SensLogon2_OnPostShell);
                    m_sensLogon2.OnSessionDisconnect += new SensLogon2.SensLogon2EventHandler(SensLogon2_OnSessionDisconnect);
                    m_sensLogon2.OnSessionReconnect += new SensLogon2.SensLogon2EventHandler(SensLogon2_OnSessionReconnect);
                }
            }
        }

        protected void UninitializeSensLogon()
        {
            // we have to do our cleanup when the handle is being destroyed.
            if (m_sensLogon != null)
            {
                try
                {
                    m_sensLogon.OnStartScreenSaver -= new SensLogon.SensLogonEventHandler(SensLogon_OnStartScreenSaver);
                    m_sensLogon.OnStopScreenSaver -= new SensLogon.SensLogonEventHandler(SensLogon_OnStopScreenSaver);
                    m_sensLogon.OnDisplayLock -= new SensLogon.SensLogonEventHandler(SensLogon_OnDisplayLock);
                    m_sensLogon.OnDisplayUnlock -= new SensLogon.SensLogonEventHandler(SensLogon_OnDisplayUnlock);
                    m_sensLogon.OnLogon -= new SensLogon.SensLogonEventHandler(SensLogon_OnLogon);
                    m_sensLogon.OnLogoff -= new SensLogon.SensLogonEventHandler(SensLogon_OnLogoff);
                    m_sensLogon.OnStartShell -= new SensLogon.SensLogonEventHandler(SensLogon_OnStartShell);
                    m_sensLogon.UnsubscribeFromEvents();

                    m_sensLogon.Dispose();
                }
                catch (System.Exception)
                {
                    // ignore this
                }

                m_sensLogon = null;
            }

            if (m_sensLogon2 != null)
            {
                try
                {
                    m_sensLogon2.OnLogon -= new SensLogon2.SensLogon2EventHandler(SensLogon2_OnLogon);
                    m_sensLogon2.OnLogoff -= new SensLogon2.SensLogon2EventHandler(SensLogon2_OnLogoff);
                    m_sensLogon2.OnPostShell -= new SensLogon2.SensLogon2EventHandler(SensLogon2_OnPostShell);
                    m_sensLogon2.OnSessionDisconnect -= new SensLogon2.SensLogon2EventHandler(SensLogon2_OnSessionDisconnect);
                    m_sensLogon2.OnSessionReconnect -= new SensLogon2.SensLogon2EventHandler(SensLogon2_OnSessionReconnect);
                    m_sensLogon2.UnsubscribeFromEvents();

                    m_sensLogon2.Dispose();
                }
                catch (System.Exception)
                {
                    // ignore this
                }

                m_sensLogon2 = null;
            }
        }

        public bool IsSessionLocked
        {
            get
            {
                return this.m_isLocked;
            }
        }

        public bool IsScreenSaverRunning
        {
            get
            {
                return this.m_isScreenSaverRunning;
            }
        }

        public bool IsSessionConsole
        {
            get
            {
                return this.m_isSessionConsole;
            }
        }

        public bool IsSessionRemote
        {
            get
            {
                return this.m_isSessionRemote;
            }
        }

        protected bool CheckOSSessionLockedState()
        {
            bool result = false;
            nint hDesktop = SyriRen.Interop.User32.OpenDesktop("default", SyriRen.Interop.User32.DesktopControlFlags.DF_NONE, false, SyriRen.Interop.User32.DesktopAccessFlags.DESKTOP_SWITCHDESKTOP);
            if (hDesktop != IntPtr.Zero)
            {
                bool bSucceeded = SyriRen.Interop.User32.SwitchDesktop(hDesktop);
                
                if (bSucceeded == true)
                {
                    // we are connected to the same desktop, so we are not locked
                    result = false;
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "The desktop is not locked."), false);
                }
                else
                {
                    // we failed to connect to the same desktop, so we are locked
                    result = true;
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "The desktop is locked."), true);
                }

                SyriRen.Interop.User32.CloseDesktop(hDesktop);
                hDesktop = IntPtr.Zero;
            }
            else
            {
                // leave result as before; can't find out about the lock state.
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Unexpected error opening the default desktop."), true);
            }

            return result;
        }

        private bool CheckOSScreenSaverRunning(bool logIfRunning)
        {
            bool result = false;

            uint sysVal = 0;
            if (SyriRen.Interop.User32.SystemParametersInfoUInt(SyriRen.Interop.User32.SystemParametersInfoActions.SPI_GETSCREENSAVERRUNNING, 0, ref sysVal, 0))
            {
                // Determine if a screen saver is currently running
                result = sysVal != 0;

                if (result == true)
                {
                    if (logIfRunning == true)
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "The screen saver is running."), true);
                    }
                }
            }

            return (result);
        }

        protected bool CheckOSSessionIsConsoleConnectedAndActive()
        {
            bool result = true;

            uint ourSessionId = UInt32.MaxValue;

            if (this.m_isXpOrLater)
            {
                // determine the session IDs so we can get our own state
                ourSessionId = SyriRen.Interop.Wtsapi32.GetCurrentSessionId();
                uint consoleSessionId = SyriRen.Interop.Wtsapi32.WTSGetActiveConsoleSessionId();

                // we're not the console session
                if ((consoleSessionId == UInt32.MaxValue) || (ourSessionId != consoleSessionId))
                {
                    if (m_logActiveSessionMessage == true)
                    {
                        string message = String.Format(CultureInfo.InvariantCulture, "Session {0} is not the console session ({1})", ourSessionId, consoleSessionId);
                        G.MsgToEventLog(message, false);

                        // avoid logging this indefinitely
                        m_logActiveSessionMessage = false;
                    }
                    result = false;
                }
                else
                {
                    // yes, we're the console session; what's the session state?
                    SyriRen.Interop.Wtsapi32.WTS_CONNECTSTATE_CLASS connectState = SyriRen.Interop.Wtsapi32.GetSessionState(ourSessionId);

                    if ((connectState != SyriRen.Interop.Wtsapi32.WTS_CONNECTSTATE_CLASS.WTSActive) && (connectState != SyriRen.Interop.Wtsapi32.WTS_CONNECTSTATE_CLASS.WTSConnected))
                    {
                        // log this once
                        if (m_logActiveSessionMessage == true)
                        {
                            string message = String.Format(CultureInfo.InvariantCulture, "Session connection state not active: {0}", connectState);
                            G.MsgToEventLog(message, false);

                            // avoid logging this indefinitely
                            m_logActiveSessionMessage = false;
                        }

                        result = false;
                    }
                }
            }

            // log this once
            if (m_logActiveSessionMessage == true)
            {
                if (result == true)
                {
                    String message = String.Format(CultureInfo.InvariantCulture, "Session {0} is the console session", ourSessionId);
                    G.MsgToEventLog(message, false);

                    // avoid logging this indefinitely
                    m_logActiveSessionMessage = false;
                }
            }

            // return our calculated result
            return result;
        }

        protected bool CheckOSSessionIsRemoteConnectedAndActive()
        {
            bool result = false;

            return result;
        }

        #region shutdown event listener handling

        public bool AllowEndSession
        {
            get
            {
                return this.m_allowEndSession;
            }
        }

        public bool QueryEndSession(IWin32Window dialogParent, SessionEndReasons reason)
        {
            // if we already allowed the session to terminate, just allow this call to terminate the session.
            if (this.m_allowEndSession)
            {
                return true;
            }

            // the app asks if we're shutting down the session
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Request to end session event received."), false);

            // pick a message for the user about the soon-to-be session shutdown
            string message;
            string warning;
            string caption;
            switch (reason)
            {
                case SessionEndReasons.Logoff:
                    {
                        message = "Request to end session via logoff event received.";
                        warning = Resources.SystemEventsHandler_QueryEndSession_LogoffWarning_Message;
                        caption = Resources.SystemEventsHandler_QueryEndSession_LogoffWarning_Title;
                        break;
                    }

                case SessionEndReasons.SystemShutdown:
                default:
                    {
                        message = "Request to end session via system shutdown event received.";
                        warning = Resources.SystemEventsHandler_QueryEndSession_ShutdownWarning_Message;
                        caption = Resources.SystemEventsHandler_QueryEndSession_ShutdownWarning_Title;
                        break;
                    }
            }

            // reset our subscribers' shutdown-handling information
            this.m_endSessionCalled = false;
            this.m_endSessionIsSessionEnding = false;

            // the OS asks if the session can end; we log and/or prompt the user and decide to allow the shutdown or not
            G.MsgToEventLog(message, false);

            if ((G.MainForm != null) && (G.MainForm.bShowSystemShutdownWarning == true))
            {
                bool bRememberDecision = false;
                DialogResult dr = CDoNotShowAgainDialog.CreateAndShowDialog(G.MainForm, SystemIcons.Warning, caption, warning, true, ref bRememberDecision, true, 60, true, true);
                if ((dr == DialogResult.Cancel) && (CDoNotShowAgainDialog.AutoCloseTimeout == false))
                {
                    // there is a user request to not end the session just yet, so cancel it
                    this.m_allowEndSession = false;
                }
                else
                {
                    if (bRememberDecision == true)
                    {
                        G.MainForm.bShowSystemShutdownWarning = false;
                    }
                    if ((m_endSessionCalled == true) && (m_endSessionIsSessionEnding == false))
                    {
                        // the OS has already told us that the session is not ending
                        this.m_allowEndSession = false;
                    }
                    else
                    {
                        // a timeout dialog or the user selected to allow the shutdown
                        this.m_allowEndSession = true;
                    }
                }
            }
            else
            {
                if ((m_endSessionCalled == true) && (m_endSessionIsSessionEnding == false))
                {
                    // the OS has already told us that the session is not ending, so we'll just disallow the shutdown
                    this.m_allowEndSession = false;
                }
                else
                {
                    this.m_allowEndSession = true;
                }
            }

            // return our maybe-updated allow our end session state
            return this.m_allowEndSession;
        }

        public void EndSession(bool sessionEnding, SessionEndReasons reason)
        {
            m_endSessionCalled = true;
            m_endSessionIsSessionEnding = sessionEnding;
            if ((sessionEnding == true) && (m_sessionEndShutdownAttempted == false))
            {
                if (AllowEndSession == true)
                {
                    this.m_sessionEndShutdownAttempted = true;

                    if (G.MainForm != null)
                    {
                        // this should begin the app shutdown process
                        G.MainForm.bRestartRequest = false;
                        G.MainForm.ShutDown(true);
                    }
                    else
                    {
                        // the app didn't even create its main form yet; it has threads waiting for events that we need to signal to terminate the process
                        G.EvrotecTerminatingEvent.Set();
                    }
                }
            }
        }

        protected bool ReceivingLockNotifications
        {
            get
            {
                return this.m_registeredSessionNotifications;
            }
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        protected override void OnHandleChange()
        {
            if (m_registeredSessionNotifications && m_hWnd != IntPtr.Zero)
            {
                SyriRen.Interop.Wtsapi32.WTSUnRegisterSessionNotification(m_hWnd);
                m_registeredSessionNotifications = false;
            }
            m_hWnd = this.Handle;
            if (this.m_isXpOrLater && m_hWnd != IntPtr.Zero)
            {
                m_registeredSessionNotifications = SyriRen.Interop.Wtsapi32.WTSRegisterSessionNotification(m_hWnd, 1);
            }

            base.OnHandleChange();
        }

        protected void OnDestroy()
        {
            if (m_registeredSessionNotifications && m_hWnd != IntPtr.Zero)
            {
                SyriRen.Interop.Wtsapi32.WTSUnRegisterSessionNotification(m_hWnd);
                m_registeredSessionNotifications = false;
            }

            UninitializeSensLogon();
        }

        protected void OnFinalMessage()
        {
            m_hWnd = IntPtr.Zero;
        }

        protected void OnDisplayChange(ref Message message, ref bool handled)
        {
            // decode the display change values
            Size resolution = new Size(new Point((int)message.LParam));
            int bpp = (int)message.WParam;
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_DISPLAYCHANGE received.  New resolution {0}x{1}, {2}bpp", resolution.Width, resolution.Height, bpp), false);

            if ((resolution.Width < 1024) || (resolution.Height < 720))
            {
                // Prevent the app from showing if we're below minimum bounds
                if ((G.MainForm != null) && (G.MainForm.bKeepHidden == false))
                {
                    // update the application state
                    G.MainForm.bKeepHidden = true;

                    // the app may be shown - first check if it's been shown since the last time we got one of these messages (the OS often sends many of these back to back)
                    if (G.MainForm.LastTimeShown > m_lastDisplayResolutionChangeTime)
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Warning user about resolution below minimum requirements."), true);

                        // this is a display mode change possibly caused by the user; prompt about the min mode
                        string warning;
                        warning = String.Format(CultureInfo.CurrentCulture, Resources.SystemEventsHandler_DisplayChange_ResolutionWarning_Message, 1024, 720);
                        MessageBox.Show(null, warning, Resources.SystemEventsHandler_DisplayChange_ResolutionWarning_Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Resolution set below minimum, but app hasn't been shown since it was last hidden, so we won't warn."), true);
                    }
                }
            }
            else
            {
                // a display mode was changed to a supported resolution - this message is often not indicative of a physical change, so watch for a resolution change
                int nPrimaryMinimumResolution;
                string sPrimaryDeviceName;
                int nMinimumResolution = MainStartup.CheckMinimumResolutionForAllScreens(out nPrimaryMinimumResolution, out sPrimaryDeviceName);

                // check the minimum resolution reported for the primary screen against all screens
                if ((nPrimaryMinimumResolution == 1)
                    || (nMinimumResolution < nPrimaryMinimumResolution))
                {
                    // Allow the app to show again
                    if (G.MainForm != null)
                    {
                        G.MainForm.bKeepHidden = false;
                    }
                }
            }

            m_lastDisplayResolutionChangeTime = DateTime.Now;
        }

        protected void OnQueryEndSession(ref Message message, ref bool handled)
        {
            // determine whether this is a logoff or a system shutdown
            bool isLogoff = (((uint)message.LParam & ENDSESSION_LOGOFF) == ENDSESSION_LOGOFF);

            // compose an enumeration indicating the inputs we pass
            SessionEndReasons reason = isLogoff ? SessionEndReasons.Logoff : SessionEndReasons.SystemShutdown;

            // ask the QueryEndSession method to figure out whether we can end the session or not
            bool bAllowEndSession = this.QueryEndSession(G.MainForm, reason);

            // return the appropriate message to the OS
            if (bAllowEndSession)
            {
                message.Result = new System.IntPtr(1);
                handled = true;
                return;
            }

            // cancel the QueryEndSession message
            message.Result = System.IntPtr.Zero;
            handled = true;
        }

        protected void OnEndSession(ref Message message, ref bool handled)
        {
            bool bEndSession = (message.WParam.ToInt32() != 0); // in some cases this is true, some cases false
            bool logoff = (((uint)message.LParam & ENDSESSION_LOGOFF) == ENDSESSION_LOGOFF);
            SessionEndReasons reason = logoff ? SessionEndReasons.Logoff : SessionEndReasons.SystemShutdown;

            // This message is just a notification that the system will be shut down or that someone is logging off; this message does not arrive if a QUERYENDSESSION is cancelled
            EndSession(bEndSession, reason);
        }
        #endregion

        protected void OnPowerBroadcast(ref Message message, ref bool handled)
        {
            // a row for each power broadcast type
            switch ((int)message.WParam)
            {
                case PBT_APMBATTERYLOW:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_POWERBROADCAST: Battery power is low"), false);
                    break;

                case PBT_APMOEMEVENT:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_POWERBROADCAST: OEM-defined event occurred"), false);
                    break;

                case PBT_APMPOWERSTATUSCHANGE:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_POWERBROADCAST: Power status has changed"), false);
                    break;

                case PBT_APMQUERYSUSPEND:
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_POWERBROADCAST: Request for permission to suspend"), false);

                        // show the standby warning if the flag bit is set and the user hasn't turned the warning off
                        if ((((int)message.LParam) & PBTF_APMRESUMEFROMFAILURE) == PBTF_APMRESUMEFROMFAILURE)
                        {
                            if ((G.MainForm != null) && (G.MainForm.bShowStandbyPowerWarning == true))
                            {
                                bool bRememberDecision = false;
                                CDoNotShowAgainDialog.CreateAndShowDialog(G.MainForm, SystemIcons.Information, Resources.CommandCenterCaption, Resources.SystemEventsHandler_StandbyModeWarning_Message, true, ref bRememberDecision, true, 20, true, null);
                                if (bRememberDecision == true)
                                {
                                    G.MainForm.bShowStandbyPowerWarning = false;
                                }
                            }
                        }

                        // deny the suspension
                        message.Result = (IntPtr)BROADCAST_QUERY_DENY;
                        handled = true;
                        break;
                    }

                case PBT_APMQUERYSUSPENDFAILED:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_POWERBROADCAST: Suspension request denied"), false);
                    break;

                case PBT_APMRESUMEAUTOMATIC:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_POWERBROADCAST: Operation resuming automatically after event"), false);
                    break;

                case PBT_APMRESUMECRITICAL:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_POWERBROADCAST: Operation resuming after critical suspension"), false);
                    break;

                case PBT_APMRESUMESUSPEND:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_POWERBROADCAST: Operation resuming after suspension"), false);
                    break;

                case PBT_APMSUSPEND:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_POWERBROADCAST: System is suspending operation"), false);
                    break;

                case PBT_APMQUERYSTANDBY:
                case PBT_APMQUERYSTANDBYFAILED:
                case PBT_APMSTANDBY:
                case PBT_APMRESUMESTANDBY:
                    // standby notifications are ignored
                    break;
            }
        }

        protected void OnWtsSessionChange(ref Message message, ref bool handled)
        {
            // retrieve our session ID
            uint ourSessionId = SyriRen.Interop.Wtsapi32.GetCurrentSessionId();

            // decode the wParam (the kind of change) and lParam (the session ID)
            int wParam = (int)message.WParam;
            uint eventSessionId = (uint)((int)message.LParam);

            // get the current session state
            SyriRen.Interop.Wtsapi32.WTS_CONNECTSTATE_CLASS connectState = SyriRen.Interop.Wtsapi32.GetSessionState(ourSessionId);

            // only process session changes for our session
            if (ourSessionId != eventSessionId)
            {
                // don't process; some versions of the OS send this event for any session
                return;
            }

            // force logging of success messages for the latest boolean results of OS session state checks
            m_logActiveSessionMessage = true;

            switch (wParam)
            {
                case SyriRen.Interop.Wtsapi32.WTS_SESSION_CONSOLE_CONNECT:
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: Session {0} was connected to the console session.", eventSessionId), false);

                        // event handling...
                        HandleSessionConsoleConnect(eventSessionId);
                        break;
                    }

                case SyriRen.Interop.Wtsapi32.WTS_SESSION_CONSOLE_DISCONNECT:
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: Session {0} was disconnected from the console session.", eventSessionId), false);

                        // event handling...
                        HandleSessionConsoleDisconnect(eventSessionId);
                        break;
                    }

                case SyriRen.Interop.Wtsapi32.WTS_SESSION_REMOTE_CONNECT:
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: Session {0} was connected to the remote session.", eventSessionId), false);

                        // event handling...
                        HandleSessionRemoteConnect(eventSessionId);
                        break;
                    }

                case SyriRen.Interop.Wtsapi32.WTS_SESSION_REMOTE_DISCONNECT:
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: Session {0} was disconnected from the remote session.", eventSessionId), false);

                        // event handling...
                        HandleSessionRemoteDisconnect(eventSessionId);
                        break;
                    }

                case SyriRen.Interop.Wtsapi32.WTS_SESSION_LOGON:
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: A user has logged on to session {0}.", eventSessionId), false);

                        // event handling...
                        HandleSessionLogon(eventSessionId);
                        break;
                    }

                case SyriRen.Interop.Wtsapi32.WTS_SESSION_LOGOFF:
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: A user has logged off session {0}.", eventSessionId), false);

                        // event handling...
                        HandleSessionLogoff(eventSessionId);
                        break;
                    }

                case SyriRen.Interop.Wtsapi32.WTS_SESSION_LOCK:
                    {
                        // event handling...  this event can be passed with the wrong state; check for the correct states and drop the event otherwise
                        if ((connectState == SyriRen.Interop.Wtsapi32.WTS_CONNECTSTATE_CLASS.WTSActive) || (connectState == SyriRen.Interop.Wtsapi32.WTS_CONNECTSTATE_CLASS.WTSConnected))
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: Session {0} has been locked.", eventSessionId), false);
                            HandleSessionLock(eventSessionId);
                        }
                        else
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: Session {0} has been locked, but the session state is {1}", eventSessionId, connectState), false);
                        }
                        break;
                    }

                case SyriRen.Interop.Wtsapi32.WTS_SESSION_UNLOCK:
                    {
                        // event handling...  this event can be passed with the wrong state; check for the correct states and drop the event otherwise
                        if ((connectState == SyriRen.Interop.Wtsapi32.WTS_CONNECTSTATE_CLASS.WTSActive) || (connectState == SyriRen.Interop.Wtsapi32.WTS_CONNECTSTATE_CLASS.WTSConnected))
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: Session {0} has been unlocked.", eventSessionId), false);
                            HandleSessionUnlock(eventSessionId);
                        }
                        else
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: Session {0} has been unlocked, but the session state is {1}", eventSessionId, connectState), false);
                        }
                        break;
                    }

                case SyriRen.Interop.Wtsapi32.WTS_SESSION_REMOTE_CONTROL:
                    {
                        // only logged
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "WM_WTSSESSION_CHANGE: Session {0} has changed its remote controlled status.", eventSessionId), false);
                        break;
                    }
            }
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message message)
        {
            bool handled = false;

            switch (message.Msg)
            {
                case WM_DESTROY:
                    this.OnDestroy();
                    break;

                case WM_NCDESTROY:
                    this.OnFinalMessage();
                    break;

                case WM_DISPLAYCHANGE:
                    this.OnDisplayChange(ref message, ref handled);
                    break;

                case WM_QUERYENDSESSION:
                    OnQueryEndSession(ref message, ref handled);
                    break;

                case WM_ENDSESSION:
                    OnEndSession(ref message, ref handled);
                    break;

                case WM_POWERBROADCAST:
                    OnPowerBroadcast(ref message, ref handled);
                    break;

                case WM_WTSSESSION_CHANGE:
                    OnWtsSessionChange(ref message, ref handled);
                    break;
            }

            if (handled == false)
            {
                base.WndProc(ref message);
            }
        }

        #region session change handling

        private void SensLogon_OnStartScreenSaver(Object sender, SensLogon.SensLogonEventArgs e)
        {
            // the screen saver has started
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon_OnStartScreenSaver, {0}", e.UserName), false);
            HandleScreenSaverStart(0); // there is no sessionId here
        }

        private void SensLogon_OnStopScreenSaver(Object sender, SensLogon.SensLogonEventArgs e)
        {
            // the screen saver has stopped
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon_OnStopScreenSaver, {0}", e.UserName), false);
            HandleScreenSaverStop(0); // there is no sessionId here
        }

        private void SensLogon_OnDisplayLock(Object sender, SensLogon.SensLogonEventArgs e)
        {
            // the display was locked; only handled here on systems older than XP, which lack session notifications
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon_OnDisplayLock, {0}", e.UserName), false);
            if (!this.m_isXpOrLater)
            {
                HandleSessionLock(0);
            }
        }

        private void SensLogon_OnDisplayUnlock(Object sender, SensLogon.SensLogonEventArgs e)
        {
            // the display was unlocked; only handled here on systems older than XP
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon_OnDisplayUnlock, {0}", e.UserName), false);
            if (!this.m_isXpOrLater)
            {
                HandleSessionUnlock(0);
            }
        }

        private void SensLogon_OnLogon(Object sender, SensLogon.SensLogonEventArgs e)
        {
            // a user has logged on; only handled here on systems older than XP
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon_OnLogon, {0}", e.UserName), false);
            if (!this.m_isXpOrLater)
            {
                HandleSessionLogon(0);
            }
        }

        private void SensLogon_OnLogoff(Object sender, SensLogon.SensLogonEventArgs e)
        {
            // a user has logged off; only handled here on systems older than XP
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon_OnLogoff, {0}", e.UserName), false);
            if (!this.m_isXpOrLater)
            {
                HandleSessionLogoff(0);
            }
        }

        private void SensLogon_OnStartShell(Object sender, SensLogon.SensLogonEventArgs e)
        {
            // the shell is started for the user
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon_OnStartShell, {0}", e.UserName), false);
        }

        private void SensLogon2_OnLogon(Object sender, SensLogon2.SensLogon2EventArgs e)
        {
            // a user has logged on to a session
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon2_OnLogon, {0}, {1}", e.UserName, e.SessionId), false);
        }

        private void SensLogon2_OnLogoff(Object sender, SensLogon2.SensLogon2EventArgs e)
        {
            // a user has logged off a session
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon2_OnLogoff, {0}, {1}", e.UserName, e.SessionId), false);
        }

        private void SensLogon2_OnPostShell(Object sender, SensLogon2.SensLogon2EventArgs e)
        {
            // the shell is started for the user
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon2_OnPostShell, {0}, {1}", e.UserName, e.SessionId), false);
        }

        private void SensLogon2_OnSessionDisconnect(Object sender, SensLogon2.SensLogon2EventArgs e)
        {
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon2_OnSessionDisconnect, {0}, {1}", e.UserName, e.SessionId), false);
        }

        private void SensLogon2_OnSessionReconnect(Object sender, SensLogon2.SensLogon2EventArgs e)
        {
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SensLogon2_OnSessionReconnect, {0}, {1}", e.UserName, e.SessionId), false);
        }

        private void HandleSessionConsoleConnect(uint sessionId)
        {
            // record the event session ID for use in the timer handler
            m_lastEventSessionId = sessionId;

            // start or refresh the console connect wait timer
            if (m_timerHoldOffConsoleConnect != null)
            {
                // stop and restart the current timer
                m_timerHoldOffConsoleConnect.Stop();
                m_timerHoldOffConsoleConnect.Start();
            }
            else
            {
                // create a new timer
                m_timerHoldOffConsoleConnect = new Timer(m_eventHoldOffTimerWaitMilliseconds);
                m_timerHoldOffConsoleConnect.Elapsed += new ElapsedEventHandler(HandleSessionConsoleConnect_TimerElapsed);
                m_timerHoldOffConsoleConnect.AutoReset = false;
                m_timerHoldOffConsoleConnect.Start();
            }
        }

        private void HandleSessionConsoleConnect_TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // define the local thread's culture info once
            SyriRenCultureManager.SetThreadCulture();

            // process the event carefully
            if (m_timerHoldOffConsoleConnect != null)
            {
                m_timerHoldOffConsoleConnect.Stop();
                m_timerHoldOffConsoleConnect = null;

                // perform OS state refreshes and other related tasks
                m_logActiveSessionMessage = true;
                m_isSessionConsole = CheckOSSessionIsConsoleConnectedAndActive();
                m_logActiveSessionMessage = true;
                m_isSessionRemote = CheckOSSessionIsRemoteConnectedAndActive();

                // invoke event delegates
                EventHelper.FireEventAsync(SessionConsoleConnect, this, new CSystemEventsHandler.SessionEventArgs(m_lastEventSessionId), G.EvrotecEventLog);

                // handle a console re-connect while our lock state shows as locked
                if (m_isLocked == true)
                {
                    // we are still considered as locked, though we did reconnect; force the unlocked state
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "HandleSessionConsoleConnect_TimerElapsed: Session was still considered locked as we connect, so we'll unlock."), false);

                    // event handling...
                    HandleSessionUnlock(m_lastEventSessionId);
                }
            }
        }


        private void HandleSessionConsoleDisconnect(uint sessionId)
        {
            if (m_timerHoldOffConsoleConnect != null)
            {
                m_timerHoldOffConsoleConnect.Stop();
                m_timerHoldOffConsoleConnect = null;
            }

            // perform OS state refreshes and other related tasks
            m_logActiveSessionMessage = true;
            m_isSessionConsole = CheckOSSessionIsConsoleConnectedAndActive();
            m_logActiveSessionMessage = true;
            m_isSessionRemote = CheckOSSessionIsRemoteConnectedAndActive();

            // invoke event delegates
            EventHelper.FireEventAsync(SessionConsoleDisconnect, this, new CSystemEventsHandler.SessionEventArgs(sessionId), G.EvrotecEventLog);
        }

        private void HandleSessionRemoteConnect(uint sessionId)
        {
            // record the event session ID for use in the timer handler
            m_lastEventSessionId = sessionId;

            // start or refresh the remote connect wait timer
            if (m_timerHoldOffRemoteConnect != null)
            {
                // stop and restart the current timer
                m_timerHoldOffRemoteConnect.Stop();
                m_timerHoldOffRemoteConnect.Start();
            }
            else
            {
                // create a new timer
                m_timerHoldOffRemoteConnect = new Timer(m_eventHoldOffTimerWaitMilliseconds);
                m_timerHoldOffRemoteConnect.Elapsed += new ElapsedEventHandler(HandleSessionRemoteConnect_TimerElapsed);
                m_timerHoldOffRemoteConnect.AutoReset = false;
                m_timerHoldOffRemoteConnect.Start();
            }
        }

        private void HandleSessionRemoteConnect_TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // define the local thread's culture info once
            SyriRenCultureManager.SetThreadCulture();

            // process the event carefully
            if (m_timerHoldOffRemoteConnect != null)
            {
                m_timerHoldOffRemoteConnect.Stop();
                m_timerHoldOffRemoteConnect = null;

                // perform OS state refreshes and other related tasks
                m_logActiveSessionMessage = true;
                m_isSessionConsole = CheckOSSessionIsConsoleConnectedAndActive();
                m_logActiveSessionMessage = true;
                m_isSessionRemote = CheckOSSessionIsRemoteConnectedAndActive();

                // invoke event delegates
                EventHelper.FireEventAsync(SessionRemoteConnect, this, new CSystemEventsHandler.SessionEventArgs(m_lastEventSessionId), G.EvrotecEventLog);
            }
        }

        private void HandleSessionRemoteDisconnect(uint sessionId)
        {
            if (m_timerHoldOffRemoteConnect != null)
            {
                m_timerHoldOffRemoteConnect.Stop();
                m_timerHoldOffRemoteConnect = null;
            }

            // perform OS state refreshes and other related tasks
            m_logActiveSessionMessage = true;
            m_isSessionConsole = CheckOSSessionIsConsoleConnectedAndActive();
            m_logActiveSessionMessage = true;
            m_isSessionRemote = CheckOSSessionIsRemoteConnectedAndActive();

            // invoke event delegates
            EventHelper.FireEventAsync(SessionRemoteDisconnect, this, new CSystemEventsHandler.SessionEventArgs(sessionId), G.EvrotecEventLog);
        }


        private void HandleSessionLogon(uint sessionId)
        {
            // record the event session ID for use in the timer handler
            m_lastEventSessionId = sessionId;

            // start or refresh the logon wait timer
            if (m_timerHoldOffLogon != null)
            {
                // stop and restart the current timer
                m_timerHoldOffLogon.Stop();
                m_timerHoldOffLogon.Start();
            }
            else
            {
                // create a new timer
                m_timerHoldOffLogon = new Timer(m_eventHoldOffTimerWaitMilliseconds);
                m_timerHoldOffLogon.Elapsed += new ElapsedEventHandler(HandleSessionLogon_TimerElapsed);
                m_timerHoldOffLogon.AutoReset = false;
                m_timerHoldOffLogon.Start();
            }
        }

        private void HandleSessionLogon_TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // define the local thread's culture info once
            SyriRenCultureManager.SetThreadCulture();

            // process the event carefully
            if (m_timerHoldOffLogon != null)
            {
                m_timerHoldOffLogon.Stop();
                m_timerHoldOffLogon = null;

                // invoke event delegates
                EventHelper.FireEventAsync(SessionLogon, this, new CSystemEventsHandler.SessionEventArgs(m_lastEventSessionId), G.EvrotecEventLog);
            }
        }

        private void HandleSessionLogoff(uint sessionId)
        {
            if (m_timerHoldOffLogon != null)
            {
                m_timerHoldOffLogon.Stop();
                m_timerHoldOffLogon = null;
            }

            // invoke event delegates asynchronously
            EventHelper.FireEventAsync(SessionLogoff, this, new CSystemEventsHandler.SessionEventArgs(sessionId), G.EvrotecEventLog);
        }


        private void HandleSessionLock(uint sessionId)
        {
            lock (m_unlockSyncLock)
            {
                // drop any pending unlock notification
                if (m_timerHoldOffUnlock != null)
                {
                    m_timerHoldOffUnlock.Stop();
                    m_timerHoldOffUnlock = null;
                }

                // change our current locked state
                this.m_isLocked = true;
            }

            // invoke event delegates asynchronously
            EventHelper.FireEventAsync(SessionLock, this, new CSystemEventsHandler.SessionEventArgs(sessionId), G.EvrotecEventLog);
        }

        private void HandleSessionUnlock(uint sessionId)
        {
            // record the event session ID for use in the timer handler
            m_lastEventSessionId = sessionId;

            lock (m_unlockSyncLock)
            {
                // delay notifications after an unlock by the hold-off time
                if (m_timerHoldOffUnlock != null)
                {
                    // stop and restart the current timer
                    m_timerHoldOffUnlock.Stop();
                    m_timerHoldOffUnlock.Start();
                }
                else
                {
                    // create a new timer
                    m_timerHoldOffUnlock = new Timer(m_eventHoldOffTimerWaitMilliseconds);
                    m_timerHoldOffUnlock.Elapsed += new ElapsedEventHandler(HandleSessionUnlock_TimerElapsed);
                    m_timerHoldOffUnlock.AutoReset = false;
                    m_timerHoldOffUnlock.Start();
                }
            }
        }

        private void HandleSessionUnlock_TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // define the local thread's culture info once
            SyriRenCultureManager.SetThreadCulture();

            lock (m_unlockSyncLock)
            {
                // process the event carefully
                if (m_timerHoldOffUnlock != null)
                {
                    m_timerHoldOffUnlock.Stop();
                    m_timerHoldOffUnlock = null;

                    // change our current locked state
                    m_isLocked = false;

                    // invoke event delegates
                    EventHelper.FireEventAsync(SessionUnlock, this, new CSystemEventsHandler.SessionEventArgs(m_lastEventSessionId), G.EvrotecEventLog);
                }
            }
        }

        private void HandleScreenSaverStart(uint sessionId)
        {
            if (m_timerHoldOffScreenSaverStop != null)
            {
                m_timerHoldOffScreenSaverStop.Stop();
                m_timerHoldOffScreenSaverStop = null;
            }

            // set our state
            this.m_isScreenSaverRunning = true;

            // invoke event delegates asynchronously
            EventHelper.FireEventAsync(SessionStartScreenSaver, this, new CSystemEventsHandler.SessionEventArgs(0), G.EvrotecEventLog);
        }

        private void HandleScreenSaverStop(uint sessionId)
        {
            // record the event session ID for use in the timer handler
            m_lastEventSessionId = sessionId;

            if (m_timerHoldOffScreenSaverStop != null)
            {
                // stop and restart the current timer
                m_timerHoldOffScreenSaverStop.Stop();
                m_timerHoldOffScreenSaverStop.Start();
            }
            else
            {
                // create a new timer
                m_timerHoldOffScreenSaverStop = new Timer(m_eventHoldOffTimerWaitMilliseconds);
                m_timerHoldOffScreenSaverStop.Elapsed += new ElapsedEventHandler(HandleScreenSaverStop_TimerElapsed);
                m_timerHoldOffScreenSaverStop.AutoReset = false;
                m_timerHoldOffScreenSaverStop.Start();
            }
        }

        private void HandleScreenSaverStop_TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // define the local thread's culture info once
            SyriRenCultureManager.SetThreadCulture();

            // process the event carefully
            if (m_timerHoldOffScreenSaverStop != null)
            {
                m_timerHoldOffScreenSaverStop.Stop();
                m_timerHoldOffScreenSaverStop = null;

                // change our current screen saver state
                m_isScreenSaverRunning = false;

                // invoke event delegates
                EventHelper.FireEventAsync(SessionStopScreenSaver, this, new CSystemEventsHandler.SessionEventArgs(0), G.EvrotecEventLog);
            }
        }
        #endregion
    }
}
