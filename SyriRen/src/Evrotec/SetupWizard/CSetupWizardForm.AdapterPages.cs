/*
 * Runs several pages of a Windows Forms setup wizard, and its closing. On the password-mismatch
 * page, Next checks and confirms the new password and starts the password change. It then waits
 * for either the PasswordChanged event or a 10-second timer, whichever comes first, to restore the
 * cursor and Next button and move to a page. The conflicting-adapter page lists adapters holding
 * 169.254 addresses and turns one phrase of its text into a help link. Page changes raised off the
 * UI thread are marshalled back before tooltips are hidden, and FormClosing saves state, raises
 * the close event with the wizard type and sets DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using Microsoft.Win32;
using Syriren.Core;
using SyriRen.Evrotec.FirstRunWizard;
using SyriRen.Evrotec.Properties;


namespace SyriRen.Evrotec.SetupWizard
{
    public partial class CSetupWizardForm : Form
    {
        /// <summary>
        /// 200000 milliseconds, that is 200 seconds.
        /// </summary>
        int m_s32TooltipTime_Msec = 200000;

        /// <summary>
        /// Runs when the user presses Next on the password-mismatch page; every failure path clears
        /// both boxes and keeps the wizard on this page.
        /// </summary>
        void m_wpUsbPasswordMismatch_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
        {
            #region Perform tasks responsible to DO for this Page and Next Gui.Wizard.Page combination

            // Leading and trailing spaces are dropped before any check, so "  abcd  " is judged
            // and stored as "abcd"; the confirm box is trimmed the same way before comparing.
            string sNewPassword = m_TextBox_NewUsbPassword.Text.Trim();

            // SetUserPassword() takes care of migrating the password.
            if (!G.Password.CheckForValidLength(sNewPassword))
            {
                // The message shows the allowed length range from C.s16PwdLen_Min and
                // C.s16PwdLen_Max, so the user sees the limits that the length check applies.
                System.Windows.Forms.MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture,
                                                                         Evrotec.Properties.Resources.
                                                                           InvalidPassword_Suggest, C.s16PwdLen_Min,
                                                                         C.s16PwdLen_Max),
                                                     Evrotec.Properties.Resources.InvalidPassword_Title,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);
                m_TextBox_NewUsbPassword.Text = string.Empty;
                m_TextBox_NewUsbPasswordConfirm.Text = string.Empty;
                m_TextBox_NewUsbPassword.Focus();
                // Setting the target page to the current page keeps the wizard here instead of
                // advancing.
                e.Page = m_MyWizard.Page;
                return;
            }


            string sNewPasswordConfirm = m_TextBox_NewUsbPasswordConfirm.Text.Trim();
            // The comparison is ordinal and case-sensitive, so "Abc1" and "abc1" count as a
            // mismatch.
            if (sNewPassword != sNewPasswordConfirm)
            {
                System.Windows.Forms.MessageBox.Show(this, FirstRunWizardResources.FRW_PasswordMissMatch_Msg,
                    FirstRunWizardResources.FRW_PasswordMissMatch_Title,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
                m_TextBox_NewUsbPassword.Text = string.Empty;
                m_TextBox_NewUsbPasswordConfirm.Text = string.Empty;
                m_TextBox_NewUsbPassword.Focus();
                e.Page = m_MyWizard.Page;
                return;
            }


            // Next stays disabled and the cursor stays busy until one of the two wait handlers
            // below restores them.
            EnableNextButton_ThreadSafe(false);
            ChangeCursor_ThreadSafe(Cursors.WaitCursor);

            /* Don't call MessageBox.Show here since it would cause a deadlock in the last page: the event is fired on a background thread,
             * hence the main thread would be blocked as well.
             */


            // 10000 milliseconds is a 10-second fallback in case PasswordChanged never arrives.
            WaitResetMismatchPasswordTimer = new System.Timers.Timer(10000);
            // With SynchronizingObject set to the form, Elapsed is raised on the UI thread rather
            // than on a thread-pool thread.
            WaitResetMismatchPasswordTimer.SynchronizingObject = this;
            WaitResetMismatchPasswordTimer.Elapsed += new System.Timers.ElapsedEventHandler(WaitResetMismatchPasswordTimedEvent);
            // AutoReset false makes the timer fire once only.
            WaitResetMismatchPasswordTimer.AutoReset = false;
            WaitResetMismatchPasswordTimer.Enabled = true;
            WaitResetMismatchPasswordTimer.Start();

            G.Password.PasswordChanged += new SyriRen.Evrotec.CPassword.PasswordChangedEventHandler(WaitResetMismatchPasswordCompleteEvent);
            bool bSendEncryptedUdp = true;
            bool bAssumeRemoteCams = false;
            SetPasswordModes sChangingPasswordMode = SetPasswordModes.NormalPasswordChange;
            // The flag is set before SetUserPassword starts, so a mismatch seen again during or
            // after the change can set it back.
            G.BkgdErrorChecker.bLocalAdapterPasswordMatch = true; //Regardless, reset the flag to see if we need to display the message box.
            G.Password.SetUserPassword(sNewPassword, bSendEncryptedUdp, sChangingPasswordMode, bAssumeRemoteCams);

            // The wizard stays on this page for now; navigation happens later from
            // WaitResetMismatchPasswordCompleteEvent or WaitResetMismatchPasswordTimedEvent.
            e.Page = m_MyWizard.Page;

            #endregion
        }

        /// <summary>
        /// Coming back to the page gets exactly the same setup as arriving from the previous page.
        /// </summary>
        void m_wpUsbPasswordMismatch_ShowFromBack(object sender, EventArgs e)
        {
            #region Perform Page Setup tasks that the Page should do *EVERY* time the user arrives at this page regardless of "How" the user arrived at this page.

            m_wpUsbPasswordMismatch_ShowFromNext(sender, e);

            #endregion
        }

        void m_wpUsbPasswordMismatch_ShowFromNext(object sender, EventArgs e)
        {
            #region Perform Page Setup tasks that the Page should do *EVERY* time the user arrives at this page regardless of "How" the user arrived at this page.

            // Back and Next are enabled only when a neighbouring page exists in that direction.
            EnableBackButton_ThreadSafe(GetBackPage() != null);
            EnableNextButton_ThreadSafe(GetNextPage() != null);
            m_MyWizard.btnNext.Text = Resources.WizardNext;

            // Both boxes are emptied on every arrival, so a password typed on an earlier visit is
            // never carried over.
            m_TextBox_NewUsbPassword.Text = string.Empty;
            m_TextBox_NewUsbPasswordConfirm.Text = string.Empty;
            m_TextBox_NewUsbPassword.Focus();

            #endregion
        }

        void m_TextBox_NewUsbPassword_Leave(object sender, EventArgs e)
        {
        }

        void m_TextBox_NewUsbPasswordConfirm_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Takes the wait timer from its field and stops and disposes it; returns false when it was
        /// already taken (the other wait handler, or the form's closing, ran first).
        /// </summary>
        bool StopWaitResetMismatchPasswordTimer()
        {
            System.Timers.Timer timer;
            lock (m_Lock_WaitResetMismatchPassword)
            {
                timer = WaitResetMismatchPasswordTimer;
                WaitResetMismatchPasswordTimer = null;
            }
            if (timer == null)
                return false;
            timer.Stop();
            timer.Dispose();
            return true;
        }

        /// <summary>
        /// In the last step (m_wpUsbPasswordMismatch_CloseFromNext), Cursor = Wait and the Next button is disabled; wait until resetting everything
        /// completes in order to proceed to the next page.
        /// </summary>
        void WaitResetMismatchPasswordTimedEvent(Object source, ElapsedEventArgs e)
        {
            // Both wait handlers do the same teardown; whichever runs second finds the field
            // already null and returns without navigating.
            if (!StopWaitResetMismatchPasswordTimer())
                return;

            // Just in case, we cannot unregister in the callback function.
            G.Password.PasswordChanged -= new SyriRen.Evrotec.CPassword.PasswordChangedEventHandler(WaitResetMismatchPasswordCompleteEvent);

            // The timeout path does not know how the change ended, so it goes to the ordinary next
            // page rather than choosing by status.
            Gui.Wizard.WizardPage pageNext = GetNextPage();

            // Regardless, go back to the original value.
            EnableNextButton_ThreadSafe(true);
            ChangeCursor_ThreadSafe(Cursors.Default);

            if (pageNext != null)
                NextTo_ThreadSafe(pageNext);
        }

        /// <summary>
        /// Handles PasswordChanged: Success leads to the camera search page, and any other status
        /// leads to the computer setup page.
        /// </summary>
        void WaitResetMismatchPasswordCompleteEvent(object sender, SyriRen.Evrotec.CPassword.PasswordChangedEventArgs e)
        {
            if (!StopWaitResetMismatchPasswordTimer())
                return;

            // Just in case, we cannot unregister in the callback function.
            G.Password.PasswordChanged -= new SyriRen.Evrotec.CPassword.PasswordChangedEventHandler(WaitResetMismatchPasswordCompleteEvent);

            // Regardless, go back to the original value.
            ChangeCursor_ThreadSafe(Cursors.Default);
            EnableNextButton_ThreadSafe(true);

            // Synchronize the UI thread (and get the control values) with the background thread (through the thread-cross handling).
            if (e.ChangeStatus == SyriRen.Evrotec.CPassword.PasswordChangedEventArgs.Status.Success)
                NextTo_ThreadSafe(m_wpFindMyCameras_SearchForCameras);
            else
                NextTo_ThreadSafe(m_wpFindMyCameras_ComputerSetup);
        }

        /// <summary>
        /// Restores the cursor and goes to GetBackPage() when it returns a page; otherwise e.Page
        /// is left as the wizard set it.
        /// </summary>
        void m_wpConflictingAdapter_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            #region Perform tasks responsible to DO for this Page and Next Gui.Wizard.Page combination
            ChangeCursor_ThreadSafe(Cursors.Default);

            Gui.Wizard.WizardPage pageBack = GetBackPage();
            if (pageBack != null)
                e.Page = pageBack;

            #endregion
        }

        void m_wpConflictingAdapter_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
        {
            // Remembers whether the user chose to ignore the problem so that later checks can skip
            // the adapter test.
            m_bSkipConflictingAdaptersTest = m_RadioButton_ConflictingAdapters_IgnoreProblem.Checked;
            ChangeCursor_ThreadSafe(Cursors.Default);

            Gui.Wizard.WizardPage pageNext = GetNextPage();
            if (pageNext != null)
                e.Page = pageNext;
        }

        void m_wpConflictingAdapter_ShowFromBack(object sender, EventArgs e)
        {
            #region Perform Page Setup tasks that the Page should do *EVERY* time the user arrives at this page regardless of "How" the user arrived at this page.

            // Arriving from either direction rebuilds the adapter list, so it always reflects the
            // current network state.
            m_wpConflictingAdapter_ShowFromNext(sender, e);

            #endregion
        }

        void m_wpConflictingAdapter_ShowFromNext(object sender, EventArgs e)
        {
            #region Perform Page Setup tasks that the Page should do *EVERY* time the user arrives at this page regardless of "How" the user arrived at this page.

            EnableBackButton_ThreadSafe(GetBackPage() != null);
            EnableNextButton_ThreadSafe(GetNextPage() != null);
            m_MyWizard.btnNext.Text = Resources.WizardNext;


            // Null entries are skipped because Get169AdapterNames leaves unused array slots empty.
            string[] listConflicting169Adapter = Get169AdapterNames();
            string sTemp = string.Empty;
            if (listConflicting169Adapter != null)
                for (int i = 0; i < listConflicting169Adapter.Length; i++)
                    if (listConflicting169Adapter[i] != null)
                        sTemp += listConflicting169Adapter[i] + Environment.NewLine;

            string sConflictingAdapters = string.Empty;
            // The joined adapter lines, one per line, fill the single placeholder in the resource
            // text.
            sConflictingAdapters += string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_ConflictingAdapter_Text,
                                                  sTemp);


            m_LinkLabel_ConflictingAdapter_Instructions.Text = sConflictingAdapters;
            // If the phrase starts at index 40 and has 10 characters, only characters 40 to 49 of
            // the label become the clickable link.
            int iLinkIndex = sConflictingAdapters.IndexOf(FirstRunWizardResources.FRW_ConflictingAdapter_Text_PhraseForLink);
            if (iLinkIndex >= 0)
                m_LinkLabel_ConflictingAdapter_Instructions.LinkArea = new LinkArea(iLinkIndex,
                                                                                    FirstRunWizardResources.FRW_ConflictingAdapter_Text_PhraseForLink.Length);
            else
            {
                // When the translated text lacks the phrase, a log entry records both strings and
                // the whole label is made the link, so the help topic stays reachable.
                G.MsgToEventLog(
                    string.Format(CultureInfo.InvariantCulture, "Link text not found in LinkLabel{0}    Label Text = \"{1}\"{2}    Link Text = \"{3}\"", Environment.NewLine,
                        m_LinkLabel_ConflictingAdapter_Instructions.Text, Environment.NewLine,
                        FirstRunWizardResources.FRW_ConflictingAdapter_Text_PhraseForLink), true);
                m_LinkLabel_ConflictingAdapter_Instructions.LinkArea = new LinkArea(0,
                                                                                    m_LinkLabel_ConflictingAdapter_Instructions.Text.Length);
            }

            #endregion
        }

        
        /// <summary>
        /// Returns an array with at least one slot per network interface, filled from the front;
        /// slots with no match stay null.
        /// </summary>
        string[] Get169AdapterNames()
        {
            NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            string[] list169AdapterNames = new string[allNetworkInterfaces.Length];
            int iIndex = 0;
            foreach (NetworkInterface adapter in allNetworkInterfaces)
            {
                // Over 25 characters the text is cut to its first 25 and "..." is added, so a
                // 30-character name becomes 28 characters; a null value becomes the
                // unknown-adapter text.
                string sAdapterDescription = adapter.Description;
                if (sAdapterDescription != null)
                {
                    //MAPPING: Refer to EUDoc_PopupWin7RVFW(Mantis #17257) Item 7
                    if (sAdapterDescription.Length > 25)
                        sAdapterDescription = sAdapterDescription.Substring(0, 25) + "...";
                }
                else
                    sAdapterDescription = FirstRunWizardResources.FRW_ConflictingAdapter_UnknownNicName;


                string sAdapterName = adapter.Name;
                if (sAdapterName != null)
                {
                    //MAPPING: Refer to EUDoc_PopupWin7RVFW(Mantis #17257) Item 7
                    if (sAdapterName.Length > 25)
                        sAdapterName = sAdapterName.Substring(0, 25) + "...";
                }
                else
                    sAdapterName = FirstRunWizardResources.FRW_ConflictingAdapter_UnknownNicName;


                // Every unicast address of the adapter is checked, so one adapter can add more
                // than one line.
                IPInterfaceProperties adapterProperties = adapter.GetIPProperties();
                foreach (UnicastIPAddressInformation ip in adapterProperties.UnicastAddresses)
                {
                    string sIpAddress = ip.Address.ToString();

                    // The 169.254 prefix is the link-local range a host assigns itself when no
                    // address is given to it; adapters for which the CCamMaint check returns true
                    // are left out.
                    if ((sIpAddress.StartsWith("169.254", true, CultureInfo.InvariantCulture))
                        && !CCamMaint.IsIntellonUSB(adapter.Id))
                    {
                        if (iIndex >= list169AdapterNames.Length)
                            Array.Resize(ref list169AdapterNames, iIndex + 1);
                        // Each entry pairs the shortened adapter name with the address through the
                        // SetIP resource format.
                        list169AdapterNames[iIndex++] =
                            string.Format(CultureInfo.CurrentCulture,
                                          FirstRunWizardResources.FRW_ConflictingAdapter_SetIP, sAdapterName,
                                          sIpAddress);
                    }
                }
            }

            return list169AdapterNames;
        }

        /// <summary>
        /// The link on the conflicting-adapter page opens the main form's help topic for
        /// conflicting adapter addresses.
        /// </summary>
        void m_LinkLabel_ConflictingAdapter_Instructions_LinkClicked(object sender,
                                                                     LinkLabelLinkClickedEventArgs e)
        {
            CMainForm.HelpIds HelpTopicId = CMainForm.HelpIds.HID_AdapterConflictingIpAddress;

            G.MainForm.ShowHelp_TopicId(HelpTopicId);
        }

        public delegate void OnFirstRunWizardCloseEvent(object Sender, FrwCloseEventArgs e);
        private OnFirstRunWizardCloseEvent m_OnFirstRunWizardClose;
        private EventHandler m_OnChosenPathChanged;
        /// <summary>
        /// The Synchronized attribute makes add and remove lock on the form, so subscribers on
        /// different threads do not overwrite each other.
        /// </summary>
        public event OnFirstRunWizardCloseEvent OnFirstRunWizardClose
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnFirstRunWizardClose += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnFirstRunWizardClose -= value; }
        }

        private string m_RecommendedVideoDirectory = string.Empty;

        /// <summary>
        /// Same locked add and remove pattern as OnFirstRunWizardClose.
        /// </summary>
        private event EventHandler OnChosenPathChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnChosenPathChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnChosenPathChanged -= value; }
        }

        private Color PieColor_NonEvrotec = Color.LightSkyBlue;
        private Color PieColor_Evrotec_NoWarning = Color.Green;
        private Color PieColor_Evrotec_Warning = Color.OrangeRed;
        private Color PieColor_FreeSpace = Color.LightYellow;
        /// <summary>
        /// Sizes are in pixels, so the glyphs keep the same size whatever the screen DPI.
        /// </summary>
        private Font m_Font_GreenCheck = new Font("Marlett", 18, FontStyle.Regular, GraphicsUnit.Pixel);
        private Font m_Font_RedX = new Font("Marlett", 13, FontStyle.Regular, GraphicsUnit.Pixel);
        private Font m_Font_RightArrow = new Font("Marlett", 16, FontStyle.Regular, GraphicsUnit.Pixel);

    #region USB Problem Handling
        // Declare a "Lock" object.
        private Object m_Lock_UsbProblemDetected = new Object();
        private Object m_Lock_CheckConflicting169Adapters_NewThread = new Object();
        private Object m_Lock_WaitResetMismatchPassword = new Object();

        private byte m_u8NumDetected_Prev = 255;
        private byte m_u8NumExpected_Prev = 255;
        private int m_s32CurrentTest_CameraDiscovery_Prev = 255;
    #endregion USB Problem Handling


    #region Find My Cameras variables
        // Start event handlers here.

        // The OnChosenPathChanged event is used for handling any disk-space change in the Disk-Usage page.


        void PageChangingEventHandler(object sender, System.EventArgs e)
        {
            // The flag is set before the thread check, so it is already true by the time the
            // marshalled call runs.
            m_bProblemTooltip_FirstTimeOnPage = true;

            // When called off the UI thread, the handler queues itself onto the UI thread with
            // BeginInvoke, which does not block the caller, and returns.
            if (this.InvokeRequired)
            {
                EventHandler TempEventHandler = new EventHandler(PageChangingEventHandler);
                object[] passedParams = new object[2] { sender, e };
                this.BeginInvoke(TempEventHandler, passedParams);
                return;
            }

            HideAllTooltips();
        }

        private void HideAllTooltips()
        {
            // Only direct children of the current page are checked, and only controls that have a
            // problem tooltip are hidden.
            if (m_MyWizard.Page != null && m_MyWizard.Page.HasChildren)
            {
                foreach (Control control in m_MyWizard.Page.Controls)
                {
                    if (!string.IsNullOrEmpty(m_ToolTip_Problem.GetToolTip(control)))
                    {
                        m_ToolTip_Problem.Hide(control);
                    }
                }
            }
        }

        #region CSetupWizardForm Constructors
        public enum WizardPagesEnum
        {
            /// <summary>
            /// Any value without its own case, such as this one, falls into the default branch and
            /// runs the full wizard.
            /// </summary>
            wpOnlyCreateFromDesignSurface,
            wpSetupEvrotecVideoStorage,
            wpSetupRemoteViewing,

            wpRVCreateNewAccount,
            wpRVUseExistingAccount,

            wpFindMyCameras,
        }

        // Normal constructor.

        public CSetupWizardForm()
        {
            // A null first page means the full wizard, as bRunningFullWizard reads it.
            InitializeComponent();
            m_wpFirstPageToShow = null;
            m_bDiskPathInfoHasBeenSaved = false;
            AcceptButton = m_MyWizard.btnNext;
        }

        public CSetupWizardForm(WizardPagesEnum FirstPageToShow)
        {
            // During application shutdown the form is closed at once, before any controls are
            // created.
            if (G.bAppTerminating)
            {
                Close();
                return;
            }

            InitializeComponent();

            AcceptButton = m_MyWizard.btnNext;
            // Each value maps to the page the wizard opens on; the RV create-account value starts
            // at the first of its pages.
            switch ((WizardPagesEnum)FirstPageToShow)
            {
                case WizardPagesEnum.wpSetupEvrotecVideoStorage:
                    m_wpFirstPageToShow = m_wpSetupEvrotecVideoStorage;
                    break;

                case WizardPagesEnum.wpSetupRemoteViewing:
                    m_wpFirstPageToShow = m_wpSetupRemoteViewing;
                    break;

                case WizardPagesEnum.wpRVCreateNewAccount:
                    m_wpFirstPageToShow = m_wpRVCreateNewAccount_P1;
                    break;

                case WizardPagesEnum.wpRVUseExistingAccount:
                    m_wpFirstPageToShow = m_wpRVUseExistingAccount;
                    break;

                case WizardPagesEnum.wpFindMyCameras:
                    m_wpFirstPageToShow = m_wpFindMyCameras_GetConfig;
                    break;

                default:
                    m_wpFirstPageToShow = null;
                    break;
            }
        }
        #endregion CSetupWizardForm Constructors

        /// <summary>
        /// These three properties are derived from the page chosen in the constructor, so they stay
        /// correct only while m_wpFirstPageToShow is left unchanged.
        /// </summary>
        bool bRunningFullWizard
        {
            get { return (m_wpFirstPageToShow == null); }
        }

        bool bRunningFindMyCamerasOnly
        {
            get { return (m_wpFirstPageToShow == m_wpFindMyCameras_GetConfig); }
        }

        bool bRunningRemoteViewingSetupOnly
        {
            get { return (m_wpFirstPageToShow == m_wpSetupRemoteViewing); }
        }

        /// <summary>
        /// This Event happens when the user clicks the X or ALT-F4 to close the window.
        /// When we get this event, we want to make sure the user really wants to close the wizard.
        /// The user can still lose changes depending on what page he/she is on.
        /// </summary>
        private void CSetupWizardForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Do not let the user close the wizard while canceling is not allowed, unless on the last page.
            if (e.CloseReason == CloseReason.UserClosing &&
                (!m_MyWizard.CancelEnabled) &&
                (m_MyWizard.Page != m_wpFinish))
            {
                // Only a close by the user is blocked here; closes for other reasons, such as
                // shutdown, always go on to save state.
                e.Cancel = true;
                return;
            }

            bAllowAllDevicesWithDefaultPassword = false;

            // State is saved before the discovery handler is removed and before data is written,
            // so it is done even when the kill flag skips SaveDataToEvrotec.
            SaveState();


            // SyriRen: BZ #10734  START
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_AnyCameraDiscoveryStatusChanged);
            G.Password.PasswordChanged -= new SyriRen.Evrotec.CPassword.PasswordChangedEventHandler(WaitResetMismatchPasswordCompleteEvent);
            StopWaitResetMismatchPasswordTimer();
            // SyriRen: BZ #10734  END

            if (!m_bKillEvrotecOnExit)
                SaveDataToEvrotec();

            G.MainForm.bFirstRunWizardActive = false;
            // Listeners get a close event whose type tells the Find My Cameras run apart from the
            // full wizard run.
            if (bRunningFindMyCamerasOnly)
            {
                if (m_OnFirstRunWizardClose != null)
                    m_OnFirstRunWizardClose(this, new FrwCloseEventArgs(FrwCloseEventArgs.EventTypes.WizardType_FindMyCameras));

                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Find My Cameras Wizard closing"), false);
            }
            else
            {
                if (m_OnFirstRunWizardClose != null)
                    m_OnFirstRunWizardClose(this, new FrwCloseEventArgs(FrwCloseEventArgs.EventTypes.WizardType_FirstRunWizard));

                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "First Run Wizard closing"), false);
            }

            // The wizard counts as complete only once the user has gone past the disk-usage page,
            // however it was closed.
            if (G.MainForm != null && m_bUserAdvancedBeyondDiskUsagePage)
                G.MainForm.bFirstRunWizardComplete = true;

            G.MainForm.SaveState();

            // The kill flag gives Cancel; every other close gives OK.
            if (m_bKillEvrotecOnExit)
                DialogResult = DialogResult.Cancel;
            else
                DialogResult = DialogResult.OK;        // SyriRen: BZ #9890: Illegal Value error when trying to RE-lauch the wizard
        }
    #endregion Find My Cameras variables

        /// <summary>
        /// Releases the designer's components container and the glyph fonts before the base form
        /// releases itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Font_GreenCheck.Dispose();
                m_Font_RedX.Dispose();
                m_Font_RightArrow.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
