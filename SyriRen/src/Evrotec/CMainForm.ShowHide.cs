/*
 * Handles the main window's final shutdown stage, hiding and showing it with optional password
 * checks, and switching between live view and playback. It also picks a help topic for the form in
 * use, draws the analog clock hands, and swaps the skinned buttons' images as the mouse moves over
 * them. Several paths share the same fields: m_DvssMode drives the clock layout, the mode button
 * and the reload done on show, and m_bKeepHidden is enforced both by its setter and by the
 * visibility handler. AnalogClock_SetupForMode must run before the clock paint handler can draw,
 * and each Button_*_Init must run before that button's mouse handlers have images to show.
 */
namespace SyriRen.Evrotec
{
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Management;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using System.Diagnostics;
    using SyriRen.Controls;
    using SyriRen.Evrotec.Interop;
    using SyriRen.Evrotec.RecordedVideo;
    using SyriRen.Evrotec.RemoteServices.UPnPNATInterface;

    public partial class CMainForm : Form, System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// Last shutdown step, run once the camera manager reports its camera objects cleared. Each
        /// step is wrapped so that a failure is logged and the finally block still releases
        /// logging, starts a new instance if a restart was asked for, and closes the form.
        /// </summary>
        private void ShutdownPart2_OnClearCameraObjectsComplete (object sender, EventArgs e)
        {
            // BeginInvoke queues the same handler on the UI thread and returns at once, so the
            // thread that raised the event is not held up by the teardown.
            if (InvokeRequired)
            {
                EventHandler eh = new EventHandler (ShutdownPart2_OnClearCameraObjectsComplete);
                object [] oParams = { sender, e };
                this.BeginInvoke (eh, oParams);
                return;
            }

            try
            {
                // Unsubscribing first stops a second completion event from running the teardown
                // again.
                G.CameraMgr.OnClearCameraObjectsComplete -= ShutdownPart2_OnClearCameraObjectsComplete;

                // The NAT service is stopped only while it reports running, but it is
                // uninitialised in every case; the UPnP control point is then stopped and
                // uninitialised the same way.
                if (WiUPnPNATInterface.WiUPnPNATIsRunning ())
                {
                    WiUPnPNATInterface.WiUPnPNATStop ();
                }

                WiUPnPNATInterface.WiUPnPNATUnInit ();

                WiUPnPInterface.WiUPnPCPStop ();
                WiUPnPInterface.WiUPnPCPUnInit ();

                CCamMaint.WinSockClose ();
                CCamMaint.CamMaintenanceLocksClear ();

                G.SystemTray.Dispose ();
            }
            catch (System.Exception ex)
            {
                // Builds one report by walking the InnerException chain, adding a message and
                // stack trace for each level, so an exception with one inner exception gives two
                // entries.
                String strError = "Command Center exception while shutting down:\r\n\r\n";
                Exception e2 = ex;
                while (e2 != null)
                {
                    strError += String.Format (CultureInfo.InvariantCulture, "  Error:  {0} \r\n  Stack Trace:  {1}\r\n\r\n", e2.Message, e2.StackTrace);
                    e2 = e2.InnerException;
                }

                // The event log may already be closed this late in shutdown; a failed reopen is
                // ignored, and the report is written only if the log ends up open.
                if (!G.EvrotecEventLog.IsOpen)
                {
                    try
                    {
                        G.EvrotecEventLog.ReOpen ();
                    }
                    catch (Exception)
                    {
                    }
                }

                if (G.EvrotecEventLog.IsOpen)
                {
                    G.EvrotecEventLog.Write (SyriRen.Logging.LogLevel.Error, strError);
                }
            }
            finally
            {
                // Runs after both success and failure, so logging is always released before the
                // process restarts or the form closes.
                G.UninitializeEventLog ();
                G.UninitializeSyriRenLogging ();

                Process pCurrentProcess = Process.GetCurrentProcess ();

                if (m_bRestartRequest)
                {
                    string filePath =
                        Application.ExecutablePath;

                    // The exiting process drops to Idle priority before the new copy of the same
                    // executable is started, so the two overlap with the old one at the lowest
                    // priority.
                    pCurrentProcess.PriorityClass =
                        ProcessPriorityClass.Idle;

                    Process.Start (filePath);
                }

                // Closing raises CMainForm_FormClosing, which calls ShutDown only when
                // G.bAppTerminating is false.
                this.Close ();
            }
        }



        // Public methods

        public void HideAllSetupPanels ()
        {
            // From a worker thread the call is queued to the UI thread without waiting; only
            // panels that are currently visible are hidden.
            if (InvokeRequired)
            {
                this.BeginInvoke (new NullParameterDelegate (HideAllSetupPanels));
                return;
            }

            if (G.SetupControls.Visible)
            {
                G.SetupControls.Hide ();
            }

            if (G.DiskUsageForm.Visible)
            {
                G.DiskUsageForm.Hide ();
            }
        }



        // Public properties

        public bool bRestoreCompleted
        {
            get { return m_bRestoreCompleted; }
        }

        /// <summary>
        /// These warning flags are only stored and returned by their accessors; nothing here reads
        /// them.
        /// </summary>
        public bool bShowSystemShutdownWarning
        {
            get { return m_bShowSystemShutdownWarning; }
            set { m_bShowSystemShutdownWarning = value; }
        }

        public bool bShowUserExitWarning
        {
            get { return m_bShowUserExitWarning; }
            set { m_bShowUserExitWarning = value; }
        }

