/*
 * Runs the wizard's camera search page as a timer-driven sequence of up to three discovery steps
 * and a final all-complete entry. Entering the page resets the step records, subscribes to camera
 * discovery events and starts a sequencer timer, which starts the next step once the current one
 * is Passed or NotApplicable. A shared one-second timer counts down each step, moves the progress
 * bar and marks the step Passed on timeout or when every expected camera is found. While step two
 * has the default password in use, m_bPasswordCorrectForPageExit keeps the user on the page.
 */
namespace SyriRen.Evrotec.SetupWizard
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Timers;
    using System.Windows.Forms;
    using Gui.Wizard;
    using SyriRen.Evrotec.FirstRunWizard;
    using SyriRen.Evrotec.Interop;

    /// <summary>
    /// Find My Cameras, "Search for Cameras" page: step 1 rescans with the current password, step 2 (only when
    /// cameras are still missing) rescans for cameras that still use the default password, step 3 goes back to
    /// the private password; then the discovery phase moves on (FirstPass, Troubleshooting_1, Troubleshooting_2, Support).
    /// </summary>
    public partial class CSetupWizardForm : Form
    {
        /// <summary>
        /// Write-only switch for the allow-all-default-password-devices setting, with
        /// m_bAllowAllDefaultPasswordDevicesFlagSet recording what this form last applied.
        /// </summary>
        private bool bAllowAllDevicesWithDefaultPassword
        {
            set
            {
                // AllowAllDefaultPasswordDevices is called only on a real change, so setting the
                // same value twice does not call it twice; for example true, true, false makes
                // exactly two calls.
                if (value != m_bAllowAllDefaultPasswordDevicesFlagSet)
                {
                    FirmwareDevicesNeedingNewSoftwarePassword.AllowAllDefaultPasswordDevices(value);
                    m_bAllowAllDefaultPasswordDevicesFlagSet = value;
                }
            }
        }

        /// <summary>
        /// Counts one second of the current discovery step; true when the step's time is up or every expected camera is found.
        /// </summary>
        private bool bTimerTestComplete
        {
            // Reading this property has a side effect: each read takes one second off the
            // remaining time, so it must be read once per one-second tick or the step ends early.
            get
            {
                // The count stops at zero, so reads after a timeout leave it at 0 and keep
                // returning true.
                if (m_s32DiscoveryStepTimeRemaining_Sec > 0)
                {
                    m_s32DiscoveryStepTimeRemaining_Sec--;
                }
                // The camera manager's answer is cached in m_bFoundAllCams; a 30-second step ends
                // on the 30th read, or on the first read at which all expected cameras are found.
                m_bFoundAllCams = G.CameraMgr.bAllExpectedCamerasFound;
                return (m_s32DiscoveryStepTimeRemaining_Sec <= 0) || m_bFoundAllCams;
            }
        }

        /// <summary>
        /// Builds the four step records; they are indexed by casting SearchForCamerasTests values,
        /// so their order must match that enum: existing password, default-password cameras, back
        /// to original password, then the all-complete entry.
        /// </summary>
        private void wpFindMyCameras_SearchForCameras_Init()
        {
            m_s32SearchForCameras_NumTests = 4;
            m_TestInfo_SearchForCameras = new TestInfo_SearchForCameras[m_s32SearchForCameras_NumTests];
            m_TestInfo_SearchForCameras[0] = new TestInfo_SearchForCameras("Existing password");
            m_TestInfo_SearchForCameras[1] = new TestInfo_SearchForCameras("Default password cameras");
            m_TestInfo_SearchForCameras[2] = new TestInfo_SearchForCameras("Back to original password");
            m_TestInfo_SearchForCameras[3] = new TestInfo_SearchForCameras("AllComplete");
            // The phase starts at None here and is moved on only by
            // FindCameras_SearchForCameras_PrepareForPageExit.
            m_s32CurrentTest_CameraDiscovery = (int)SearchForCamerasTests.Test_NotStartedYet;
            m_CameraDiscoveryPhase = CameraDiscoveryPhase.None;
        }

        /// <summary>
        /// Runs on every entry to the page and must leave things so that the first sequencer tick
        /// starts step one.
        /// </summary>
        private void m_wpFindMyCameras_SearchForCameras_ShowFromNext(object sender, EventArgs e)
        {
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW entering Find My Cameras, Search for Cameras page, phase {0}", m_CameraDiscoveryPhase), false);
            ChangeCursor_ThreadSafe(Cursors.WaitCursor);
            EnableBackButton_ThreadSafe(false);
            m_MyWizard.btnNext.Text = Properties.Resources.WizardNext;
            EnableNextButton_ThreadSafe(false);
            m_PictureBox_SearchForCameras_Animation.Show();
            m_ProgressBar_SearchingForCameras.Value = 0;

            // Leaving the page stays allowed until step two switches to the default password.
            m_bPasswordCorrectForPageExit = true;
            m_bFoundAllCams = false;
            m_CamerasFound.Clear();
            // Later troubleshooting passes ask for more rescans: 4 in the None and FirstPass
            // phases, 6 in every later phase.
            m_numRescans = (m_CameraDiscoveryPhase == CameraDiscoveryPhase.None || m_CameraDiscoveryPhase == CameraDiscoveryPhase.FirstPass) ? 4 : 6;
            // Removing before adding keeps a single subscription when the page is shown again,
            // since removing a handler that is not attached does nothing.
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_AnyCameraDiscoveryStatusChanged);
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_AnyCameraDiscoveryStatusChanged);
            UpdateCameraIcons_ThreadSafe();

            // Every record, the all-complete entry included, goes back to NotTested so a second
            // visit does not inherit Passed states.
            for (int i = 0; i < m_s32SearchForCameras_NumTests; i++)
            {
                FindCameras_SearchForCameras_UpdateTestState(i, StepState.State_NotTested);
            }

            // The sequencer handler is attached on each entry;
            // FindCameras_SearchForCameras_CleanUpForPageExit detaches it on exit, so repeated
            // entries do not stack handlers.
            m_Timer_FindCameras_TestSequencer.Elapsed += new ElapsedEventHandler(m_Timer_FindCameras_SearchForCameras_TestSequencer_Elapsed);
            // Set before the timer starts so the first tick sees NotStartedYet and advances to
            // step one.
            m_s32CurrentTest_CameraDiscovery = (int)SearchForCamerasTests.Test_NotStartedYet;
            m_Timer_FindCameras_TestSequencer.Start();
        }

        private void m_wpFindMyCameras_SearchForCameras_ShowFromBack(object sender, EventArgs e)
        {
            m_wpFindMyCameras_SearchForCameras_ShowFromNext(sender, e);
        }

        /// <summary>
        /// While the default password is active, pointing e.Page at the current page cancels the
        /// move, so the user stays here.
        /// </summary>
        private void m_wpFindMyCameras_SearchForCameras_CloseFromNext(object sender, PageEventArgs e)
        {
            if (!m_bPasswordCorrectForPageExit)
            {
                e.Page = m_MyWizard.Page;
                return;
            }
            FindCameras_SearchForCameras_CleanUpForPageExit();
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW leaving Search for Cameras page, {0} of {1} cameras found",
                G.CameraMgr.u8NumCameras_Detected, G.CameraMgr.u8NumCamerasExpected), false);

            // A null result from GetNextPage leaves the wizard's own next page in e.Page.
            WizardPage pageSkipTo = GetNextPage();
            if (pageSkipTo != null) e.Page = pageSkipTo;
        }

        /// <summary>
        /// Same guard as the Next path: Back is also refused while the default password is active.
        /// </summary>
        private void m_wpFindMyCameras_SearchForCameras_CloseFromBack(object sender, PageEventArgs e)
        {
            if (!m_bPasswordCorrectForPageExit)
            {
                e.Page = m_MyWizard.Page;
                return;
            }
            FindCameras_SearchForCameras_CleanUpForPageExit();

            WizardPage pageSkipTo = GetBackPage();
            if (pageSkipTo != null) e.Page = pageSkipTo;
        }

        /// <summary>
        /// Only advances and never waits itself: while the current step is Waiting the tick does
        /// nothing, and the step's tick handler or the password event finishes it.
        /// </summary>
        private void m_Timer_FindCameras_SearchForCameras_TestSequencer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Once the all-complete entry is reached, ticks do nothing until the page is shown
            // again.
            if (m_s32CurrentTest_CameraDiscovery >= (int)SearchForCamerasTests.Test_AllTestsComplete) return;

            if (m_s32CurrentTest_CameraDiscovery == (int)SearchForCamerasTests.Test_NotStartedYet
                || m_TestInfo_SearchForCameras[m_s32CurrentTest_CameraDiscovery].state == StepState.State_Passed
                || m_TestInfo_SearchForCameras[m_s32CurrentTest_CameraDiscovery].state == StepState.State_NotApplicable)
            {
                // Pre-increment moves to the next step and marks it Waiting before its routine
                // runs, so a tick arriving meanwhile does not start it a second time.
                FindCameras_SearchForCameras_UpdateTestState(++m_s32CurrentTest_CameraDiscovery, StepState.State_Waiting);
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW starting test SearchForCameras:{0}...",
                    m_TestInfo_SearchForCameras[m_s32CurrentTest_CameraDiscovery].strDescription), false);
                // The label counts the three real steps: index 0 shows 1 of 3, index 2 shows 3 of
                // 3, and the all-complete index 3 would give 4 but is capped to 3 of 3.
                m_Label_SearchForCameras_SearchingforCameras.Text = string.Format(CultureInfo.CurrentCulture,
                    FirstRunWizardResources.FRW_FindCameras_DiscoveryStep, Math.Min(m_s32CurrentTest_CameraDiscovery + 1, m_s32SearchForCameras_NumTests - 1), m_s32SearchForCameras_NumTests - 1);

                switch (m_s32CurrentTest_CameraDiscovery)
                {
                    case (int)SearchForCamerasTests.Test_Step_1_ExistingPassword: Test_Scan_1_ExistingPassword(); break;
                    case (int)SearchForCamerasTests.Test_Step_2_DefaultCameras: Test_Scan_2_DefaultCameras(); break;
                    case (int)SearchForCamerasTests.Test_Step_3_BackToOriginalPassword:
                        // When step two was skipped the password never changed, so step three is
                        // marked NotApplicable instead of run, and the next tick moves on to the
                        // all-complete entry.
                        if (m_TestInfo_SearchForCameras[(int)SearchForCamerasTests.Test_Step_2_DefaultCameras].state == StepState.State_NotApplicable)
                        {
                            FindCameras_SearchForCameras_UpdateTestState(m_s32CurrentTest_CameraDiscovery, StepState.State_NotApplicable);
                        }
                        else
                        {
                            Test_Scan_3_BackToOriginalPassword();
                        }
                        break;
                    case (int)SearchForCamerasTests.Test_AllTestsComplete: Test_SearchForCameras_AllTestsComplete(); break;
                }
            }
        }

        /// <summary>
        /// The step's clock and tick handler are in place before the rescan request, so the
        /// countdown covers the whole scan.
        /// </summary>
        private void Test_Scan_1_ExistingPassword()
        {
            // If cameras are already detected from an earlier pass, the text says the search is
            // for additional cameras.
            FindCameras_SearchForCameras_UpdateDetailsText_ThreadSafe(G.CameraMgr.u8NumCameras_Detected > 0
                ? FirstRunWizardResources.FRW_FindCameras_SearchingAdditionalCameras
                : FirstRunWizardResources.FRW_FindCameras_Scan1_Text1);
            SetDiscoveryTimeForNewStep();
            m_Timer_FindCameras_OneSecTick.Elapsed += new ElapsedEventHandler(m_Timer_Elapsed_SearchUsingExistingPassword);
            m_Timer_FindCameras_OneSecTick.Start();
            // m_numRescans is 4 or 6 here, so the cast to sbyte keeps its value.
            WiUPnPInterface.WiRescan((sbyte)m_numRescans, 1000, 4000);
        }

        /// <summary>
        /// Ends step one as Passed on timeout as well as on full discovery, so this handler never
        /// marks step one Failed.
        /// </summary>
        private void m_Timer_Elapsed_SearchUsingExistingPassword(object sender, ElapsedEventArgs e)
        {
            // Drops ticks that arrive after the sequencer has moved past step one.
            if (m_s32CurrentTest_CameraDiscovery != (int)SearchForCamerasTests.Test_Step_1_ExistingPassword)
            {
                return;
            }
            // Progress is drawn before bTimerTestComplete counts the second down, so the bar lags
            // one second behind the clock.
            UpdateDiscoveryProgress();
            if (bTimerTestComplete)
            {
                // The handler detaches itself so the shared one-second timer can carry step two's
                // handler next; the Passed state lets the next sequencer tick advance.
                m_Timer_FindCameras_OneSecTick.Stop();
                m_Timer_FindCameras_OneSecTick.Elapsed -= new ElapsedEventHandler(m_Timer_Elapsed_SearchUsingExistingPassword);
                FindCameras_SearchForCameras_UpdateTestState(m_s32CurrentTest_CameraDiscovery, StepState.State_Passed);
            }
        }

        /// <summary>
        /// The scan of this step starts later, in the password-changed handler, once the default
        /// password is in effect.
        /// </summary>
        private void Test_Scan_2_DefaultCameras()
        {
            // With as many cameras detected as expected, or more, step two is skipped as
            // NotApplicable, which also makes step three NotApplicable.
            if (G.CameraMgr.u8NumCameras_Detected >= G.CameraMgr.u8NumCamerasExpected)
            {
                FindCameras_SearchForCameras_UpdateTestState(m_s32CurrentTest_CameraDiscovery, StepState.State_NotApplicable);
                return;
            }

            // Clearing the found list makes the icons show cameras found with the default password
            // as found now and all others as found before.
            m_CamerasFound.Clear();
            FindCameras_SearchForCameras_UpdateDetailsText_ThreadSafe(FirstRunWizardResources.FRW_FindCameras_Scan2_Text1);
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, changing to default password to find cameras without a private password"), false);

            // Cancel waits until the private password is back (step 3).
            m_bPasswordCorrectForPageExit = false;
            EnableCancelButton_ThreadSafe(false);
            // Together with the disabled Cancel button and the refused page exit, this stays set
            // until FindCameras_SearchForCameras_PrepareForPageExit clears it.
            G.Password.bSearchingForDefaultCams = true;

            // Subscribed before SetUserPassword, so a PasswordChanged raised during that call is
            // not missed.
            G.Password.PasswordChanged += new CPassword.PasswordChangedEventHandler(FindCameras_SearchForCameras_SetToDefaultPasswordCompleteEvent);
            G.Password.SetUserPassword(null, false, SetPasswordModes.BeginDefaultPasswordDeviceSearch, true);

            // The Begin search took one "allow all default-password devices" reference; the flag now stands for it,
            // so that bAllowAllDevicesWithDefaultPassword = false gives it back when the search ends.
            m_bAllowAllDefaultPasswordDevicesFlagSet = true;
        }

        /// <summary>
        /// Runs when the switch to the default password completes and starts step two's timed scan.
        /// </summary>
        private void FindCameras_SearchForCameras_SetToDefaultPasswordCompleteEvent(object sender, CPassword.PasswordChangedEventArgs e)
        {
            // Detaches first so later password changes, such as the return to the private
            // password, do not restart this step.
            G.Password.PasswordChanged -= new CPassword.PasswordChangedEventHandler(FindCameras_SearchForCameras_SetToDefaultPasswordCompleteEvent);

            FindCameras_SearchForCameras_UpdateDetailsText_ThreadSafe(FirstRunWizardResources.FRW_FindCameras_WithoutPassword);
            // m_s32CurrentTest_CameraDiscovery still names step two here, so
            // SetDiscoveryTimeForNewStep picks a default-password duration.
            SetDiscoveryTimeForNewStep();
            m_Timer_FindCameras_OneSecTick.Elapsed += new ElapsedEventHandler(m_Timer_Elapsed_SearchUsingDefaultPassword);
            m_Timer_FindCameras_OneSecTick.Start();
            WiUPnPInterface.WiRescan((sbyte)m_numRescans, 1000, 4000);
        }

        /// <summary>
        /// Mirrors step one's handler for step two, ending it as Passed on timeout or when every
        /// expected camera is found.
        /// </summary>
        private void m_Timer_Elapsed_SearchUsingDefaultPassword(object sender, ElapsedEventArgs e)
        {
            if (m_s32CurrentTest_CameraDiscovery != (int)SearchForCamerasTests.Test_Step_2_DefaultCameras)
            {
                return;
            }
            UpdateDiscoveryProgress();
            if (bTimerTestComplete)
            {
                m_Timer_FindCameras_OneSecTick.Stop();
                m_Timer_FindCameras_OneSecTick.Elapsed -= new ElapsedEventHandler(m_Timer_Elapsed_SearchUsingDefaultPassword);
                FindCameras_SearchForCameras_UpdateTestState(m_s32CurrentTest_CameraDiscovery, StepState.State_Passed);
            }
        }

        /// <summary>
        /// Progress is elapsed seconds: with a 30-second step and 12 seconds remaining the bar
        /// shows 18.
        /// </summary>
        private void UpdateDiscoveryProgress()
        {
            int iProg = m_s32DiscoveryStepDuration_Sec - m_s32DiscoveryStepTimeRemaining_Sec;
            // ProgressBar.Value throws when set outside Minimum..Maximum, and Maximum is reset
            // asynchronously, so out-of-range values are skipped rather than assigned.
            if ((iProg >= 0) && (iProg <= m_ProgressBar_SearchingForCameras.Maximum))
            {
                m_ProgressBar_SearchingForCameras.Value = iProg;
            }
        }

        /// <summary>
        /// Starts the clock of a discovery step: the default-password step waits longer on powerline networks.
        /// </summary>
        private void SetDiscoveryTimeForNewStep()
        {
            // Every step but step two uses PrivatePwd; for step two any connection choice other
            // than SyriRenUSB or OtherHomePlug, OtherLAN included, takes the PoE value.
            DiscoveryStepDurations duration = DiscoveryStepDurations.PrivatePwd;
            if (m_s32CurrentTest_CameraDiscovery == (int)SearchForCamerasTests.Test_Step_2_DefaultCameras)
            {
                if (m_RadioButton_Connection_SyriRenUSB.Checked) duration = DiscoveryStepDurations.DefaultPwd_SyriRenUSB;
                else if (m_RadioButton_Connection_OtherHomePlug.Checked) duration = DiscoveryStepDurations.DefaultPwd_OtherHomePlug;
                else duration = DiscoveryStepDurations.DefaultPwd_PoE;
            }
            // The enum value is used directly as a number of seconds; duration and remaining start
            // equal, so progress starts at 0.
            m_s32DiscoveryStepDuration_Sec = (int)duration;
            m_s32DiscoveryStepTimeRemaining_Sec = (int)duration;

            // BeginInvoke posts the bar reset without waiting, so the countdown fields are already
            // set when this returns while the bar may still show the old Maximum for a moment.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ResetDiscoveryProgressBar));
            }
            else
            {
                ResetDiscoveryProgressBar();
            }
        }

        private void ResetDiscoveryProgressBar()
        {
            // Maximum is set before Value, so Value 0 is within range; Maximum becomes the step
            // length in seconds.
            m_ProgressBar_SearchingForCameras.Maximum = m_s32DiscoveryStepDuration_Sec;
            m_ProgressBar_SearchingForCameras.Value = 0;
        }

        private void FindCameras_SearchForCameras_UpdateTestState(int s32TestIndex, StepState NewState)
        {
            // Indexes outside 0..m_s32SearchForCameras_NumTests-1 are ignored, and setting a
            // record's current state again neither changes nor logs anything.
            if (s32TestIndex < 0 || s32TestIndex >= m_s32SearchForCameras_NumTests) return;

            TestInfo_SearchForCameras tst = m_TestInfo_SearchForCameras[s32TestIndex];
            if (NewState != tst.state)
            {
                tst.state = NewState;
                // Only final results are logged, with detected and expected counts; the second
                // argument to MsgToEventLog is true only for Failed.
                if (NewState == StepState.State_Passed || NewState == StepState.State_Failed)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW SearchForCameras:{0} test result:  {1}, {2} of {3} cameras found",
                        tst.strDescription, tst.state, G.CameraMgr.u8NumCameras_Detected, G.CameraMgr.u8NumCamerasExpected), NewState == StepState.State_Failed);
                }
            }
        }

        private void FindCameras_SearchForCameras_UpdateDetailsText_ThreadSafe(string msg)
        {
            // Off the UI thread, this method posts itself with the same message and returns; the
            // label is set on the UI thread.
            if (InvokeRequired)
            {
                Delegate_String d = FindCameras_SearchForCameras_UpdateDetailsText_ThreadSafe;
                BeginInvoke(d, new object[] { msg });
                return;
            }

            m_Label_SearchForCameras_Details.Text = msg;
        }

        /// <summary>
        /// All steps are done: move the discovery phase on (when cameras are still missing) and let the user go on.
        /// </summary>
        private void FindCameras_SearchForCameras_PrepareForPageExit()
        {
            // Re-posts itself to the UI thread, since every step below touches controls.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(FindCameras_SearchForCameras_PrepareForPageExit));
                return;
            }

            // Timers are stopped and tick handlers detached before Next is enabled, so no late
            // tick changes the finished state.
            FindCameras_SearchForCameras_CleanUpForPageExit();

            // The phase moves on only while cameras are missing: None or FirstPass go to
            // Troubleshooting_1, then Troubleshooting_2, and any later phase to Support; the next
            // entry to the page then asks for 6 rescans instead of 4.
            if (!G.CameraMgr.bAllExpectedCamerasFound)
            {
                switch (m_CameraDiscoveryPhase)
                {
                    case CameraDiscoveryPhase.None:
                    case CameraDiscoveryPhase.FirstPass: m_CameraDiscoveryPhase = CameraDiscoveryPhase.Troubleshooting_1; break;
                    case CameraDiscoveryPhase.Troubleshooting_1: m_CameraDiscoveryPhase = CameraDiscoveryPhase.Troubleshooting_2; break;
                    default: m_CameraDiscoveryPhase = CameraDiscoveryPhase.Support; break;
                }
            }

            m_PictureBox_SearchForCameras_Animation.Hide();
            m_ProgressBar_SearchingForCameras.Value = m_ProgressBar_SearchingForCameras.Maximum;
            FindCameras_SearchForCameras_UpdateDetailsText_ThreadSafe(FirstRunWizardResources.FRW_FindCameras_ClickNext);
            UpdateCameraIcons_ThreadSafe();
            // step 3 gives the private password back, or is not applicable when the password is the default one
            m_bPasswordCorrectForPageExit = true;
            // Clears the default-camera search flag that step two set.
            G.Password.bSearchingForDefaultCams = false;
            EnableCancelButton_ThreadSafe(true);
            // Back is offered only when GetBackPage has a page to go to.
            EnableBackButton_ThreadSafe(GetBackPage() != null);
            EnableNextButton_ThreadSafe(true);
            m_MyWizard.btnNext.Focus();
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so this removes all three tick
        /// handlers and the sequencer handler whatever step was reached.
        /// </summary>
        private void FindCameras_SearchForCameras_CleanUpForPageExit()
        {
            m_Timer_FindCameras_OneSecTick.Stop();
            m_Timer_FindCameras_TestSequencer.Stop();
            m_Timer_FindCameras_OneSecTick.Elapsed -= new ElapsedEventHandler(m_Timer_Elapsed_SearchUsingExistingPassword);
            m_Timer_FindCameras_OneSecTick.Elapsed -= new ElapsedEventHandler(m_Timer_Elapsed_SearchUsingDefaultPassword);
            m_Timer_FindCameras_OneSecTick.Elapsed -= new ElapsedEventHandler(m_Timer_Elapsed_FinalSearchUsingPrivatePassword);
            m_Timer_FindCameras_TestSequencer.Elapsed -= new ElapsedEventHandler(m_Timer_FindCameras_SearchForCameras_TestSequencer_Elapsed);
            ChangeCursor_ThreadSafe(Cursors.Default);
        }

        /// <summary>
        /// Keeps m_CamerasFound as the cameras in the DetectedAndReady state, keyed by camera MAC
        /// address, since the page was entered or step two cleared it.
        /// </summary>
        private void CameraMgr_AnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
        {
            CCamera camera = sender as CCamera;
            if (camera != null && camera.strMacAddress_Camera != null)
            {
                // Locked because UpdateCameraIcons_ThreadSafe reads the count under the same lock
                // on the UI thread.
                lock (m_CamerasFound)
                {
                    // A repeated event for the same camera replaces its entry, so each MAC address
                    // counts once; any other state removes it.
                    if (camera.UPnPState == CCamera._UPnPState.DetectedAndReady)
                    {
                        m_CamerasFound[camera.strMacAddress_Camera] = camera;
                    }
                    else
                    {
                        m_CamerasFound.Remove(camera.strMacAddress_Camera);
                    }
                }
            }
            // Icons are refreshed even when the sender is not a camera.
            UpdateCameraIcons_ThreadSafe();
        }

        /// <summary>
        /// One icon per camera slot: found in this search, found before, still expected, or not expected; and the tally.
        /// </summary>
        private void UpdateCameraIcons_ThreadSafe()
        {
            // Posts itself to the UI thread; the dispose check covers a post that runs after the
            // form has started closing.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateCameraIcons_ThreadSafe));
                return;
            }
            if (Disposing || IsDisposed) { return; }

            int s32Detected = G.CameraMgr.u8NumCameras_Detected;
            int s32Expected = G.CameraMgr.u8NumCamerasExpected;
            int s32FoundNow;
            lock (m_CamerasFound)
            {
                s32FoundNow = m_CamerasFound.Count;
            }
            // Cameras detected overall but not in m_CamerasFound count as found before: with 3
            // detected, 1 found now and 4 expected, slots 1 and 2 show found before, slot 3 found
            // now, slot 4 expected, and slots 5 and 6 not expected.
            int s32PrevDiscovered = Math.Max(0, s32Detected - s32FoundNow);

            // There are six fixed slots; counts above six change the tally text but not the icons.
            PictureBox[] icons = { m_PictureBox_Icon_Cam1, m_PictureBox_Icon_Cam2, m_PictureBox_Icon_Cam3, m_PictureBox_Icon_Cam4, m_PictureBox_Icon_Cam5, m_PictureBox_Icon_Cam6 };
            Label[] labels = { m_Label_Icon_Cam1, m_Label_Icon_Cam2, m_Label_Icon_Cam3, m_Label_Icon_Cam4, m_Label_Icon_Cam5, m_Label_Icon_Cam6 };
            for (int i = 0; i < icons.Length; i++)
            {
                Bitmap bitmap;
                string strTip;
                if (i < s32PrevDiscovered) { bitmap = MyBitmaps.CameraIcon_Discovered; strTip = FirstRunWizardResources.FRW_UpdateCameraIcon_CameraPrevDiscovered; }
                else if (i < s32Detected) { bitmap = MyBitmaps.CameraIcon_Discovered; strTip = FirstRunWizardResources.FRW_UpdateCameraIcon_Discovered; }
                else if (i < s32Expected) { bitmap = MyBitmaps.CameraIcon_NotDiscovered; strTip = FirstRunWizardResources.FRW_UpdateCameraIcon_CameraExpected; }
                else { bitmap = MyBitmaps.CameraIcon_Disabled; strTip = FirstRunWizardResources.FRW_UpdateCameraIcon_CameraNotExpected; }
                CBitmapRegion.CreateControlRegion(icons[i], bitmap, null);
                labels[i].Text = (i + 1).ToString(CultureInfo.CurrentCulture);
                m_ToolTip_Problem.SetToolTip(icons[i], strTip);
            }

            // More detected than expected picks MoreCamers, equal picks Scan1_Text3, fewer picks
            // Scan1_Text2; each is formatted with the detected count, then the expected count.
            string strTally = s32Detected > s32Expected ? FirstRunWizardResources.FRW_FindCameras_MoreCamers
                : s32Detected >= s32Expected ? FirstRunWizardResources.FRW_FindCameras_Scan1_Text3
                : FirstRunWizardResources.FRW_FindCameras_Scan1_Text2;
            m_Label_FindMyCameras_SearchForCameras_CameraTally.Text = string.Format(CultureInfo.CurrentCulture, strTally, s32Detected, s32Expected);
        }
    }
}
