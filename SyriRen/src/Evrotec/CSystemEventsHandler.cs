/*
 * Gives the rest of the program one object for Windows session, power, clock and display
 * notifications by wrapping a SystemEventMessageWindow and the static SystemEvents class. The
 * constructor creates the message window, sets the thread execution state and the process shutdown
 * order, and subscribes three SystemEvents handlers. ShutDown disposes the window and removes
 * those handlers, and does nothing when called a second time. Session events and session-state
 * queries pass through to the window, and after ShutDown the queries return fixed defaults. The
 * power handler halts the update and watchdog timers on suspend and, on resume, reinitialises the
 * cameras, may show a warning, and restarts the timers.
 */
namespace SyriRen.Evrotec
{
    using Microsoft.Win32;
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using SyriRen.Interop;

    public class CSystemEventsHandler
    {
        public static bool bSystemShuttingdown = false;
        /// <summary>
        /// Created in the constructor and set to null by ShutDown, which is why every state query
        /// below tests it before use.
        /// </summary>
        protected SystemEventMessageWindow m_eventMessageWindow;

        /// <summary>
        /// Each session event is a pass-through: add and remove go straight to the matching event
        /// on the message window, so this class keeps no delegate list of its own.
        /// </summary>
        public event SessionEventHandler SessionConsoleConnect
        {
            add { m_eventMessageWindow.SessionConsoleConnect += value; }
            remove { m_eventMessageWindow.SessionConsoleConnect -= value; }
        }
        public event SessionEventHandler SessionConsoleDisconnect
        {
            add { m_eventMessageWindow.SessionConsoleDisconnect += value; }
            remove { m_eventMessageWindow.SessionConsoleDisconnect -= value; }
        }
        public event SessionEventHandler SessionRemoteConnect
        {
            add { m_eventMessageWindow.SessionRemoteConnect += value; }
            remove { m_eventMessageWindow.SessionRemoteConnect -= value; }
        }
        public event SessionEventHandler SessionRemoteDisconnect
        {
            add { m_eventMessageWindow.SessionRemoteDisconnect += value; }
            remove { m_eventMessageWindow.SessionRemoteDisconnect -= value; }
        }
        public event SessionEventHandler SessionLogon
        {
            add { m_eventMessageWindow.SessionLogon += value; }
            remove { m_eventMessageWindow.SessionLogon -= value; }
        }
        public event SessionEventHandler SessionLogoff
        {
            add { m_eventMessageWindow.SessionLogoff += value; }
            remove { m_eventMessageWindow.SessionLogoff -= value; }
        }
        public event SessionEventHandler SessionLock
        {
            add { m_eventMessageWindow.SessionLock += value; }
            remove { m_eventMessageWindow.SessionLock -= value; }
        }
        public event SessionEventHandler SessionUnlock
        {
            add { m_eventMessageWindow.SessionUnlock += value; }
            remove { m_eventMessageWindow.SessionUnlock -= value; }
        }
        public event SessionEventHandler SessionStartScreenSaver
        {
            add { m_eventMessageWindow.SessionStartScreenSaver += value; }
            remove { m_eventMessageWindow.SessionStartScreenSaver -= value; }
        }
        public event SessionEventHandler SessionStopScreenSaver
        {
            add { m_eventMessageWindow.SessionStopScreenSaver += value; }
            remove { m_eventMessageWindow.SessionStopScreenSaver -= value; }
        }

        public CSystemEventsHandler()
        {
            if (G.bWantSplashScreen)
            {
                G.EvrotecSplashScreen.ChangeProgressText(Evrotec.Properties.Resources.SplashScreenMsg_InitEventHandlers);
                // The shared progress counter is read and then advanced by one, so the next
                // initialiser reports the following step.
                G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
            }
            // The window is built before any other setup, because every forwarding member depends
            // on it.
            m_eventMessageWindow = new SystemEventMessageWindow();
            // ES_SYSTEM_REQUIRED combined with ES_CONTINUOUS is the Win32 request that keeps the
            // system from idling into sleep for as long as the setting stays in force.
            Kernel32.SetThreadExecutionState(Kernel32.ExecutionState.ES_SYSTEM_REQUIRED | Kernel32.ExecutionState.ES_CONTINUOUS);
            // In the Win32 shutdown ordering, 1023 is the top of the application range, so this
            // process is asked to end before processes with lower levels.
            Kernel32.SetProcessShutdownParameters(1023, 0);
            // SystemEvents is static, so these subscriptions keep this instance reachable until
            // ShutDown removes them.
            SystemEvents.TimeChanged += new System.EventHandler(this.SystemEvents_TimeChanged);
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(this.SystemEvents_PowerModeChanged);
            SystemEvents.DisplaySettingsChanged += new System.EventHandler(this.SystemEvents_DisplaySettingsChanged);
        }

        public void ShutDown()
        {
            // Makes ShutDown a no-op after the first call, because the window reference is cleared
            // below.
            if (m_eventMessageWindow == null)
                return;
            m_eventMessageWindow.Dispose();
            m_eventMessageWindow = null;
            // A freshly created delegate removes the earlier one because delegate equality
            // compares the target object and the method.
            SystemEvents.TimeChanged -= new System.EventHandler(this.SystemEvents_TimeChanged);
            SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(this.SystemEvents_PowerModeChanged);
            SystemEvents.DisplaySettingsChanged -= new System.EventHandler(this.SystemEvents_DisplaySettingsChanged);
        }