        public bool bShowStandbyPowerWarning
        {
            get { return m_bShowStandbyPowerWarning; }
            set { m_bShowStandbyPowerWarning = value; }
        }

        public bool bShowDiagnosticsTestWarning
        {
            get { return m_bShowDiagnosticsTestWarning; }
            set { m_bShowDiagnosticsTestWarning = value; }
        }

        /// <summary>
        /// Set by CMainForm_Resize: true while the client area has zero width.
        /// </summary>
        public bool bAppIsMinimized
        {
            get { return m_bAppIsMinimized; }
        }

        /// <summary>
        /// The setter acts only on a real change. Turning it on hides a visible form; turning it
        /// off does not show it again. CMainForm_VisibleChanged also undoes any show while it is
        /// set.
        /// </summary>
        public bool bKeepHidden
        {
            get { return m_bKeepHidden; }
            set
            {
                if (m_bKeepHidden != value)
                {
                    m_bKeepHidden = value;
                    if (m_bKeepHidden && (this.Visible == true))
                    {
                        this.Hide ();
                    }
                }
            }
        }

        /// <summary>
        /// Switching modes runs in a fixed order: optional password check, store the new mode, log,
        /// tell the camera layer, pause the update timer, raise Phase1, rebuild the clock and
        /// controls for the mode, raise Phase2, then resume updates. Assigning the value it already
        /// holds does nothing.
        /// </summary>
        public DvssModes DvssMode
        {
            get { return m_DvssMode; }
            set
            {
                if (m_DvssMode != value)
                {
                    // A password is asked for only when entering playback, and only when playback
                    // is protected and a private password is in use. Any result other than
                    // CorrectPwd returns here, before the field changes.
                    if ((value == DvssModes.Search) &&
                         G.Password.AccessControlObject.ProtectPlayback &&
                         G.Password.bUsingPrivatePassword)
                    {
                        CPassword.PwdAuthenticateResult PwdResult = G.Password.AuthenticatePassword (SyriRen.Evrotec.Properties.Resources.PasswordAuthenticationReason_EnterPlaybackMode, true);

                        if (PwdResult != CPassword.PwdAuthenticateResult.CorrectPwd)
                        {
                            return;
                        }
                    }

                    // The field is stored before anything else runs, so the Phase1/Phase2
                    // handlers, AnalogClock_SetupForMode and Button_LiveSearch_UpdateGui all read
                    // the new mode.
                    m_DvssMode = value;

                    if (m_DvssMode == DvssModes.Search)
                    {
                        G.MsgToEventLog (String.Format (CultureInfo.InvariantCulture, "Switch to Playback mode beginning"), false);
                    }
                    else
                    {
                        G.MsgToEventLog (String.Format (CultureInfo.InvariantCulture, "Switch to LiveView mode beginning"), false);
                    }

                    CDxCam.SetDvssMode (m_DvssMode);
                    // The update timer stays off for the whole switch and is turned back on only
                    // if startup has finished; the watchdog is enabled for the switch.
                    Enable_Timer_Update (false);
                    Enable_Timer_Watchdog (true);
                    // Phase1 subscribers run before any controls change, and Phase2 subscribers
                    // run after the controls for the new mode are in place.
                    if (OnDvssModeChanged_Phase1 != null)
                    {
                        OnDvssModeChanged_Phase1 (m_DvssMode);
                    }

                    // Setup analog clock for current mode
                    AnalogClock_SetupForMode ();

                    // Playback layout: pan/tilt/zoom hidden, jog controls shown with the wheel at
                    // zero, and the month calendar brought to the front with its bold dates
                    // refreshed.
                    if (m_DvssMode == DvssModes.Search)
                    {
                        PanTiltZoomControls.Visible = false;
                        ShowJogControls (true);
                        SetJogWheel (0);

                        m_MonthCalendar.Show ();
                        m_MonthCalendar.BringToFront ();
                        // DateTime.MinValue cannot equal any real month, so the month is not
                        // treated as matching whatever was stored before.
                        m_dtMonthYearForBoldedDates = DateTime.MinValue;
                        MonthCalendar_SetBoldDates ();
                        TextToInfoPanel (String.Empty, true, 1);
                    }
                    else if (m_DvssMode == DvssModes.LiveView)
                    {
                        // Live layout: playback objects are released and reinitialised, and the
                        // date-time panel gets back its tall digital clock image and its
                        // current-time tooltip. A mode that is neither Search nor LiveView skips
                        // both layout branches.
                        CDxCam.ReleaseAndInitAll_PB ();

                        m_Panel_DateTime.BackgroundImage = MyBitmaps.Panel_DigitalClock_Tall;
                        m_ToolTip.SetToolTip (m_Panel_DateTime, SyriRen.Evrotec.Properties.Resources.MainForm_DateTimePanelTooltip_CurrentTime);
                        ShowJogControls (false);
                        m_MonthCalendar.Visible = false;
                        PanTiltZoomControls.Visible = true;
                    }

                    Button_LiveSearch_UpdateGui ();

                    if (OnDvssModeChanged_Phase2 != null)
                    {
                        OnDvssModeChanged_Phase2 (m_DvssMode);
                    }

                    // The jog wheel is reset again after the Phase2 handlers have run.
                    SetJogWheel (0);

                    G.MsgToEventLog (String.Format (CultureInfo.InvariantCulture, "Mode Switch Complete"), false);

                    if (m_bInitComplete)
                    {
                        Enable_Timer_Update (true);
                    }
                }

                return;
            }
        }








