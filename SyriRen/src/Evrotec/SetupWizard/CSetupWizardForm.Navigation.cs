/*
 * Holds the wizard's shared plumbing and its page graph. RestoreState fills controls from two
 * saved snapshots, preferring the GetDataFromEvrotec values over the INI values. The _ThreadSafe
 * helpers hand cursor, button, tooltip and page changes to the UI thread with BeginInvoke.
 * SaveDataToEvrotec picks what to persist by wizard mode. The firewall code chains, through
 * events, a Windows firewall test, an optional elevated fix and retest, and then the non-Windows
 * tests. GetNextPage and GetBackPage encode the page graph as if/else chains keyed on the current
 * page, and page handlers use them to set e.Page and Back.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Threading;
using System.Net.NetworkInformation;
using System.Globalization;

using SyriRen.Interop;
using SyriRen.Evrotec.FirstRunWizard;
using SyriRen.Evrotec.SetupWizard;

namespace SyriRen.Evrotec.SetupWizard
    {
    public partial class CSetupWizardForm : Form
        {
        #region Generic support functions
        /// <summary>
        /// For most fields it takes the Evrotec value when that is non-empty and otherwise falls
        /// back to the INI value, if the INI read gave any data. Because setting a radio button's
        /// Checked unchecks its group siblings, each choice below needs only one assignment.
        /// </summary>
        private Boolean RestoreState()
            {
            G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW RestoreState Started"), false);

            Boolean bRestoredSuccessfully = false;

            Saved_Data SavedDataFromEvrotec = GetDataFromEvrotec();
            Saved_Data SavedDataFromIniFile = GetDataFromIniFile();

            // Example: an Evrotec quota equal to C.s64InitialDiskQuota_Bytes counts as unset, so
            // the INI quota is used, or 0 when there is no INI data.
            if (SavedDataFromEvrotec.s64Quota_Bytes != C.s64InitialDiskQuota_Bytes)
                {
                m_s64DiskQuotaFromRestore = SavedDataFromEvrotec.s64Quota_Bytes;
                }
            else if (SavedDataFromIniFile != null)
                {
                m_s64DiskQuotaFromRestore = SavedDataFromIniFile.s64Quota_Bytes;
                }
            else
                {
                m_s64DiskQuotaFromRestore = 0;
                }

            String strVideoPath = null;
            if ((SavedDataFromEvrotec.strVideoPath != null) && (SavedDataFromEvrotec.strVideoPath.Length > 0))
                {
                strVideoPath = SavedDataFromEvrotec.strVideoPath;
                }
            else if (SavedDataFromIniFile != null)
                {
                strVideoPath = SavedDataFromIniFile.strVideoPath;
                }

            // In full-wizard mode the path goes to strChosenPath instead of the text box; when
            // both sources lack a path, neither is changed.
            if (strVideoPath != null)
                {
                if (bRunningFullWizard)
                    {
                    strChosenPath = strVideoPath;
                    }
                else
                    {
                    m_TextBox_VideoPath.Text = strVideoPath;
                    }
                }

            // E-mail and site name fall back to the INI data, but the existing-account password
            // below comes only from the Evrotec data.
            if ((SavedDataFromEvrotec.strRV_ExistingAcct_EmailAddress != null) && (SavedDataFromEvrotec.strRV_ExistingAcct_EmailAddress.Length > 0))
                {
                m_TextBox_RV_ExistingAcct_EmailAddress.Text = SavedDataFromEvrotec.strRV_ExistingAcct_EmailAddress;
                }
            else if (SavedDataFromIniFile != null)
                {
                m_TextBox_RV_ExistingAcct_EmailAddress.Text = SavedDataFromIniFile.strRV_ExistingAcct_EmailAddress;
                }

            if ((SavedDataFromEvrotec.strRV_ExistingAcct_Password != null) && (SavedDataFromEvrotec.strRV_ExistingAcct_Password.Length > 0))
                {
                m_TextBox_RV_ExistingAcct_Password.Text = SavedDataFromEvrotec.strRV_ExistingAcct_Password;
                }

            // The enable-RV check box is restored only along with a non-empty Evrotec site name;
            // the INI fallback sets the site name alone.
            if ((SavedDataFromEvrotec.strRV_ExistingAcct_SiteName != null) && (SavedDataFromEvrotec.strRV_ExistingAcct_SiteName.Length > 0))
                {
                m_TextBox_RV_ExistingAcct_SiteName.Text = SavedDataFromEvrotec.strRV_ExistingAcct_SiteName;
                m_CheckBox_RVExistingAccount_EnableRV.Checked = SavedDataFromEvrotec.bRVExistingAccount_EnableRV;
                }
            else if (SavedDataFromIniFile != null)
                {
                m_TextBox_RV_ExistingAcct_SiteName.Text = SavedDataFromIniFile.strRV_ExistingAcct_SiteName;
                }

            // The remote viewing choice is matched case-insensitively against three fixed strings;
            // any other value leaves the radio buttons as they are. The new-account fields come
            // only from the INI data and are written even when empty.
            if (SavedDataFromIniFile != null)
                {
                if (String.Compare(SavedDataFromIniFile.strRvChoice, "Setup Later", /* bIgnoreCase */ true, CultureInfo.InvariantCulture) == 0)
                    {
                    m_RadioButton_RVSetupLater.Checked = true;
                    }
                else if (String.Compare(SavedDataFromIniFile.strRvChoice, "New Account", /* bIgnoreCase */ true, CultureInfo.InvariantCulture) == 0)
                    {
                    m_RadioButton_RVSetupNewAccount.Checked = true;
                    }
                else if (String.Compare(SavedDataFromIniFile.strRvChoice, "Existing Account", /* bIgnoreCase */ true, CultureInfo.InvariantCulture) == 0)
                    {
                    m_RadioButton_RVUseExistingAccount.Checked = true;
                    }

                m_TextBox_RV_NewAcct_FirstName.Text = SavedDataFromIniFile.strRV_NewAcct_FirstName;
                m_TextBox_RV_NewAcct_LastName.Text = SavedDataFromIniFile.strRV_NewAcct_LastName;
                m_TextBox_RV_NewAcct_SiteName.Text = SavedDataFromIniFile.strRV_NewAcct_SiteName;
                m_CheckBox_RV_NewAcct_EnableRV.Checked = SavedDataFromIniFile.bRV_NewAcct_EnableRV;
                m_CheckBox_RV_NewAcct_CanContact.Checked = SavedDataFromIniFile.bRV_NewAcct_CanContact;
                m_TextBox_RV_NewAcct_EmailAddress.Text = SavedDataFromIniFile.strRV_NewAcct_EmailAddress;
                m_TextBox_RV_NewAcct_ConfirmEmailAddress.Text = SavedDataFromIniFile.strRV_NewAcct_ConfirmEmailAddress;
                m_TextBox_RV_NewAcct_SecretQuestion.Text = SavedDataFromIniFile.strRV_NewAcct_SecretQuestion;
                m_TextBox_RV_NewAcct_SecretAnswer.Text = SavedDataFromIniFile.strRV_NewAcct_SecretAnswer;
                }

            // The Evrotec count must be strictly above the control's Minimum, but the INI count
            // may equal it. Example: if Minimum were 1, an expected count of 1 would be skipped
            // and the INI value tried instead. Values outside the range are never assigned, so
            // setting Value cannot throw here.
            if (G.CameraMgr != null)
                {
                // Do see if we should use the number of cameras found in Evrotec
                if ((G.CameraMgr.u8NumCamerasExpected > m_NumericUpDown_HowManyCameras.Minimum) &&
                    (G.CameraMgr.u8NumCamerasExpected <= m_NumericUpDown_HowManyCameras.Maximum)) { m_NumericUpDown_HowManyCameras.Value = G.CameraMgr.u8NumCamerasExpected; }
                // Or if not found in evrotec then the value in the ini file should usually work
                else if ((SavedDataFromIniFile != null) &&
                         (SavedDataFromIniFile.s32HowManyCameras >= m_NumericUpDown_HowManyCameras.Minimum) &&
                         (SavedDataFromIniFile.s32HowManyCameras <= m_NumericUpDown_HowManyCameras.Maximum)) { m_NumericUpDown_HowManyCameras.Value = SavedDataFromIniFile.s32HowManyCameras; }
                }


            // The Evrotec connection type wins whenever it is not Undefined, even if it matches
            // none of the three branches; only an Undefined value lets the INI type be used.
            if (SavedDataFromEvrotec.NetworkConnectionType != CMainForm.NetworkConnectionTypes.Undefined)
                {
                if (SavedDataFromEvrotec.NetworkConnectionType == CMainForm.NetworkConnectionTypes.SyriRenUSB)
                    {
                    m_RadioButton_Connection_SyriRenUSB.Checked = true;
                    }
                else if (SavedDataFromEvrotec.NetworkConnectionType == CMainForm.NetworkConnectionTypes.OtherHomePlug)
                    {
                    m_RadioButton_Connection_OtherHomePlug.Checked = true;
                    }
                else if (SavedDataFromEvrotec.NetworkConnectionType == CMainForm.NetworkConnectionTypes.NonHomePlug)
                    {
                    m_RadioButton_Connection_OtherLAN.Checked = true;
                    }
                }
            else if (SavedDataFromIniFile != null)
                {
                if (SavedDataFromIniFile.NetworkConnectionType == CMainForm.NetworkConnectionTypes.SyriRenUSB)
                    {
                    m_RadioButton_Connection_SyriRenUSB.Checked = true;
                    }
                else if (SavedDataFromIniFile.NetworkConnectionType == CMainForm.NetworkConnectionTypes.OtherHomePlug)
                    {
                    m_RadioButton_Connection_OtherHomePlug.Checked = true;
                    }
                else if (SavedDataFromIniFile.NetworkConnectionType == CMainForm.NetworkConnectionTypes.NonHomePlug)
                    {
                    m_RadioButton_Connection_OtherLAN.Checked = true;
                    }
                }

            // Copies each camera's assigned name, for camera numbers 1 through C.s8MaxSyriRenCams,
            // into its name box. The loop does nothing when G.CameraMgr is null, and an empty name
            // leaves its box untouched.
            for (SByte s8CamNum = 1; (G.CameraMgr != null) && (s8CamNum <= C.s8MaxSyriRenCams); s8CamNum++)
                {
                CCamera cam = G.CameraMgr.CameraNumber2Camera(s8CamNum);
                if (cam != null)
                    {
                    String strName = cam.strAssignedName;
                    if ((strName != null) && (strName.Length > 0))
                        {
                        // Starts at box 1, so a camera number with no case below writes to the
                        // first box.
                        TextBox txtBox = m_TextBox_CameraName_1;
                        switch (s8CamNum)
                            {
                            case 1:
                                txtBox = m_TextBox_CameraName_1;
                                break;
                            case 2:
                                txtBox = m_TextBox_CameraName_2;
                                break;
                            case 3:
                                txtBox = m_TextBox_CameraName_3;
                                break;
                            case 4:
                                txtBox = m_TextBox_CameraName_4;
                                break;
                            case 5:
                                txtBox = m_TextBox_CameraName_5;
                                break;
                            case 6:
                                txtBox = m_TextBox_CameraName_6;
                                break;
                            }

                        txtBox.Text = strName;
                        }
                    }
                }

            G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW RestoreState Completed"), false);
            G.MsgToEventLog(String.Empty, false);

            return bRestoredSuccessfully;
            }
        #endregion Generic support functions


        #region Thread Safe UI Functions
        /// <summary>
        /// Call the Next page
        /// </summary>
        /// <param name="page"></param>
        public void NextTo_ThreadSafe(Gui.Wizard.WizardPage page)
            {
            // Called from another thread, it posts itself to the UI thread and returns before the
            // page changes. On the UI thread it does nothing once the form is disposing or
            // disposed; otherwise it resets the cursor and moves the wizard to the given page.
            if (InvokeRequired)
                {
                Delegate_WizardPage d = new Delegate_WizardPage(this.NextTo_ThreadSafe);
                Object[] args = { page };
                this.BeginInvoke(d, args);
                }
            else
                {
                // Covers a call queued from a worker thread that reaches the UI thread while the
                // form is closing.
                if (Disposing || IsDisposed) { return; }
                this.Cursor = Cursors.Default;
                m_MyWizard.NextTo(page);
                }
            }

        /// <summary>
        /// Swap the Cursor in a thread safe way
        /// </summary>
        /// <param name="NewCursor"></param>
        private void ChangeCursor_ThreadSafe(Cursor NewCursor)
            {
            // Like the other _ThreadSafe helpers, this uses BeginInvoke, so a background caller
            // goes on at once and its calls run on the UI thread in the order they were posted.
            if (InvokeRequired)
                {
                Delegate_Cursor d = new Delegate_Cursor(this.ChangeCursor_ThreadSafe);
                Object[] args = { NewCursor };
                this.BeginInvoke(d, args);
                }
            else
                {
                this.Cursor = NewCursor;
                }
            }

        /// <summary>
        /// Enable (or disable) the Next Button in a thread safe way
        /// </summary>
        /// <param name="bEnable"></param>
        private void EnableNextButton_ThreadSafe(Boolean bEnable)
            {
            // A call from a worker thread is only queued, so reading btnNext.Enabled right
            // afterwards may still show the old state.
            if (InvokeRequired)
                {
                Delegate_BoolFunction d = new Delegate_BoolFunction(this.EnableNextButton_ThreadSafe);
                Object[] args = { bEnable };
                this.BeginInvoke(d, args);
                }
            else
                {
                m_MyWizard.btnNext.Enabled = bEnable;
                }
            }

        private void EnableBackButton_ThreadSafe(Boolean bEnable)
            {
            if (InvokeRequired)
                {
                Delegate_BoolFunction d = new Delegate_BoolFunction(this.EnableBackButton_ThreadSafe);
                Object[] args = { bEnable };
                this.BeginInvoke(d, args);
                }
            else
                {
                m_MyWizard.btnBack.Enabled = bEnable;
                }
            }

        /// <summary>
        /// The thumbnail thread calls this with false when it finishes.
        /// </summary>
        private void EnableCancelButton_ThreadSafe(Boolean bEnable)
            {
            if (InvokeRequired)
                {
                Delegate_BoolFunction d = new Delegate_BoolFunction(this.EnableCancelButton_ThreadSafe);
                Object[] args = { bEnable };
                this.BeginInvoke(d, args);
                }
            else
                {
                m_MyWizard.CancelEnabled = bEnable;
                }
            }

        /// <summary>
        /// On MouseEnter, Hide() will remove the inlay tooltip immediately.
        /// Otherwise the tooltip would lag behind the mouse moving
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HideProblemTooltipOnMouseEnter(Object sender, EventArgs e)
            {
            // Hide is called only when GetToolTip returns non-empty text registered for the
            // control.
            Control ctrl = (Control)sender;
            if (m_ToolTip_Problem.GetToolTip(ctrl) != "")
                {
                m_ToolTip_Problem.Hide(ctrl);
                }
            }

        /// <summary>
        /// Hands the call to the UI thread, then shows the problem tooltip with the given title for
        /// m_s32TooltipTime_Msec milliseconds. An empty title, as in the camera name check, gives a
        /// tooltip without a title line.
        /// </summary>
        private void SetProblemTooltip(String strTitle, String strMsg, Control ctrl)
            {
            if (InvokeRequired)
                {
                Delegate_SetProblemTooltip d = new Delegate_SetProblemTooltip(this.SetProblemTooltip);
                Object[] args = { strTitle, strMsg, ctrl };
                this.BeginInvoke(d, args);
                }
            else
                {
                m_ToolTip_Problem.ToolTipTitle = strTitle;
                m_ToolTip_Problem.Show(strMsg, ctrl, m_s32TooltipTime_Msec);

                if (m_bProblemTooltip_FirstTimeOnPage)
                    {
                    // The first time you show a Tooltip, it appears to move the first letter down below the rest of the message.
                    // The next invocation of Show(...) will fix this and display the tooltip correctly.
                    // Call Hide(...) first. Otherwise the tooltip disappears if the mouse is hovering over the control!
                    m_bProblemTooltip_FirstTimeOnPage = false;
                    m_ToolTip_Problem.Hide(ctrl);
                    m_ToolTip_Problem.Show(strMsg, ctrl, m_s32TooltipTime_Msec);
                    }
                }
            }
        #endregion Thread Safe UI Functions


        #region Common Data Fields, Controls, and Event Handlers
        /// <summary>
        /// Chooses what to save by mode. Find-cameras-only saves camera names and connection type.
        /// Remote-viewing-only saves remote viewing data, but only when the current page is the
        /// finish page. Otherwise all three are saved. The mode checks are exclusive and run in
        /// this order, so if both mode flags were set, the find-cameras branch would win.
        /// </summary>
        private void SaveDataToEvrotec()
            {
            if (bRunningFindMyCamerasOnly)
                {
                // Save these just in case they changed
                SaveCameraNames();
                SaveConnectionType();
                }
            else if (bRunningRemoteViewingSetupOnly)
                {
                if (m_MyWizard.Page == m_wpFinish)
                    {
                    SaveRemoteViewingInfo();
                    }
                }
            else
                {
                // Save everything so far
                SaveRemoteViewingInfo();
                SaveCameraNames();
                SaveConnectionType();
                }
            }
        #endregion Common Data Fields, Controls, and Event Handlers


        #region Firewall Test (page 3)
        public void RunFirewallTests_Async()
            {
            // Creates the tester once and reuses it on later runs. Only the Windows test starts
            // here; OnInitialWindowsFirewallTestEvent starts the non-Windows tests once the
            // Windows result is final, so results appear in the four flags as events arrive, not
            // when this method returns.
            if (m_fwt == null)
                {
                m_fwt = new CFirewallTest();
                }

            if (m_fwt == null)
            {
                G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW, null m_fwt in RunFirewallTests_Async"), true);
                return;
            }

            // subscribe to firewall events
            G.BkgdErrorChecker.SubscribeToFirewallEvents(m_fwt, "FRW");

            // Reset before the handler is attached, so values from an earlier run are not read as
            // this run's result.
            m_bWindowsFirewallTestComplete = false;
            m_bWindowsFirewallTestPassed = false;
            m_bNonWindowsFirewallTestComplete = false;
            m_bNonWindowsFirewallTestPassed = false;
            // run both firewall tests (repeats happen later, within the OnInitial*FirewallTestEvent() )
            if (m_fwt != null)
                {
                // Attached right before the run and detached when the result arrives, which makes
                // the handler one-shot per run.
                m_fwt.OnWindowsFirewallTestEvent += new CFirewallTest.WindowsFirewallTestEventHandler(this.OnInitialWindowsFirewallTestEvent);
                G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW starting Windows firewall test"), false);
                m_fwt.RunWindowsFirewallTest();
                }
            }

        private void OnInitialWindowsFirewallTestEvent(Object sender, CFirewallTest.WindowsFirewallTestEventArgs e)
            {
            // Detaches itself first, then sorts the result. Authorized, service not running,
            // firewall off and no firewall all count as a pass. Any other result on the first
            // attempt, with elevation, applies a matching fix, sets the retry flag, reattaches and
            // reruns, so this handler is called a second time. Without elevation, or on the retry,
            // it is a failure.
            if (m_fwt != null)
                {
                // Removing a newly built delegate works because delegate equality compares target
                // and method.
                m_fwt.OnWindowsFirewallTestEvent -= new CFirewallTest.WindowsFirewallTestEventHandler(this.OnInitialWindowsFirewallTestEvent);
                }

            if ((e.EventType == CFirewallTest.WindowsFirewallTestEventArgs.EventTypes.ExceptionsAllowed_EvrotecAuthorized) ||
                (e.EventType == CFirewallTest.WindowsFirewallTestEventArgs.EventTypes.ServiceNotRunning) ||
                (e.EventType == CFirewallTest.WindowsFirewallTestEventArgs.EventTypes.FirewallNotEnabled) ||
                (e.EventType == CFirewallTest.WindowsFirewallTestEventArgs.EventTypes.NotPresent))
                {
                G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW, Windows firewall tests passed, reason {0}", e.EventType), false);
                m_bWindowsFirewallTestComplete = true;
                m_bWindowsFirewallTestPassed = true;
                }
            else
                {
                // repeat test with corrective actions if we have not yet done so
                if (m_bWindowsFirewallTest_ValidationAfterOpeningFirewall == false)
                    {
                    // fix problem
                    if (UAC.IsElevated() == true)
                        {
                        if (m_fwt != null)
                            {
                            CFirewallTest.TestResults Results = m_fwt.FwTestResults;

                            // ExceptionOccurred only logs, and results not listed here apply no
                            // fix, yet both still lead to the retest below.
                            if (e.EventType == CFirewallTest.WindowsFirewallTestEventArgs.EventTypes.ExceptionsNotAllowed)
                                {
                                G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW, Windows firewall, setting to allow exceptions"), false);
                                WindowsFirewall_AllowExceptonsAndAuthorizeEvrotec();
                                }
                            else if (e.EventType == CFirewallTest.WindowsFirewallTestEventArgs.EventTypes.ExceptionsAllowed_EvrotecNotAuthorized)
                                {
                                G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW, Windows firewall, adding Evrotec to exceptions list"), false);
                                WindowsFirewall_AuthorizeEvrotec();
                                }
                            else if (e.EventType == CFirewallTest.WindowsFirewallTestEventArgs.EventTypes.ExceptionOccurred)
                                {
                                G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW, exception occurred in testing Windows firewall"), true);
                                }

                            // repeat test
                            G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW, running Windows firewall test again to verify corrective actions."), false);
                            // Set before the rerun so that the second result is final whatever it
                            // is.
                            m_bWindowsFirewallTest_ValidationAfterOpeningFirewall = true;
                            m_fwt.OnWindowsFirewallTestEvent += new CFirewallTest.WindowsFirewallTestEventHandler(this.OnInitialWindowsFirewallTestEvent);
                            m_fwt.RunWindowsFirewallTest();
                            }
                        }
                    else
                        {
                        // test fails, user is not an administrator so corrective action not possible
                        m_bWindowsFirewallTestComplete = true;
                        m_bWindowsFirewallTestPassed = false;
                        }
                    }
                else
                    {
                    // test fails
                    m_bWindowsFirewallTestComplete = true;
                    m_bWindowsFirewallTestPassed = false;
                    }
                }

            // While a retest is pending this flag stays false, and the non-Windows tests wait for
            // the second call.
            if (m_bWindowsFirewallTestComplete == true)
                {
                if (m_fwt != null)
                    {
                    G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW starting Non-Windows firewall tests"), false);
                    // Same one-shot pattern as the Windows test: attached just before the run and
                    // detached in the handler.
                    m_fwt.OnNonWindowsFirewallTestEvent += new CFirewallTest.NonWindowsFirewallTestEventHandler(this.OnInitialNonWindowsFirewallTestEvent);
                    m_fwt.RunNonWindowsFirewallTests();
                    }
                }
            }

        /// <summary>
        /// Used when exceptions were not allowed at all: exceptions are allowed first, then Evrotec
        /// is authorized.
        /// </summary>
        private void WindowsFirewall_AllowExceptonsAndAuthorizeEvrotec()
            {
            if (m_fwt != null)
                {
                m_fwt.AllowExceptionsInWindowsFirewall();
                m_fwt.AuthorizeEvrotecInWindowsFirewall();
                }
            }

        private void WindowsFirewall_AuthorizeEvrotec()
            {
            if (m_fwt != null)
                {
                m_fwt.AuthorizeEvrotecInWindowsFirewall();
                }
            }

        private void OnInitialNonWindowsFirewallTestEvent(Object sender, CFirewallTest.NonWindowsFirewallTestEventArgs e)
            {
            // One-shot like the Windows handler. Success marks the tests passed. Failed builds a
            // log message from each blocking flag in the results and from the blocking programs'
            // names. Any other event type leaves both flags unchanged, so the complete flag stays
            // false.
            if (m_fwt != null)
                {
                m_fwt.OnNonWindowsFirewallTestEvent -= new CFirewallTest.NonWindowsFirewallTestEventHandler(this.OnInitialNonWindowsFirewallTestEvent);
                }

            if (e.EventType == CFirewallTest.NonWindowsFirewallTestEventArgs.EventTypes.Success)
                {
                G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW, Non-Windows firewall tests passed"), false);
                m_bNonWindowsFirewallTestComplete = true;
                m_bNonWindowsFirewallTestPassed = true;
                }
            else if (e.EventType == CFirewallTest.NonWindowsFirewallTestEventArgs.EventTypes.Failed)
                {
                // Example: XMPP and TCP blocked and only port 67 blocked gives the failure text
                // followed by the XMPP, TCP and DHCP67 fragments, then each blocker program name
                // followed by ", ".
                String strFailureInfo = FirstRunWizardResources.FRW_WizardForm_FirewallFailures;
                if (m_fwt != null)
                    {
                    if (m_fwt.FwTestResults.m_bFirewallBlockingXmpp) { strFailureInfo += FirstRunWizardResources.FRW_WizardForm_FirewallBlockingXMPP; }
                    if (m_fwt.FwTestResults.m_bFirewallBlockingTcp) { strFailureInfo += FirstRunWizardResources.FRW_WizardForm_FirewallBlockingTCP; }
                    if (m_fwt.FwTestResults.m_bFirewallBlockingUdpBroadcast) { strFailureInfo += FirstRunWizardResources.FRW_WizardForm_FirewallBlockingUDPBroadcast; }
                    if (m_fwt.FwTestResults.m_bFirewallBlockingUdpPointToPoint) { strFailureInfo += FirstRunWizardResources.FRW_WizardForm_FirewallBlockingUDP2P; }
                    if (m_fwt.FwTestResults.m_bFirewellBlockingUPnP) { strFailureInfo += FirstRunWizardResources.FRW_WizardForm_FirewallBlockingUPnP; }
                    // With both DHCP ports blocked, one combined fragment is used instead of two.
                    if ((m_fwt.FwTestResults.m_bFirewallBlockingDhcpPort67 == true) && (m_fwt.FwTestResults.m_bFirewallBlockingDhcpPort68 == true))
                        {
                        strFailureInfo += FirstRunWizardResources.FRW_WizardForm_FirewallBlockingDHCP;
                        }
                    else if (m_fwt.FwTestResults.m_bFirewallBlockingDhcpPort67 == true)
                        {
                        strFailureInfo += FirstRunWizardResources.FRW_WizardForm_FirewallBlockingDHCP67;
                        }
                    else if (m_fwt.FwTestResults.m_bFirewallBlockingDhcpPort68 == true)
                        {
                        strFailureInfo += FirstRunWizardResources.FRW_WizardForm_FirewallBlockingDHCP68;
                        }
                    if (m_fwt.FwTestResults.m_bFilterDetectedBadLayeredServiceProviders) { strFailureInfo += FirstRunWizardResources.FRW_WizardForm_FirewallContentFilter; }
                    List<CFirewallTest.BlockerInfo> BlockerInfoList = m_fwt.FwTestResults.m_BlockerInfo;
                    // Null entries in the blocker list are skipped.
                    foreach (CFirewallTest.BlockerInfo bi in BlockerInfoList)
                        {
                        if (bi != null)
                            {
                            strFailureInfo = strFailureInfo + bi.BlockerProgramName + ", ";
                            }
                        }
                    }

                G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRW, Non-Windows firewall, {0}", strFailureInfo), true);
                m_bNonWindowsFirewallTestComplete = true;
                m_bNonWindowsFirewallTestPassed = false;
                }
            }
        #endregion Firewall



        #region Navigation
        private Gui.Wizard.WizardPage GetBackPage()
            {
            // Maps the current page to the page Back should go to, or to null when Back is not
            // allowed; callers enable Back only for a non-null result. Most find-cameras pages go
            // back to GetConfig rather than to the page actually shown before them. The failure,
            // troubleshooting, support, conflict and password-mismatch pages, and any page not
            // listed in this chain, have no Back.
            Gui.Wizard.WizardPage NewBackPage = null;

            if (m_MyWizard.Page == m_wpWelcome)
                {
                NewBackPage = null;
                }
            else if (m_MyWizard.Page == m_wpSetupEvrotecVideoStorage)
                {
                NewBackPage = m_wpWelcome;
                }
            else if (m_MyWizard.Page == m_wpSetupRemoteViewing)
                {
                // When the wizard starts at remote viewing setup, no storage page lies behind it.
                if (m_wpFirstPageToShow == m_wpSetupRemoteViewing)
                    {
                    // not possible front here
                    NewBackPage = null;
                    }
                else
                    {
                    NewBackPage = m_wpSetupEvrotecVideoStorage;
                    }
                }

            else if (m_MyWizard.Page == m_wpRVUseExistingAccount)
                {
                NewBackPage = m_wpSetupRemoteViewing;
                }
            else if (m_MyWizard.Page == m_wpRVCreateNewAccount_P1)
                {
                NewBackPage = m_wpSetupRemoteViewing;
                }
            else if (m_MyWizard.Page == m_wpRVCreateNewAccount_P2)
                {
                NewBackPage = m_wpRVCreateNewAccount_P1;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_GetConfig)
                {
                // In find-cameras-only mode GetConfig is the first page, so it has no Back.
                if (bRunningFindMyCamerasOnly)
                    {
                    NewBackPage = null;
                    }
                else
                    {
                    NewBackPage = m_wpSetupRemoteViewing;
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_PlugInUSBReminder)
                {
                NewBackPage = m_wpFindMyCameras_GetConfig;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_PlugInCamerasReminder)
                {
                NewBackPage = m_wpFindMyCameras_GetConfig;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_ComputerSetup)
                {
                NewBackPage = m_wpFindMyCameras_GetConfig;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_SearchForCameras)
                {
                NewBackPage = m_wpFindMyCameras_GetConfig;
                }
            else if (m_MyWizard.Page == m_wpNameMyCameras)
                {
                NewBackPage = m_wpFindMyCameras_GetConfig;
                }
            else if (m_MyWizard.Page == m_wpFinish)
                {
                // The finish page uses PrevPage, the page it was entered from. Storage, welcome
                // and naming pages return there directly; any remote viewing page returns to the
                // remote viewing choice page; anything else, such as a failure or troubleshooting
                // page, returns to GetConfig. With no PrevPage, Back is disabled.
                if (m_MyWizard.PrevPage != null)
                    {
                    if ((m_MyWizard.PrevPage == m_wpSetupEvrotecVideoStorage) ||
                        (m_MyWizard.PrevPage == m_wpWelcome) ||
                        (m_MyWizard.PrevPage == m_wpNameMyCameras))
                        {
                        NewBackPage = m_MyWizard.PrevPage;
                        }
                    else if ((m_MyWizard.PrevPage == m_wpSetupRemoteViewing) ||
                        (m_MyWizard.PrevPage == m_wpRVUseExistingAccount) ||
                        (m_MyWizard.PrevPage == m_wpRVCreateNewAccount_P1) ||
                        (m_MyWizard.PrevPage == m_wpRVCreateNewAccount_P2))
                        {
                        NewBackPage = m_wpSetupRemoteViewing;
                        }
                    else
                        {
                        NewBackPage = m_wpFindMyCameras_GetConfig;
                        }
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_FirewallFailure)
                {
                NewBackPage = null;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_MultipleHomePlugDevices)
                {
                NewBackPage = m_wpFindMyCameras_GetConfig;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_USBFailure)
                {
                NewBackPage = m_wpFindMyCameras_GetConfig;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_PowerBridgeFailure)
                {
                NewBackPage = m_wpFindMyCameras_GetConfig;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_Troubleshooting_1)
                {
                NewBackPage = null;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_Troubleshooting_2)
                {
                NewBackPage = null;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_Support)
                {
                NewBackPage = null;
                }
            else if (m_MyWizard.Page == m_wpConflictingAdapter)
                {
                NewBackPage = null;
                }
            else if (m_MyWizard.Page == m_wpUsbPasswordMismatch)
                {
                NewBackPage = null;
                }

            return NewBackPage;
            }


        private Gui.Wizard.WizardPage GetNextPage()
            {
            // Maps the current page to the next page, reading radio buttons, G.CameraMgr counts,
            // the discovery phase and the adapter password check; null means there is no next
            // page, and callers then leave e.Page unchanged. Some branches have side effects:
            // reading bShowPlugInUsbReminderPage checks the USB cable, and the computer-setup and
            // password-mismatch branches query the local adapter password.
            Gui.Wizard.WizardPage NewNextPage = null;

            if (m_MyWizard.Page == m_wpWelcome)
                {
                NewNextPage = m_wpSetupEvrotecVideoStorage;
                }
            else if (m_MyWizard.Page == m_wpSetupEvrotecVideoStorage)
                {
                NewNextPage = m_wpSetupRemoteViewing;
                }
            else if (m_MyWizard.Page == m_wpSetupRemoteViewing)
                {
                // Example: "set up later" when the wizard began at remote viewing goes straight to
                // Finish; in the full flow it goes on to camera configuration. With none of the
                // three radio buttons checked, the result is null.
                if (m_RadioButton_RVSetupLater.Checked)
                    {
                    if (m_wpFirstPageToShow == m_wpSetupRemoteViewing)
                        {
                        NewNextPage = m_wpFinish;
                        }
                    else
                        {
                        NewNextPage = m_wpFindMyCameras_GetConfig;
                        }
                    }
                else if (m_RadioButton_RVUseExistingAccount.Checked)
                    {
                    NewNextPage = m_wpRVUseExistingAccount;
                    }
                else if (m_RadioButton_RVSetupNewAccount.Checked)
                    {
                    NewNextPage = m_wpRVCreateNewAccount_P1;
                    }
                }
            else if (m_MyWizard.Page == m_wpRVUseExistingAccount)
                {
                // The existing-account and new-account paths end the same way: Finish when remote
                // viewing was the first page, otherwise camera configuration.
                if (m_wpFirstPageToShow == m_wpSetupRemoteViewing)
                    {
                    NewNextPage = m_wpFinish;
                    }
                else
                    {
                    NewNextPage = m_wpFindMyCameras_GetConfig;
                    }
                }
            else if (m_MyWizard.Page == m_wpRVCreateNewAccount_P1)
                {
                NewNextPage = m_wpRVCreateNewAccount_P2;
                }
            else if (m_MyWizard.Page == m_wpRVCreateNewAccount_P2)
                {
                if (m_wpFirstPageToShow == m_wpSetupRemoteViewing)
                    {
                    NewNextPage = m_wpFinish;
                    }
                else
                    {
                    NewNextPage = m_wpFindMyCameras_GetConfig;
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_GetConfig)
                {
                // Example: with LAN selected both reminder properties are false, so GetConfig goes
                // straight to computer setup. A USB connection with no USB camera and no cable
                // shows the USB reminder first.
                if (bShowPlugInUsbReminderPage == true)
                    {
                    NewNextPage = m_wpFindMyCameras_PlugInUSBReminder;
                    }
                else if (bShowPlugInCamerasReminderPage == true)
                    {
                    NewNextPage = m_wpFindMyCameras_PlugInCamerasReminder;
                    }
                else
                    {
                    NewNextPage = m_wpFindMyCameras_ComputerSetup;
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_PlugInUSBReminder)
                {
                if (bShowPlugInCamerasReminderPage == true)
                    {
                    NewNextPage = m_wpFindMyCameras_PlugInCamerasReminder;
                    }
                else
                    {
                    NewNextPage = m_wpFindMyCameras_ComputerSetup;
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_PlugInCamerasReminder)
                {
                NewNextPage = m_wpFindMyCameras_ComputerSetup;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_ComputerSetup)
                {
                // Only the USB connection checks the adapter password; other connections go
                // straight to the search.
                if (m_RadioButton_Connection_SyriRenUSB.Checked == true)
                    {
                    CPassword Password = G.Password;
                    // A Mismatch result goes to the password mismatch page; any other result goes
                    // on to the search.
                    CPassword.LocalAdapterPasswordMatchResult PasswordMatchesLocalAdapter = Password.UserPasswordMatchesLocalAdapterPassword();
                    if (PasswordMatchesLocalAdapter == CPassword.LocalAdapterPasswordMatchResult.Mismatch)
                        {
                        NewNextPage = m_wpUsbPasswordMismatch;
                        }
                    else
                        {
                        NewNextPage = m_wpFindMyCameras_SearchForCameras;
                        }
                    }
                else
                    {
                    NewNextPage = m_wpFindMyCameras_SearchForCameras;
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_SearchForCameras)
                {
                // Example: 3 expected and 3 detected goes to naming. With 2 of 3, the result
                // depends on the discovery phase, and a phase not listed here gives null.
                if (G.CameraMgr.u8NumCameras_Detected >= G.CameraMgr.u8NumCamerasExpected)
                    {
                    NewNextPage = m_wpNameMyCameras;
                    }
                else
                    {
                    // With phase None the search page is its own next page, so Next searches
                    // again.
                    if (m_CameraDiscoveryPhase == CameraDiscoveryPhase.None)
                        {
                        NewNextPage = m_wpFindMyCameras_SearchForCameras;
                        }
                    else if (m_CameraDiscoveryPhase == CameraDiscoveryPhase.Troubleshooting_1)
                        {
                        NewNextPage = m_wpFindMyCameras_Troubleshooting_1;
                        }
                    else if (m_CameraDiscoveryPhase == CameraDiscoveryPhase.Troubleshooting_2)
                        {
                        NewNextPage = m_wpFindMyCameras_Troubleshooting_2;
                        }
                    else if (m_CameraDiscoveryPhase == CameraDiscoveryPhase.Support)
                        {
                        NewNextPage = m_wpFindMyCameras_Support;
                        }
                    }
                }
            else if (m_MyWizard.Page == m_wpNameMyCameras)
                {
                NewNextPage = m_wpFinish;
                }
            else if (m_MyWizard.Page == m_wpFinish)
                {
                NewNextPage = null;
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_FirewallFailure)
                {
                // "Never mind" goes to Finish. Otherwise the wizard returns to the remote viewing
                // page if the failure page was entered from there, or else to computer setup to
                // test again.
                if (m_RadioButton_FirewallFailure_NeverMind.Checked)
                    {
                    NewNextPage = m_wpFinish;
                    }
                else
                    {
                    if (m_MyWizard.PrevPage == m_wpSetupRemoteViewing)
                        {
                        NewNextPage = m_wpSetupRemoteViewing;
                        }
                    else
                        {
                        NewNextPage = m_wpFindMyCameras_ComputerSetup;
                        }
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_MultipleHomePlugDevices)
                {
                // The three failure pages share one rule: "test again" returns to computer setup,
                // and any other choice ends at Finish.
                if (m_RadioButton_MultipleHomePlugDevices_TestAgain.Checked)
                    {
                    NewNextPage = m_wpFindMyCameras_ComputerSetup;
                    }
                else
                    {
                    NewNextPage = m_wpFinish;
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_USBFailure)
                {
                if (m_RadioButton_USBFailure_TestAgain.Checked)
                    {
                    NewNextPage = m_wpFindMyCameras_ComputerSetup;
                    }
                else
                    {
                    NewNextPage = m_wpFinish;
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_PowerBridgeFailure)
                {
                if (m_RadioButton_PowerBridgeFailure_TestAgain.Checked)
                    {
                    NewNextPage = m_wpFindMyCameras_ComputerSetup;
                    }
                else
                    {
                    NewNextPage = m_wpFinish;
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_Troubleshooting_1)
                {
                if (m_RadioButton_CameraTroubleshooting1_SearchAgain.Checked)
                    {
                    NewNextPage = m_wpFindMyCameras_SearchForCameras;
                    }
                else
                    {
                    // Giving up on troubleshooting still leads to naming any cameras that were
                    // found; with none, both modes go to Finish.
                    if (G.CameraMgr.u8NumCameras_Detected > 0)
                        {
                        NewNextPage = m_wpNameMyCameras;
                        }
                    else
                        {
                        if (bRunningFindMyCamerasOnly)
                            {
                            NewNextPage = m_wpFinish;
                            }
                        else
                            {
                            NewNextPage = m_wpFinish;
                            }
                        }
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_Troubleshooting_2)
                {
                if (m_RadioButton_CameraTroubleshooting2_SearchAgain.Checked)
                    {
                    NewNextPage = m_wpFindMyCameras_SearchForCameras;
                    }
                else
                    {
                    if (G.CameraMgr.u8NumCameras_Detected > 0)
                        {
                        NewNextPage = m_wpNameMyCameras;
                        }
                    else
                        {
                        if (bRunningFindMyCamerasOnly)
                            {
                            NewNextPage = m_wpFinish;
                            }
                        else
                            {
                            NewNextPage = m_wpFinish;
                            }
                        }
                    }
                }
            else if (m_MyWizard.Page == m_wpFindMyCameras_Support)
                {
                NewNextPage = m_wpFinish;
                }
            else if (m_MyWizard.Page == m_wpConflictingAdapter)
                {
                // Although this page has no Back, Next restarts camera configuration from
                // GetConfig.
                NewNextPage = m_wpFindMyCameras_GetConfig;                
                }
            else if (m_MyWizard.Page == m_wpUsbPasswordMismatch)
                {
                // The password is checked again each time Next is pressed here: still mismatched
                // goes back to computer setup, otherwise on to the search.
                CPassword.LocalAdapterPasswordMatchResult PasswordMatchesLocalAdapter = G.Password.UserPasswordMatchesLocalAdapterPassword();
                if (PasswordMatchesLocalAdapter == CPassword.LocalAdapterPasswordMatchResult.Mismatch)
                    {
                    NewNextPage = m_wpFindMyCameras_ComputerSetup;
                    }
                else
                    {
                    NewNextPage = m_wpFindMyCameras_SearchForCameras;
                    }
                }

            return NewNextPage;
            }

        /// <summary>
        /// Welcome never has Back; the button is disabled on show in both directions.
        /// </summary>
        private void m_wpWelcome_ShowFromNext(object sender, EventArgs e)
            {
            EnableBackButton_ThreadSafe(false);
            }

        private void m_wpWelcome_ShowFromBack(object sender, EventArgs e)
            {
            EnableBackButton_ThreadSafe(false);
            }

        private void m_wpWelcome_VisibleChanged(object sender, EventArgs e)
            {
            // Also disabled whenever the welcome page becomes visible, so Back stays off while it
            // is on screen.
            if (m_wpWelcome.Visible == true)
                {
                EnableBackButton_ThreadSafe(false);
                }
            }
        #endregion Navigation
        }
    }