        public bool IsSessionLocked
        {
            get
            {
                if (m_eventMessageWindow == null)
                    return false;
                return m_eventMessageWindow.IsSessionLocked;
            }
        }
        public bool IsSessionConsole
        {
            get
            {
                if (m_eventMessageWindow == null)
                    return false;
                return m_eventMessageWindow.IsSessionConsole;
            }
        }
        public bool IsSessionRemote
        {
            get
            {
                if (m_eventMessageWindow == null)
                    return false;
                return m_eventMessageWindow.IsSessionRemote;
            }
        }
        public bool IsScreenSaverRunning
        {
            get
            {
                if (m_eventMessageWindow == null)
                    return false;
                return m_eventMessageWindow.IsScreenSaverRunning;
            }
        }
        /// <summary>
        /// Returns true once the window is gone, so a handler that has been shut down never blocks
        /// the session from ending.
        /// </summary>
        public bool AllowEndSession
        {
            get
            {
                if (m_eventMessageWindow == null)
                    return true;
                return m_eventMessageWindow.AllowEndSession;
            }
        }

        /// <summary>
        /// Like AllowEndSession, this answers true without asking the user when the window has
        /// already been disposed.
        /// </summary>
        public bool QueryEndSession(IWin32Window dialogParent, SessionEndReasons reason)
        {
            if (m_eventMessageWindow == null)
                return true;
            return m_eventMessageWindow.QueryEndSession(dialogParent, reason);
        }

        /// <summary>
        /// Silently ignored after ShutDown, since there is no window left to notify.
        /// </summary>
        public void EndSession(bool sessionEnding, SessionEndReasons reason)
        {
            if (m_eventMessageWindow == null)
                return;
            m_eventMessageWindow.EndSession(sessionEnding, reason);
        }

        /// <summary>
        /// Carries only the Windows session id, which is fixed at construction and read-only
        /// afterwards.
        /// </summary>
        public class SessionEventArgs : EventArgs
        {
            protected uint m_sessionId;

            public SessionEventArgs(uint sessionId)
            {
                this.m_sessionId = sessionId;
            }

            public uint SessionId
            {
                get { return this.m_sessionId; }
            }
        }

        public delegate void SessionEventHandler(object sender, SessionEventArgs eventArgs);

        protected void SystemEvents_TimeChanged(object sender, System.EventArgs e)
        {
            // Logged with the invariant culture, so the message text does not depend on the
            // culture that is about to be reset.
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Session time changed event received."), false);
            // Cached culture data is dropped and the thread culture is set again before anything
            // else in this handler works with times.
            SyriRenCultureManager.ClearCachedData();
            SyriRenCultureManager.SetThreadCulture();
            // During start-up or teardown, when there is no main form, only the log entry and the
            // culture reset take place.
            if (G.MainForm != null)
            {
                G.MainForm.UpdateNTPTimeChecker();
                // The time-zone rebuild check runs only after its background test has finished
                // once; until then a clock change does not trigger it.
                if (G.BkgdErrorChecker.Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestCompleted == true)
                {
                    G.BkgdErrorChecker.CheckForTimeZoneChangeRequiringVideoFileRebuild();
                }
            }
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            // Only Resume, StatusChange and Suspend are handled; any other mode falls through the
            // switch unchanged.
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "System Resume event received"), false);
                    // All cameras are released and initialised again before the warning dialog and
                    // the timers, so the timers restart on freshly opened cameras.
                    G.CameraMgr.ReleaseAndInitAllCameras(true, true);
                    if (G.MainForm.bShowStandbyPowerWarning)
                    {
                        bool bDontShowDialogAgain = false;
                        // Major version 6 or above (Vista onwards) selects the Vista wording;
                        // anything lower gets the XP text.
                        if (Environment.OSVersion.Version.Major >= 6)
                        {
#pragma warning disable 0618 // disables 'is obsolete' warning 
                            // bDontShowDialogAgain is passed by reference, so the dialog reports
                            // through it whether the user asked not to see this warning again.
                            CDoNotShowAgainDialog.CreateAndShowDialog(G.MainForm, SystemIcons.Information, Evrotec.Properties.Resources.CommandCenterCaption, Evrotec.Properties.Resources.StandbyModeWarningText_Vista, true, ref bDontShowDialogAgain, true, 20, true, null);
                        }
                        else
                        {
#pragma warning disable 0618 // disables 'is obsolete' warning 
                            CDoNotShowAgainDialog.CreateAndShowDialog(G.MainForm, SystemIcons.Information, Evrotec.Properties.Resources.CommandCenterCaption, Evrotec.Properties.Resources.StandbyModeWarningText_XP, true, ref bDontShowDialogAgain, true, 20, true, null);
                        }

                        // Once the user opts out, later resumes skip the dialog entirely, though
                        // the cameras are still reinitialised.
                        if (bDontShowDialogAgain)
                        {
                            G.MainForm.bShowStandbyPowerWarning = false;
                        }
                    }
                    // Restart runs in the reverse order of suspend, update timer first and
                    // watchdog second, so the watchdog never runs while updates are stopped.
                    G.MainForm.Enable_Timer_Update(true);									//resume timer update
                    G.MainForm.Enable_Timer_Watchdog(true);                             //resume the watchdog timer
                    break;
                case PowerModes.StatusChange:
                    // A status change is only logged; the timers and cameras are left as they are.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "System StatusChange event received, probably a change in AC Power"), false);
                    break;
                case PowerModes.Suspend:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "System Suspend event received"), false);
                    // The watchdog is stopped before the update timer, which keeps it from running
                    // during the moment when updates have already halted.
                    G.MainForm.Enable_Timer_Watchdog(false);                            //stop the watchdog timer
                    G.MainForm.Enable_Timer_Update(false);									//stop the timer update
					break;
            }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, System.EventArgs e)
        {
        }
    }                                                                   //eof class CSystemEventsHandler
}                                                                       //eof namespace SyriRen.Evrotec