        /// <summary>
        /// Takes one snapshot of the current process. Memory is the working set divided by 1024
        /// with integer division, e.g. 10,485,760 bytes gives 10240 KB. Both out values are
        /// assigned on every path, and StatsText is null unless bWantText is true.
        /// </summary>
        public void GetProcessStats (out ProcessStats Stats, bool bWantText, out String StatsText)
        {
            Process processCurrent = Process.GetCurrentProcess ();

            Stats.s32Threads = processCurrent.Threads.Count;
            Stats.s32Handles = processCurrent.HandleCount;
            Stats.s64Memory_KB = processCurrent.WorkingSet64 / 1024;
            Stats.strPriority = processCurrent.PriorityClass.ToString ();
            // The Process object is disposed once its values have been copied into Stats; the text
            // below uses only Stats.
            processCurrent.Dispose ();

            if (bWantText)
            {
                // Tab-separated label/value pairs, formatted with the invariant culture so numbers
                // look the same on every locale.
                StatsText = String.Format (CultureInfo.InvariantCulture, "\tThreads\t{0}\tHandles\t{1}\tMemory\t{2}\tPriority\t{3}", Stats.s32Threads, Stats.s32Handles, Stats.s64Memory_KB, Stats.strPriority);
            }
            else
            {
                StatsText = null;
            }
        }

        /// <summary>
        /// Invoke is synchronous here, so a worker thread waits until the show attempt, including
        /// any password prompt, has finished.
        /// </summary>
        public void UserRequestedShow ()
        {
            if (this.InvokeRequired)
            {
                this.Invoke (new MethodInvoker (UserRequestedShow));
                return;
            }

            // bAttemptingUserRequestedShow is a reentrancy guard: while a password prompt or
            // dialog from an earlier call is still open, nested calls do nothing. It is cleared on
            // every exit path, including a failed password.
            if (!bAttemptingUserRequestedShow)
            {
                bAttemptingUserRequestedShow = true;
                // A form that is already visible is only restored from minimized or maximized and
                // brought forward; no password is asked.
                if (this.Visible)
                {
                    if (WindowState != FormWindowState.Normal)
                    {
                        WindowState = FormWindowState.Normal;
                    }

                    this.BringToFront ();
                    this.Activate ();
                }
                else if (bKeepHidden)
                {
                    bool bDontShowAgain = false;
                    CDoNotShowAgainDialog.CreateAndShowDialog (
                        this,
                        SystemIcons.Information,
                        SyriRen.Evrotec.Properties.Resources.SyriRenCommandCenter,
                        SyriRen.Evrotec.Properties.Resources.MainForm_SyriRenCommandCenterCanNotBeShownAgainUntilYourResolutionIsIncreased, 
                        false, 
                        ref bDontShowAgain,
                        true,
                        20,
                        true,
                        null);
                }
                else
                {
                    // The show-command-center password is checked only when that protection is on
                    // and a private password is in use.
                    if (G.Password.AccessControlObject.ProtectShowCommandCenter &&
                        G.Password.bUsingPrivatePassword)
                    {
                        CPassword.PwdAuthenticateResult PwdResult = G.Password.AuthenticatePassword (SyriRen.Evrotec.Properties.Resources.PasswordAuthenticationReason_ShowCommandCenter, true);
                        if (PwdResult != CPassword.PwdAuthenticateResult.CorrectPwd)
                        {
                            bAttemptingUserRequestedShow = false;
                            return;
                        }
                    }

                    // Show raises CMainForm_VisibleChanged, which applies the keep-hidden rule and
                    // reloads the camera views for the current mode.
                    Show ();
                }
                bAttemptingUserRequestedShow = false;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first blocker, because each later block runs only
        /// while exitable is still true. The explanation starts with a "try again after" prefix and
        /// gets one reason appended. When the result is true the prefix is left unused in the out
        /// value.
        /// </summary>
        public bool AllowExitOrHide (out string explanation)
        {
            bool exitable = true;
            explanation = SyriRen.Evrotec.Properties.Resources.PleaseTryAgainAfter;

            if (exitable == true)
            {
                // check video file operations
                if (VideoFileOperationDialog.OperationInProgress)
                {
                    exitable = false;
                    explanation = explanation + SyriRen.Evrotec.Properties.Resources.VideoFileOperationsCompleted;
                }
            }

            if (exitable == true)
            {
                // check disk move operation
                if (CDiskUsageForm.MoveInProgress == true)
                {
                    exitable = false;
                    explanation = explanation + SyriRen.Evrotec.Properties.Resources.VideoFileOperationsCompleted;
                }
            }

            if (exitable == true)
            {
                // check Firmware Update Process
                FormCollection forms = Application.OpenForms;

                // A firmware update blocks only when a visible FirmwareUpdateForm_All exists and
                // the update-in-progress flag is set; a hidden firmware form is ignored.
                foreach (Form currentForm in forms)
                {
                    if ((currentForm.Visible == true) && (currentForm.GetType () == typeof (FirmwareUpdateForm_All)))
                    {
                        if (CFirmwareUpdateCheck.bUpdateInProgress == true)
                        {
                            exitable = false;
                            explanation = explanation + SyriRen.Evrotec.Properties.Resources.FirmwareUpdateIsCompleted;
                        }
                    }
                }
            }

            return exitable;
        }

        /// <summary>
        /// Hide request from the user. It is refused with a message box while AllowExitOrHide
        /// reports blocking work; otherwise an optional notice is shown, and the window is then
        /// minimized and hidden.
        /// </summary>
        public void UserRequestedHide ()
        {
            if (InvokeRequired)
            {
                BeginInvoke (new MethodInvoker (UserRequestedHide));
                return;
            }

            string strMessage;

            bool bExitable = AllowExitOrHide (out strMessage);

            if (!bExitable)
            {
                MessageBox.Show (this, strMessage, SyriRen.Evrotec.Properties.Resources.CannotHideCommandCenter, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return;
            }

            if (m_bShowCloseWarning)
            {
                bool bDontShowAgain = false;
                DialogResult result = CDoNotShowAgainDialog.CreateAndShowDialog (
                    this, 
                    SystemIcons.Information, 
                    SyriRen.Evrotec.Properties.Resources.SyriRenCommandCenter, 
                    SyriRen.Evrotec.Properties.Resources.CommandCenterWillContinueInBackground, 
                    true, 
                    ref
                    bDontShowAgain,
                    true,
                    20,
                    true,
                    true);
                // Cancel stops the hide only when the user chose it; a dialog closed by its
                // auto-close timeout counts as agreeing.
                if ((result == DialogResult.Cancel) && !CDoNotShowAgainDialog.AutoCloseTimeout)
                {
                    return;
                }
                if (bDontShowAgain)
                {
                    // Ticking "do not show again" clears m_bShowCloseWarning, so later hides in
                    // this session skip the notice.
                    m_bShowCloseWarning = false;
                }

                HideEvrotec ();
            }
            else
            {
                HideEvrotec ();
            }
        }

        /// <summary>
        /// Sets the main form as the help target, so CMainForm_HelpRequested uses the live or
        /// playback topic. CMainForm_VisibleChanged also calls it directly.
        /// </summary>
        private void CMainForm_Activated (object sender, EventArgs e)
        {
            FormForHelp = this;  // set default form for help in case we get an alert before the user moves the mouse over the CC.
        }

        /// <summary>
        /// Minimizing before hiding lets CMainForm_Resize see a zero-width client area, hide the
        /// setup and disk usage forms and record the minimized state. Hiding then raises
        /// CMainForm_VisibleChanged; the tray object is hidden as well.
        /// </summary>
        public void HideEvrotec ()
        {
            if (WindowState != FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Minimized;
            }

            this.Hide ();
            G.SystemTray.Hide ();
        }

        /// <summary>
        /// Runs on every visibility change. Setting Visible to false inside the shown branch raises
        /// this handler again and runs the hidden branch.
        /// </summary>
        private void CMainForm_VisibleChanged (object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // Keep-hidden wins over any show, whatever path caused it.
                if (m_bKeepHidden)
                {
                    this.Visible = false;
                    return;
                }

                // The password is checked only after startup has completed, so the first show
                // during startup is never blocked. A failed check hides the form again.
                if (G.Password.bUsingPrivatePassword && G.Password.AccessControlObject.ProtectShowCommandCenter && m_bInitComplete)
                {
                    CPassword.PwdAuthenticateResult PwdResult = G.Password.AuthenticatePassword (SyriRen.Evrotec.Properties.Resources.PasswordAuthenticationReason_ShowCommandCenter, true);
                    if (PwdResult != CPassword.PwdAuthenticateResult.CorrectPwd)
                    {
                        this.Visible = false;
                        return;
                    }
                }

                G.MsgToEventLog (String.Format (CultureInfo.InvariantCulture, "MainForm changed to Visible state"), false);

                // Records when the form was last shown.
                m_lastTimeShown = System.DateTime.Now;

                WindowState = FormWindowState.Normal;
                this.BringToFront ();
                Activate ();
                G.SystemTray.Hide ();
                // Mono gives the keyboard focus to a form at the end of showing it, also to the tray form hidden once
                // shown, and without a window manager Activate neither moves it nor raises Activated: once that is
                // done the window takes the focus and does what its Activated handler does
                BeginInvoke (new MethodInvoker (delegate { Focus (); CMainForm_Activated (this, EventArgs.Empty); }));
                if (G.SetupControls.Visible)
                {
                    G.SetupControls.BringToFront ();
                }
                // Live view restarts every camera's live graph. Playback reads the current
                // playback time first, stops and rebuilds the playback objects, then seeks back to
                // that time, so playback resumes where it was.
                if (DvssMode == DvssModes.LiveView)
                {
                    G.CameraMgr.Live_RestartAllCameraLiveGraphs (false);
                }
                else
                {
                    long nTimeStamp = CDxCam.GetCurrentPbTime ();

                    G.CameraMgr.Playback_StopAllCameras ();

                    CDxCam.ReleaseAndInitAll_PB ();

                    G.CameraMgr.Playback_SetToTime (nTimeStamp);
                }
            }
            else
            {
                // While hidden, the secondary forms are closed, overload events are cleared and
                // the auto-authenticate timer is stopped.
                G.SetupControls.Hide ();
                G.DiskUsageForm.Hide ();
                G.CameraMgr.ClearOverloadEvents ();
                G.Password.AccessControlObject.AutoAuthenticateTimer_Stop ();
            }
        }

        private void CMainForm_Resize (object sender, System.EventArgs e)
        {
            // A zero client width is treated as minimized; it gets the same cleanup as the hidden
            // branch of CMainForm_VisibleChanged, apart from stopping the auto-authenticate timer.
            if (ClientSize.Width == 0)
            {
                G.SetupControls.Hide ();
                G.DiskUsageForm.Hide ();
                G.CameraMgr.ClearOverloadEvents ();
                m_bAppIsMinimized = true;
            }
            else
            {
                m_bAppIsMinimized = false;
            }
        }

        /// <summary>
        /// A close that arrives while G.bAppTerminating is false is logged and handed to ShutDown;
        /// closes made during termination pass through without action. The close is never cancelled
        /// here.
        /// </summary>
        private void CMainForm_FormClosing (object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (G.bAppTerminating == false)
            {
                G.MsgToEventLog (String.Format (CultureInfo.InvariantCulture, "Direct close message received by main form.  Shutting down Evrotec."), true);
                ShutDown (true);
            }
        }

        /// <summary>
        /// True only when none of the six blocking conditions holds; the first one that applies
        /// returns false.
        /// </summary>
        public bool bIsOkToShowSpecialDialog
        {
            get
            {
                // Don't overlay forms if a firstrun test is in progress
                if (G.BkgdErrorChecker.bOneTimeTestsComplete == false)
                {
                    return false;
                }

                // Don't overlay forms if firstrun wizard has not been dismissed
                if (this.bFirstRunWizardActive == true)
                {
                    return false;
                }

                // Don't overlay forms if firmware upload wizard active
                if (CFirmwareUpdateCheck.bUpdateFormActive == true)
                {
                    return false;
                }

                // Don't overlay forms if TipOfTheDay is visible
                if (bTipOfTheDayFormVisible == true)
                {
                    return false;
                }

                // Don't overlay forms if app is closing down
                if (G.bAppTerminating == true)
                {
                    return false;
                }

                // Don't overlay forms if disk usage form is visible
                if (G.DiskUsageForm.Visible == true)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Handler for a single firewall test: it unsubscribes itself first. If either DHCP port 67
        /// or port 68 is reported blocked, it shows a modal notice; otherwise nothing is shown.
        /// </summary>
        public void PostFirmwareUpdate_OnNonWindowsFirewallTestEvent (object sender, CFirewallTest.NonWindowsFirewallTestEventArgs e)
        {
            // The cast throws if sender is another type; a null sender passes the cast and is
            // skipped by the null check.
            CFirewallTest firewallTest = (CFirewallTest) sender;

            if (firewallTest != null)
            {
                firewallTest.OnNonWindowsFirewallTestEvent -= PostFirmwareUpdate_OnNonWindowsFirewallTestEvent;

                if (firewallTest.FwTestResults.m_bFirewallBlockingDhcpPort67 || firewallTest.FwTestResults.m_bFirewallBlockingDhcpPort68)
                {
                    // Firewall is blocking some of the needed DHCP ports  - show the user some info
                    String strMessage = SyriRen.Evrotec.Properties.Resources.MainForm_DHCPWarningAfterFirmwareUpdateMessage;
                    ShowModalMessageBox (
                        strMessage,
                        SyriRen.Evrotec.Properties.Resources.SyriRenFirewallWarning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Write-only; CMainForm_HelpRequested reads the field to choose a topic.
        /// </summary>
        public System.Windows.Forms.Form FormForHelp
        {
            set { m_FormForHelp = value; }
        }

        /// <summary>
        /// Picks a help topic from the Name of the form last registered as the help target, or from
        /// the active tab or current mode. A name with no match keeps HID_Undefined, which
        /// ShowHelp_TopicId opens as main help. The field must have been set before help is
        /// requested; Activated sets it for the main form.
        /// </summary>
        private void CMainForm_HelpRequested (object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            HelpIds HelpTopicId = HelpIds.HID_Undefined;

            if (m_FormForHelp.Name == "CDiskUsageForm")
            {
                HelpTopicId = HelpIds.HID_DiskUsage;
            }
            else if (m_FormForHelp.Name == "CCameraNetworkInfoForm")
            {
                HelpTopicId = HelpIds.HID_PowerlineNetworkInfo;
            }
            else if (m_FormForHelp.Name == "CCameraStatisticsForm")
            {
                HelpTopicId = HelpIds.HID_CameraInfo;
            }
            else if (m_FormForHelp.Name == "CSetupWizardForm")
            {
                HelpTopicId = HelpIds.HID_FindNewCameras;
            }
            else if (m_FormForHelp.Name == "CPasswordEntryForm")
            {
                HelpTopicId = HelpIds.HID_PasswordChange;
            }
            else if (m_FormForHelp.Name == "CUpdateCameraFirmwareForm")
            {
                HelpTopicId = HelpIds.HID_UpdateFirmware;
            }
            else if (m_FormForHelp.Name == "PlatinumNoticeForm")
            {
                HelpTopicId = HelpIds.HID_PlatinumFeaturesEnableDisable;
            }
            else if (m_FormForHelp.Name == "EmailConfigurationForm")
            {
                HelpTopicId = HelpIds.HID_EmailSetup;
            }
            else if (m_FormForHelp.Name == "ManualAlertPropertiesForm")
            {
                HelpTopicId = HelpIds.HID_ManualAlertProperties;
            }
            else if (m_FormForHelp.Name == "CScheduler")
            {
                HelpTopicId = HelpIds.HID_ScheduledAlerts;
            }
            else if (m_FormForHelp.Name == "CScheduleEventPropertiesForm")
            {
                HelpTopicId = HelpIds.HID_ScheduleEventProperties;
            }
            else if (m_FormForHelp.Name == "EventArmEarlyProperties")
            {
                HelpTopicId = HelpIds.HID_ArmEventEarlyProperties;
            }
            else if (m_FormForHelp.Name == "CameraAlertProperties")
            {
                HelpTopicId = HelpIds.HID_CameraAlertOptions;
            }
            else if (m_FormForHelp.Name == "CPasswordEntryForm")
            {
                HelpTopicId = HelpIds.HID_PasswordLockWiCC;
            }
            else if (m_FormForHelp.Name == "CSetupControls")
            {
                // The setup form's topic comes from its active tab; an index that is not one of
                // the five listed keeps HID_Undefined.
                switch (G.SetupControls.GetActiveTabPageIndex ())
                {
                   case CSetupControls.TabPageIndex.Camera:
                      HelpTopicId = HelpIds.HID_TabPage_Camera;
                      break;
                   case CSetupControls.TabPageIndex.Recording:
                      HelpTopicId = HelpIds.HID_TabPage_Recording;
                      break;
                   case CSetupControls.TabPageIndex.Alerts:
                      HelpTopicId = HelpIds.HID_TabPage_Alerts;
                      break;

                   case CSetupControls.TabPageIndex.Online:
                      HelpTopicId = HelpIds.HID_TabPage_Online;
                      break;

                   case CSetupControls.TabPageIndex.Advanced:
                      HelpTopicId = HelpIds.HID_TabPage_Advanced;
                      break;
                }
            }
            else if (m_FormForHelp.Name == "CSendVideoToRecipientForm")
            {
                HelpTopicId = HelpIds.HID_SendEmailDialog;
            }
            else if (this == m_FormForHelp)
            {
                if (m_DvssMode == DvssModes.LiveView)
                {
                    HelpTopicId = HelpIds.HID_LiveMode;
                }
                else
                {
                    HelpTopicId = HelpIds.HID_SearchMode;
                }
            }

            ShowHelp_TopicId (HelpTopicId);
        }

        /// <summary>
        /// Does nothing when there is no help provider or namespace. Main help and undefined ids
        /// open the help file as it is; any other id first brings this form to the front.
        /// </summary>
        public void ShowHelp_TopicId (HelpIds HelpId)
        {
            if (m_helpProvider != null && m_helpProvider.HelpNamespace != null)
            {
                if (HelpId == HelpIds.HID_MainHelp || HelpId == HelpIds.HID_Undefined)
                {
                    Help.ShowHelp (this, m_helpProvider.HelpNamespace);
                }
                else if (HelpId != HelpIds.HID_Undefined)
                {
                    // Bring the help form to the front for better feedback
                    this.BringToFront ();

                    // the help file has one page and no topic ids (and Mono's ShowHelp with a navigator does
                    // nothing): it opens at that page
                    Help.ShowHelp (this, m_helpProvider.HelpNamespace);
                }
            }
        }



        /// <summary>
        /// Rebuilds the clock's geometry and pen for the current mode, disposing the old pen so
        /// each call leaves only one. Live view centres the clock in the analog panel with a tick
        /// radius of 68% of half its width, e.g. width 100 gives radius 34 and centre (50, h/2).
        /// Playback draws at the left of the date-time panel with 75% of half its height, e.g.
        /// height 60 gives 22.5, truncated to 22, and centre (31, 30).
        /// </summary>
        public void AnalogClock_SetupForMode ()
        {
            if (m_PenForHands != null)
            {
                m_PenForHands.Dispose ();
            }
            if (DvssMode == DvssModes.LiveView)
            {
                m_u16Radius_Ticks = (UInt16) (((m_Panel_AnalogClock.Width / 2) - 0) * 0.68);
                m_ptCenter = new Point (m_Panel_AnalogClock.Width / 2, m_Panel_AnalogClock.Height / 2);

                m_PenForHands = new Pen (Color.Silver, 1.0f);
            }
            else
            {
                m_u16Radius_Ticks = (UInt16) (((m_Panel_DateTime.Height / 2) - 0) * 0.75);
                m_ptCenter = new Point (m_u16Radius_Ticks + 9, m_Panel_DateTime.Height / 2);

                m_PenForHands = new Pen (Color.Silver, 1.0f);

                m_DayOrNight_Old = DayOrNight.Undefined;
            }
            // The float centre and hand lengths are derived last so they follow the chosen layout:
            // the minute hand is 0.8 of the radius and the hour hand 0.5, e.g. radius 34 gives
            // 27.2 and 17.
            m_ptfCenter = new PointF ((float) m_ptCenter.X, (float) m_ptCenter.Y);

            m_fRadius_MinuteHand = m_u16Radius_Ticks * 0.8f;
            m_fRadius_HourHand = m_u16Radius_Ticks * 0.5f;
        }

        /// <summary>
        /// Draws the minute and hour hands from the current time; nothing is drawn until
        /// AnalogClock_SetupForMode has created the pen. Seconds are ignored, so the minute hand
        /// moves in whole-minute steps.
        /// </summary>
        private void m_Panel_AnalogClock_Live_Paint (object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (m_PenForHands == null)
            {
                return;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;

            DateTime now = DateTime.Now;
            float fMinutes = (float) now.Minute;
            float fHours = (float) now.Hour;

            // Convert to 12-hour time.
            if (fHours > 12.0f)
            {
                fHours -= 12.0f;
            }

            // Calculate line end point for minutes
            {
                // Clock angles run clockwise from 12 o'clock, while cos/sin measure
                // counter-clockwise from 3 o'clock, hence 90 minus 6° per minute. For 15 minutes
                // the angle is 0, so the hand points right. Y is subtracted because screen Y grows
                // downward.
                float fAngleInRadians = (90.0f - (fMinutes * 6.0f)) * m_fPiOver180;
                float deltaX = m_fRadius_MinuteHand * (float) Math.Cos (fAngleInRadians); // sin() and cos() specify angles in radians.
                float deltaY = m_fRadius_MinuteHand * (float) Math.Sin (fAngleInRadians); // sin() and cos() specify angles in radians.

                float endX = m_ptfCenter.X + deltaX;
                float endY = m_ptfCenter.Y - deltaY;
                PointF ptf2 = new PointF ((float) endX, (float) endY);

                g.DrawLine (m_PenForHands, m_ptfCenter, ptf2);
            }

            // Calculate line end point for hours
            //  Advance hours by fraction of a minute that has elapsed.
            fHours += fMinutes / 60f;
            {
                // The hour hand moves 30° per hour, including the fraction added above. For 14:30,
                // fHours is 2 + 0.5 = 2.5, giving 90 − 75 = 15°, just above 3 o'clock.
                float fAngleInRadians = (90.0f - (fHours * 30.0f)) * m_fPiOver180;
                float deltaX = m_fRadius_HourHand * (float) Math.Cos (fAngleInRadians); // sin() and cos() specify angles in radians.
                float deltaY = m_fRadius_HourHand * (float) Math.Sin (fAngleInRadians); // sin() and cos() specify angles in radians.

                float endX = m_ptfCenter.X + deltaX;
                float endY = m_ptfCenter.Y - deltaY;
                PointF ptf2 = new PointF ((float) endX, (float) endY);

                g.DrawLine (m_PenForHands, m_ptfCenter, ptf2);
            }
        }

        /// <summary>
        /// Shapes the mode button's region from the active bitmap and stores its three state
        /// images. The label names the mode the button switches to, not the current one.
        /// </summary>
        private void Button_LiveSearch_Init ()
        {
            CBitmapRegion.CreateControlRegion (m_Button_LiveSearch, SyriRen.Evrotec.Properties.Resources.Blank_Middle_Active, m_Panel_MainSkin);
            m_Bitmap_LiveSearch_On = SyriRen.Evrotec.Properties.Resources.Blank_Middle_Active;
            m_Bitmap_LiveSearch_MouseOver = SyriRen.Evrotec.Properties.Resources.Blank_Middle_MouseOver;
            m_Bitmap_LiveSearch_MouseDown = SyriRen.Evrotec.Properties.Resources.Blank_Middle_MouseDown;

            if (DvssMode == DvssModes.LiveView)
            {
                m_Button_LiveSearch.Text = SyriRen.Evrotec.Properties.Resources.GoToPlayback;
            }
            else
            {
                m_Button_LiveSearch.Text = SyriRen.Evrotec.Properties.Resources.GoToLiveView;
            }
        }

        /// <summary>
        /// Tooltip and label both name the target mode, so they must be refreshed after each
        /// switch; the DvssMode setter does this.
        /// </summary>
        public void Button_LiveSearch_UpdateGui ()
        {
            if (m_DvssMode == DvssModes.LiveView)
            {
                m_ToolTip.SetToolTip (m_Button_LiveSearch, SyriRen.Evrotec.Properties.Resources.MainForm_LiveSearchButtonTooltip_EnterPlaybackMode);
            }
            else
            {
                m_ToolTip.SetToolTip (m_Button_LiveSearch, SyriRen.Evrotec.Properties.Resources.MainForm_LiveSearchButtonTooltip_EnterLiveViewMode);
            }

            if (m_DvssMode == DvssModes.LiveView)
            {
                m_Button_LiveSearch.Text = SyriRen.Evrotec.Properties.Resources.GoToPlayback;
            }
            else
            {
                m_Button_LiveSearch.Text = SyriRen.Evrotec.Properties.Resources.GoToLiveView;
            }
        }

        /// <summary>
        /// Ignored until startup has completed. Going to playback goes through the DvssMode
        /// property, not the field, so the password check and the full switch run.
        /// </summary>
        private void m_Button_LiveSearch_Click (object sender, System.EventArgs e)
        {
            if (!m_bInitComplete)
            {
                return;
            }

            using (new WaitCursor ())
            {
				if (m_DvssMode == DvssModes.LiveView)
				{
					// While active cameras are being converted, the progress dialog is shown
					// modally first. Afterwards, under the shared lock, it is disposed unless an
					// all-cameras conversion still needs it. If conversion is still running once
					// the dialog closes, the form stays in live view.
					if (G.bConvertingActiveCameras)
					{
						if (G.VideoConvertProgressForm != null)
						{
							G.VideoConvertProgressForm.bDisplayForAllCameras = false;
							G.VideoConvertProgressForm.ShowDialog(this);
						}

						lock (G.VideoConvertProgressFormLock)
						{
							if (G.VideoConvertProgressForm != null)
							{
								if (!G.bConvertingAllCameras)
								{
									G.VideoConvertProgressForm.Dispose();
									G.VideoConvertProgressForm = null;
								}
							}
						}

						if (G.bConvertingActiveCameras)
						{
							return;
						}
					}

					DvssMode = DvssModes.Search;
				}
				else if (m_DvssMode == DvssModes.Search)
				{
					DvssMode = DvssModes.LiveView;
				}
            }
        }

        /// <summary>
        /// Mouse images for the mode button: entering or releasing over it shows the hover image,
        /// pressing shows the pressed image, and leaving restores the normal one. The two other
        /// skinned buttons below follow the same pattern.
        /// </summary>
        private void m_Button_LiveSearch_MouseEnter (object sender, System.EventArgs e)
        {
            m_Button_LiveSearch.BackgroundImage = m_Bitmap_LiveSearch_MouseOver;
        }

        private void m_Button_LiveSearch_MouseLeave (object sender, System.EventArgs e)
        {
            m_Button_LiveSearch.BackgroundImage = m_Bitmap_LiveSearch_On;
        }

        private void m_Button_LiveSearch_MouseDown (object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_Button_LiveSearch.BackgroundImage = m_Bitmap_LiveSearch_MouseDown;
        }

        private void m_Button_LiveSearch_MouseUp (object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_Button_LiveSearch.BackgroundImage = m_Bitmap_LiveSearch_MouseOver;
        }



        /// <summary>
        /// Same skin setup as the mode button, but the normal image is applied right away; a click
        /// opens the home page through UrlManager.
        /// </summary>
        private void Button_SyriRen_Init ()
        {
            CBitmapRegion.CreateControlRegion (m_Button_SyriRen, SyriRen.Evrotec.Properties.Resources.Blank_Right_Active, m_Panel_MainSkin);

            m_Bitmap_SyriRen_On = SyriRen.Evrotec.Properties.Resources.Blank_Right_Active;
            m_Bitmap_SyriRen_MouseOver = SyriRen.Evrotec.Properties.Resources.Blank_Right_MouseOver;
            m_Bitmap_SyriRen_MouseDown = SyriRen.Evrotec.Properties.Resources.Blank_Right_MouseDown;

            m_Button_SyriRen.BackgroundImage = m_Bitmap_SyriRen_On;
        }

        private void m_Button_SyriRen_Click (object sender, System.EventArgs e)
        {
            UrlManager.LaunchUrlInWebBrowser (UrlManager.UrlName.SyriRenHomePage);
        }

        private void m_Button_SyriRen_MouseEnter (object sender, System.EventArgs e)
        {
            m_Button_SyriRen.BackgroundImage = m_Bitmap_SyriRen_MouseOver;
        }

        private void m_Button_SyriRen_MouseLeave (object sender, System.EventArgs e)
        {
            m_Button_SyriRen.BackgroundImage = m_Bitmap_SyriRen_On;
        }

        private void m_Button_SyriRen_MouseDown (object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_Button_SyriRen.BackgroundImage = m_Bitmap_SyriRen_MouseDown;
        }

        private void m_Button_SyriRen_MouseUp (object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_Button_SyriRen.BackgroundImage = m_Bitmap_SyriRen_MouseOver;
        }

        /// <summary>
        /// Sets up the setup button's region, its state images and its starting image.
        /// </summary>
        private void Button_Setup_Init ()
        {
            CBitmapRegion.CreateControlRegion (m_Button_Setup, SyriRen.Evrotec.Properties.Resources.Blank_Left_Active, m_Panel_MainSkin);
            m_Bitmap_Setup_On = SyriRen.Evrotec.Properties.Resources.Blank_Left_Active;
            m_Bitmap_Setup_MouseOver = SyriRen.Evrotec.Properties.Resources.Blank_Left_MouseOver;
            m_Bitmap_Setup_MouseDown = SyriRen.Evrotec.Properties.Resources.Blank_Left_MouseDown;
            m_Button_Setup.BackgroundImage = m_Bitmap_Setup_On;
        }

        /// <summary>
        /// The tooltip reflects whether the setup controls are visible now; Invalidate repaints the
        /// button so a change shows at once.
        /// </summary>
        public void Button_Setup_UpdateGui ()
        {
            if (G.SetupControls.Visible)
            {
                m_ToolTip.SetToolTip (m_Button_Setup, SyriRen.Evrotec.Properties.Resources.MainForm_SetupButtonTooltip_CloseSetup);
            }
            else
            {
                m_ToolTip.SetToolTip (m_Button_Setup, SyriRen.Evrotec.Properties.Resources.MainForm_SetupButtonTooltip_OpenSetup);
            }
            m_Button_Setup.Invalidate ();
        }

        /// <summary>
        /// Ignored until startup has completed; otherwise each click toggles the setup controls,
        /// opening them through ShowFormRequest rather than Show.
        /// </summary>
        private void m_Button_Setup_Click (object sender, System.EventArgs e)
        {
            if (!m_bInitComplete)
            {
                return;
            }

            using (new WaitCursor ())
            {
                if (G.SetupControls.Visible)
                {
                    G.SetupControls.Hide ();
                }
                else
                {
                    G.SetupControls.ShowFormRequest ();
                }
            }
        }

        private void m_Button_Setup_MouseEnter (object sender, System.EventArgs e)
        {
            m_Button_Setup.BackgroundImage = m_Bitmap_Setup_MouseOver;
        }

        private void m_Button_Setup_MouseLeave (object sender, System.EventArgs e)
        {
            m_Button_Setup.BackgroundImage = m_Bitmap_Setup_On;
        }

        private void m_Button_Setup_MouseDown (object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_Button_Setup.BackgroundImage = m_Bitmap_Setup_MouseDown;
        }

        private void m_Button_Setup_MouseUp (object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_Button_Setup.BackgroundImage = m_Bitmap_Setup_MouseOver;
        }
    }
}
