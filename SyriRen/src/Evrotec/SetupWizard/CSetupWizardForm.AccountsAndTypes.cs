/*
 * Enables the network adapter and handles the results of calls to the online account service.
 * Enabling tries a direct route first: WMI when elevated on Vista or later, or an adapter lookup
 * by index on earlier systems. Failing that, it falls back to an admin agent, looping while the
 * user agrees to grant privileges. The remote adapter web service is built once, and its two
 * events drive the account flow. Exception events reset the remote viewing pages and move the
 * wizard on. Create-account events are routed by type to the ticket, availability, creation and
 * validity handlers, which report back through the CreateAccountEventCallback_ delegates.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Globalization;
using System.Timers;
using SyriRen.Interop;
using SyriRen.PerformAdminAction;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.FirstRunWizard;
using SyriRen.Evrotec.RemoteServices;
using SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService;

using Gui.Wizard;

namespace SyriRen.Evrotec.SetupWizard
{
    public partial class CSetupWizardForm : System.Windows.Forms.Form
    {
        #region Utilities
        // This function is the biggie: Enable the adapter (if the right way)
        void Test_NetworkAdapterEnabled_EnableNIC()
        {
            // Set by every path that could not enable the adapter directly; when true, the admin
            // agent fallback below runs.
            bool bNeedPrivileges = false;

            if (UAC.IsVistaOrLater)
            {
                if (UAC.IsElevated())
                {
                    // Only attempted when already elevated. A false result is treated like missing
                    // rights and falls through to the admin agent.
                    bool bEnabled = CCamMaint.EnableUSB_Vista_UsingWMI(true);
                    if (!bEnabled)
                        bNeedPrivileges = true;
                }
                else
                {
                    bNeedPrivileges = true;
                }
            }
            else
            {
                if (UAC.IsElevated())
                {
                    string strDisplayName = null;
                    bool bIsEnabled = false;
                    bool bIsPlugged = false;
                    int s32Status = 0;
                    int s32AdapterIndex = -1;

                    // The lookup must supply a non-negative adapter index before the adapter can
                    // be enabled. A failed lookup, an index below zero and a failed enable each
                    // route to the admin agent.
                    if (CCamMaint.GetWiUsbInfo(out strDisplayName, out bIsEnabled, out bIsPlugged, out s32Status, out s32AdapterIndex) == false)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "FRW, GetWiUsbInfo call for enable adapter failed"), true);
                        bNeedPrivileges = true;
                    }
                    else
                    {
                        if (s32AdapterIndex < 0)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "FRW, ManageNetApapter didn't get right adapter index for enable adapter"), true);

                            bNeedPrivileges = true;
                        }
                        else
                        {
                            if (CCamMaint.ManageNetApapter(s32AdapterIndex, true) == false)
                            {
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                    "FRW, ManageNetAdapter call for re-enable adapter failed"), true);

                                bNeedPrivileges = true;
                            }
                        }
                    }
                    // Runs after the lookup whether or not it succeeded, so device info is
                    // released on every elevated pre-Vista path.
                    CCamMaint.ReleaseDeviceInfo();
                }
                else
                {
                    bNeedPrivileges = true;
                }
            }

            if (bNeedPrivileges)
            {
                string strMessage = FirstRunWizardResources.FRW_USBFailure_Msg;

                bool bMessageShown = true;

                // Repeats only through the NotGrantedAdminPrivileges case when the user answers
                // Yes. For example: the agent declines, the user says Yes, and the loop asks the
                // agent again. A No answer returns after the failure notice, and Success or any
                // other exit code ends the loop.
                while (bMessageShown)
                {
                    // This should only iterate once, unless the user hits no on the message                    
                    // dialog.  In this case, we'll need to prompt him again, giving him the chance                    
                    // to reconsider.
                    bMessageShown = false;

                    PerformAdminAction.ExitCodes ec = CIntellonUtils.GetAdminToEnableUSB(true);

                    switch (ec)
                    {
                        case PerformAdminAction.ExitCodes.Success:
                            {
                                // Success..Record for our debugging purposes
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                    "Enable USB adapter by admin agent succeeded"), false);
                                break;
                            }

                        case PerformAdminAction.ExitCodes.NotGrantedAdminPrivileges:
                            {
                                // No privileges..
                                // Ask him if he wants to use administrative privileges to proceed..
                                bMessageShown = true;

                                string strMessage1 = FirstRunWizardResources.FRW_USBFailure_Msg1;

                                // Ask the user if he wants to run as admin
                                DialogResult dr = G.MainForm.ShowModalMessageBox(strMessage1,
                                                     Properties.Resources.AdministratorPrivilegesRequired,
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Asterisk);

                                if (dr == DialogResult.No)
                                {
                                    // If he says no..display the error message notification then return                                   
                                    G.MainForm.ShowModalMessageBox(strMessage,
                                        FirstRunWizardResources.FRW_USBFailure_NoAdminRight_Title,
                                                     MessageBoxButtons.OK,
                                                     MessageBoxIcon.Asterisk);

                                    return;
                                }
                                break;
                            }


                        // Any other exit code is logged with its value, shown as an enable failure
                        // and handed to FailInEnableNIC. The loop then stops because bMessageShown
                        // stays false.
                        default:
                            {
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                    "Admin action to enable the USB adapter failed -- exitCode {0}", ec), true);

                                G.MainForm.ShowModalMessageBox(strMessage,
                                    FirstRunWizardResources.FRW_USBFailure_ErrorEnableUSB_Title,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);

                                FailInEnableNIC();

                                break;
                            }
                    }
                }
            }
        }


        #endregion
        #region RemoteServices glue - Account creation and ISP configuration

        // This function should be called once, and the object will be discarded
        // when the class goes out of scope
        private bool InstantiateRemoteAdapterWebService()
        {
            // Returns at once when the service already exists, so the handlers below are attached
            // only once and each event reaches them a single time.
            if (m_RemoteAdaptorWS != null)
                return true;        // Already done

            System.Reflection.Assembly me = System.Reflection.Assembly.GetExecutingAssembly();
            // The executing assembly's four version parts and the executable path are passed to
            // the service along with the site Guid.
            AssemblyName myName = me.GetName();

            // The Guid constructor throws FormatException if the site identifier string is not a
            // valid Guid, so that case surfaces to the caller rather than returning false.
            Guid siteId = new Guid(G.GetSiteGuid());

            // With UPnP NAT on, the auto start and end ports give the service a port range.
            // Otherwise the manual port is passed as both ends, a range of one port.
            if (G.RemoteViewing.EnableUPnPNAT)
            {
                m_RemoteAdaptorWS = new RemoteAdapterWS("SelneVik",
                                     "NotAPassword",
                                     siteId,
                                     G.RemoteViewing.RemoteViewingVideoPortAutoStart,
                                     G.RemoteViewing.RemoteViewingVideoPortAutoEnd,
                                     myName.Version.Major, myName.Version.Minor, myName.Version.Build,
                                     myName.Version.Revision, Application.ExecutablePath);
            }
            else
            {
                m_RemoteAdaptorWS = new RemoteAdapterWS("SelneVik",
                                     "NotAPassword",
                                     siteId,
                                     G.RemoteViewing.RemoteViewingVideoPortManual,
                                     G.RemoteViewing.RemoteViewingVideoPortManual,
                                     myName.Version.Major, myName.Version.Minor, myName.Version.Build,
                                     myName.Version.Revision, Application.ExecutablePath);
            }

            if (m_RemoteAdaptorWS == null)        // Should never happen
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "Failure in InstantiateRemoteAdapterWebService().\r\n  Guid {0}, Assembly Version: {1}, ",
                                siteId, myName.Version), true);
                return false;
            }

            // Register our callback for CreateAccount events
            m_RemoteAdaptorWS.CreateAccountEvent += new RemoteAdapterWS.CreateAccountEventHandler(m_RemoteAdaptorWS_CreateAccountEvent);
            // Exception events go to the handler that stops any wait timer and moves the wizard
            // off the remote viewing pages.
            m_RemoteAdaptorWS.ExceptionEvent += new RemoteAdapterWS.ExceptionEventHandler(m_RemoteAdaptorWS_ExceptionEvent);

            return true;
        }

        delegate void m_RemoteAdaptorWS_ExceptionEvent_Delegate(object sender, EventArgs e);

        /// <summary>
        /// Handles a failed contact with the online services, with the outcome set by the current
        /// choice and page. For an existing account on its page, or a new account on the initial or
        /// either create-account page, the wait timer is stopped and the user is told. On every
        /// path through the UI-thread branch, Back and Next are enabled and the wizard jumps to the
        /// finish page (remote viewing setup only) or the camera config page.
        /// </summary>
        void m_RemoteAdaptorWS_ExceptionEvent(object sender, EventArgs e)
        {
            // The service may raise this from another thread. Invoke re-enters this method on the
            // form's thread and blocks until it finishes, so every control access below happens on
            // the UI thread.
            if (this.InvokeRequired)
            {
                m_RemoteAdaptorWS_ExceptionEvent_Delegate d = new m_RemoteAdaptorWS_ExceptionEvent_Delegate(
                                                                    m_RemoteAdaptorWS_ExceptionEvent);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                if (m_RadioButton_RVUseExistingAccount.Checked && this.m_MyWizard.Page == m_wpRVUseExistingAccount)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "m_RemoteAdaptorWS_ExceptionEvent, unable to contact Online services to validate account credentials for existing account"), true);

                    // Relieve the timer
                    if (m_Timer_WaitingForRvServicesResult != null)
                    {
                        // Removing a new delegate instance works because delegates compare equal
                        // by target and method. The timer is then disposed and cleared so its
                        // Elapsed handler cannot fire after the error has been reported.
                        m_Timer_WaitingForRvServicesResult.Elapsed -= new ElapsedEventHandler(m_Timer_WaitingForRvServicesResult_UseExistingPage_Elapsed);
                        m_Timer_WaitingForRvServicesResult.Dispose();
                        m_Timer_WaitingForRvServicesResult = null;
                    }

                    // Show message box
                    StringBuilder strbld = new StringBuilder();
                    strbld.Append(FirstRunWizardResources.FRW_UnableToContactServer_ExistingAccount_Msg);

                    MessageBox.Show(this, strbld.ToString(), FirstRunWizardResources.FRW_UnableToContactServer_Title,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    m_bUserAdvancedBeyondRVSetupPages = true;   // Required because accessing the main form is SLOW, and the user may try to continue!
                }
                else
                {
                    if (m_RadioButton_RVSetupNewAccount.Checked)
                    {
                        if (m_MyWizard.Page == m_wpSetupRemoteViewing ||
                            m_MyWizard.Page == m_wpRVCreateNewAccount_P1 ||
                            m_MyWizard.Page == m_wpRVCreateNewAccount_P2)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "m_RemoteAdaptorWS_ExceptionEvent, unable to contact Online services before attempting to create new account"), true);

                            // Relieve the timer
                            if (m_Timer_WaitingForRvServicesResult != null)
                            {
                                // The new-account branch waits on a timer wired to the InitialPage
                                // handler, so that handler is the one detached here.
                                m_Timer_WaitingForRvServicesResult.Elapsed -= new ElapsedEventHandler(m_Timer_WaitingForRvServicesResult_InitialPage_Elapsed);
                                m_Timer_WaitingForRvServicesResult.Dispose();
                                m_Timer_WaitingForRvServicesResult = null;
                            }

                            // Show message box
                            StringBuilder strbld = new StringBuilder();
                            strbld.AppendFormat(FirstRunWizardResources.FRW_UnableToContactServer_NewAccount_Msg);

                            MessageBox.Show(this, strbld.ToString(), FirstRunWizardResources.FRW_UnableToContactServer_Title,
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);

                            m_bUserAdvancedBeyondRVSetupPages = true;   // Required because accessing the main form is SLOW, and the user may try to continue!
                            // All three choices are set so that only setting up later remains
                            // selected once the wizard moves on.
                            m_RadioButton_RVSetupLater.Checked = true;
                            m_RadioButton_RVSetupNewAccount.Checked = false;
                            m_RadioButton_RVUseExistingAccount.Checked = false;
                        }
                    }
                }

                // Reached even when neither branch above matched, so after any service exception
                // the wizard leaves the remote viewing pages.
                EnableBackButton_ThreadSafe(true);
                EnableNextButton_ThreadSafe(true);

                if (this.bRunningRemoteViewingSetupOnly)
                    NextTo_ThreadSafe(m_wpFinish);
                else
                    NextTo_ThreadSafe(m_wpFindMyCameras_GetConfig);
            }
        }

        /// <summary>
        /// Receives every result from the account service. A cancelled or failed call is reported
        /// only through the auth ticket callback with false, whatever operation it belonged to.
        /// Otherwise the event type picks the handler, and an unlisted type is ignored.
        /// </summary>
        void m_RemoteAdaptorWS_CreateAccountEvent(object sender, CreateAccountEventArgs e)
        {
            // The second argument marks the entry as an error whenever the call was cancelled or
            // carried an exception.
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                "FRW m_RemoteAdaptorWS_CreateAccountEvent callback received Result: {0}, EventType: {1}, Canceled: {2}, Error: {3}",
                e.Result, e.EventType, e.Canceled, e.Error), (e.Error != null || e.Canceled));

            if (e.Canceled)
            {
                // Callbacks are optional. When none is registered, the result is dropped without
                // notice.
                if (CreateAccountEventCallback_AuthTicket != null)
                    CreateAccountEventCallback_AuthTicket(false);
                return;
            }

            if (e.Error != null)
            {
                string msg = string.Format(CultureInfo.InvariantCulture,
                    "FRW failed to receive CreateAccount ticket.  Reason: {0}", e.Error.Message);

                G.MsgToEventLog(msg, true);

                if (CreateAccountEventCallback_AuthTicket != null)
                    CreateAccountEventCallback_AuthTicket(false);

                return;
            }

            switch (e.EventType)
            {
                case CreateAccountEventArgs.EventTypes.GetTicketResult:
                    // A ticket result is reported as true only for SUCCESS; any other result is
                    // logged and reported as false.
                    if (e.Result != AccountResponse.SUCCESS)
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "FRW failed to receive CreateAccount ticket"), true);

                    if (CreateAccountEventCallback_AuthTicket != null)
                        CreateAccountEventCallback_AuthTicket(e.Result == AccountResponse.SUCCESS);
                    break;

                case CreateAccountEventArgs.EventTypes.CheckIfAccountExistsResult:
                    AccountAvailability(e);
                    break;

                case CreateAccountEventArgs.EventTypes.CreateAccountResult:
                    AccountCreation(e);
                    break;

                case CreateAccountEventArgs.EventTypes.CheckIfValidCredentialsResult:
                    AccountValidity(e);
                    break;
            }
        }

        /// <summary>
        /// Maps credential checks to the validity callback: SUCCESS gives true,
        /// INVALID_SITE_CONFIGURATION gives false, and any other result invokes no callback.
        /// </summary>
        private void AccountValidity(CreateAccountEventArgs e)
        {
            switch (e.Result)
            {
                case AccountResponse.INVALID_SITE_CONFIGURATION:
                    if (CreateAccountEventCallback_AcctValidity != null)
                        CreateAccountEventCallback_AcctValidity(false);
                    break;
                case AccountResponse.SUCCESS:
                    if (CreateAccountEventCallback_AcctValidity != null)
                        CreateAccountEventCallback_AcctValidity(true);
                    break;
            }
        }

        /// <summary>
        /// Handles the create-account result. Input errors and ALREADY_EXISTS reset the retry count
        /// with no callback. NO_MATCH counts a retry and reports false. TICKET_EXPIRES counts a
        /// retry and requests a fresh ticket, whose result arrives later as a GetTicketResult
        /// event. SUCCESS copies the new account into the remote viewing settings.
        /// </summary>
        private void AccountCreation(CreateAccountEventArgs e)
        {
            string strMsg;
            switch (e.Result)
            {
                case AccountResponse.INVALID_EMAIL:
                case AccountResponse.SITENAME_TOO_SHORT:
                case AccountResponse.INVALID_CHARACTERS:
                case AccountResponse.VERIFYEMAIL_ARGUMENT_NULL:
                case AccountResponse.SERVERNAME_ARGUMENT_NULL:
                case AccountResponse.PASSWORD_ARGUMENT_NULL:
                case AccountResponse.EMAIL_ARGUMENT_NULL:
                    m_RetryCount = 0;
                    break;
                case AccountResponse.NO_MATCH:
                    m_RetryCount++;
                    if (CreateAccountEventCallback_AcctCreation != null)
                        CreateAccountEventCallback_AcctCreation(false);
                    break;
                case AccountResponse.ALREADY_EXISTS:
                    m_RetryCount = 0;
                    break;
                case AccountResponse.TICKET_EXPIRES:
                    m_RetryCount++;
                    m_RemoteAdaptorWS.GetAuthorizationTicket();
                    break;
                case AccountResponse.CHECK_EMAIL_NOT_VALID:
                    m_RetryCount++;
                    break;
                case AccountResponse.SUCCESS:
                    // The log entry carries the site name, email and enabled flag but not the
                    // password.
                    strMsg = string.Format(CultureInfo.InvariantCulture,
                        "FRW successfully created new RV account: Site {0}, User {1}, Enabled {2}",
                        m_TextBox_RV_NewAcct_SiteName.Text, m_TextBox_RV_NewAcct_EmailAddress.Text,
                        m_CheckBox_RV_NewAcct_EnableRV.Checked);

                    G.MsgToEventLog(strMsg, false);

                    m_RetryCount = 0;
                    // The settings are written and the success callback raised only when
                    // G.RemoteViewing exists. With it null, creation is logged but no callback is
                    // invoked.
                    if (G.RemoteViewing != null)
                    {
                        G.RemoteViewing.SiteName = m_TextBox_RV_NewAcct_SiteName.Text;
                        G.RemoteViewing.UserName = m_TextBox_RV_NewAcct_EmailAddress.Text;
                        G.RemoteViewing.Password = m_TextBox_RV_NewAcct_EnterPassword.Text;
                        G.RemoteViewing.Enabled = m_CheckBox_RV_NewAcct_EnableRV.Checked;

                        if (m_CheckBox_RV_NewAcct_EnableRV.Checked)
                        {
                            // Remote viewing starts right away only when the enable box on the
                            // new-account page is ticked.
                            G.RemoteViewing.StartRemoteViewing(0);
                        }

                        if (CreateAccountEventCallback_AcctCreation != null)
                            CreateAccountEventCallback_AcctCreation(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reports whether the chosen account is free. SUCCESS restores the default cursor, resets
        /// the retry count and reports true. ALREADY_EXISTS reports false. TICKET_EXPIRES requests
        /// a new ticket and waits for its event. Other results do nothing.
        /// </summary>
        private void AccountAvailability(CreateAccountEventArgs e)
        {
            switch (e.Result)
            {
                case AccountResponse.SUCCESS:
                    Cursor = Cursors.Default;
                    m_RetryCount = 0;
                    if (CreateAccountEventCallback_AcctAvailability != null)
                        CreateAccountEventCallback_AcctAvailability(true);
                    break;

                case AccountResponse.ALREADY_EXISTS:
                    if (CreateAccountEventCallback_AcctAvailability != null)
                        CreateAccountEventCallback_AcctAvailability(false);
                    break;

                case AccountResponse.TICKET_EXPIRES:
                    m_RetryCount++;
                    m_RemoteAdaptorWS.GetAuthorizationTicket();
                    break;
            }
        }
        #endregion
        #region Wizard helpers/support

        /// <summary>
        /// Serializable, so runtime serializers can write out and restore the whole set of wizard
        /// answers as one object, including the page to resume on.
        /// </summary>
        [Serializable()]
        private class Saved_Data
        {
            public string strVideoPath;
            /// <summary>
            /// Held as a 64-bit count of bytes, so quotas above Int32.MaxValue, about 2 GB, still
            /// fit.
            /// </summary>
            public Int64 s64Quota_Bytes;
            public string strRvChoice;
            public string strRV_NewAcct_FirstName;
            public string strRV_NewAcct_LastName;
            public string strRV_NewAcct_SiteName;
            public bool bRV_NewAcct_EnableRV;
            public bool bRV_NewAcct_CanContact;
            public string strRV_NewAcct_EmailAddress;
            public string strRV_NewAcct_ConfirmEmailAddress;
            public string strRV_NewAcct_SecretQuestion;
            public string strRV_NewAcct_SecretAnswer;
            public string strRV_ExistingAcct_EmailAddress;
            public string strRV_ExistingAcct_SiteName;
            public string strRV_ExistingAcct_Password;
            public bool bRVExistingAccount_EnableRV;
            public Int32 s32HowManyCameras;
            public CMainForm.NetworkConnectionTypes NetworkConnectionType;
            public WizardPagesEnum PageToStartOn;
        }

        /// <summary>
        /// Keys for persisted wizard values. Members take implicit values 0 to 16 in declaration
        /// order, so inserting or reordering one changes the number of every later member.
        /// </summary>
        public enum PersSubObj
        {
            FRW_PageToStart,
            FRW_Path,
            FRW_Quota,
            FRW_RV_Page1_Selection,
            FRW_RV_NewAcct_FirstName,
            FRW_RV_NewAcct_LastName,
            FRW_RV_NewAcct_SiteName,
            FRW_RV_NewAcct_EnableRV,
            FRW_RV_NewAcct_NotifyMe,
            FRW_RV_NewAcct_Email,
            FRW_RV_NewAcct_Question,
            FRW_RV_NewAcct_Answer,
            FRW_RV_OldAcct_Email,
            FRW_RV_OldAcct_SiteName,
            FRW_RV_OldAcct_EnableRV,
            FRW_ComputerSetup_NumCamsExpected,
            FRW_ComputerSetup_ConnectionMethod
        }

        #endregion
        #region Control: ComputerSetup page
        /// <summary>
        /// Class to hold information about the state of the tests..
        /// </summary>
        class TestInfo_ComputerSetup
        {
            string m_strDescription;
            StepState m_state;
            ComputerSetup_HighLevelTests m_hlt;     // High level test, which it is

            /// <summary>
            /// Description and high-level test are fixed at construction. Only the state changes
            /// later, starting at State_Undefined until a result is set.
            /// </summary>
            public TestInfo_ComputerSetup(string strDesc, ComputerSetup_HighLevelTests hlt)
            {
                m_strDescription = strDesc;
                m_state = StepState.State_Undefined;
                m_hlt = hlt;
            }

            public string strDescription
            {
                get { return m_strDescription; }
            }

            public ComputerSetup_HighLevelTests hlt
            {
                get { return m_hlt; }
            }

            public StepState state
            {
                get { return m_state; }
                set { m_state = value; }
            }
        }
        /// <summary>
        /// Test_None is -1, so it sits outside the 0-based range of real tests, 0 to 3.
        /// </summary>
        enum ComputerSetup_HighLevelTests
        {
            Test_None = -1,

            Test_ConfigureUSB,                  // Describes a check of USB..Is it enabled? Is it configured? Did api init?
            Test_ConfigureWindowsFirewall,      // Is the netwerk socket access enabled in the firewall?
            Test_CheckOtherFirewalls,           // Are there other firewalls installed that we should warn about?
            Test_Conflicting169Adapter
        }

        /// <summary>
        /// Numbered in run order from 0. Test_NotStartedYet (-1) comes before the first step and
        /// Test_AllTestsComplete (7) after the last, so each lies on the same ordered scale as the
        /// real steps.
        /// </summary>
        enum ComputerSetup_LowLevelTests
        {
            Test_NotStartedYet = -1,

            Test_NetworkAdapterFound,       // Test #1                  
            Test_AdapterEnabled,			// Test #2    
            Test_AdapterConfigured,         // Test #2.5, if necessary
            Test_IntellonApiInit,   	    // Test #3
            Test_WindowsFirewallTest,       // Test #4              
            Test_NonWindowsFirewallTests,   // Test #5              
            Test_Conflicting169AdapterTest, // Test #6
            Test_AllTestsComplete
        }
        #endregion
        #region Control: FindMyCamerasPage

        /// <summary>
        /// Class to hold information about the state of the tests..
        /// </summary>
        class TestInfo_SearchForCameras
        {
            string m_strDescription;
            StepState m_state;

            /// <summary>
            /// Like the computer-setup holder but without a high-level test; state starts at
            /// State_Undefined.
            /// </summary>
            public TestInfo_SearchForCameras(string strDesc)
            {
                m_strDescription = strDesc;
                m_state = StepState.State_Undefined;
            }

            public string strDescription
            {
                get { return m_strDescription; }
            }

            public StepState state
            {
                get { return m_state; }
                set { m_state = value; }
            }
        }

        /// <summary>
        /// Result of one find-cameras test: its index and whether it passed or failed. Both are set
        /// only through the constructor and exposed read-only.
        /// </summary>
        public class FindCamerasTestEventArgs : EventArgs
        {
            public enum EventTypes
            {
                Passed, Failed
            }

            private int m_s32TestIndex; 
            private EventTypes m_EventType;

            public FindCamerasTestEventArgs(int s32TestIndex, EventTypes type)
            {
                m_EventType = type; m_s32TestIndex = s32TestIndex;
            }

            public EventTypes EventType
            {
                get { return m_EventType; }
            }

            public int s32TestIndex
            {
                get { return m_s32TestIndex; }
            }
        }

        public delegate void FindCamerasTestResultEvent(object sender, FindCamerasTestEventArgs e);

        /// <summary>
        /// Test_NotStartedYet is -1 and the three steps are 0 to 2, so Test_AllTestsComplete is 3.
        /// </summary>
        enum SearchForCamerasTests
        {
            Test_NotStartedYet = -1,

            Test_Step_1_ExistingPassword,
            Test_Step_2_DefaultCameras,
            Test_Step_3_BackToOriginalPassword,
            Test_AllTestsComplete
        }
        #endregion

        #region First Run Wizard external event handling (close event)

        /// <summary>
        /// First Run Wizard External Close(Cancel)
        /// </summary>
        public class FrwCloseEventArgs : EventArgs
        {
            /// <summary>
            /// Tells a close handler which wizard was closed: the first run wizard or the
            /// find-my-cameras wizard.
            /// </summary>
            public enum EventTypes
            {
                WizardType_FirstRunWizard,
                WizardType_FindMyCameras
            }

            private EventTypes m_EventType;

            public FrwCloseEventArgs(EventTypes type)
            {
                m_EventType = type;
            }

            public EventTypes EventType
            {
                get { return m_EventType; }
            }
        }

        #endregion

        #region Camera discovery Step 2 support
        
        /// <summary>
        /// wrapper cclass to add a Thumbnail to a CCamera
        /// </summary>
        public class CameraAndThumbnail
        {
            private CCamera m_Camera;
            private Image m_Thumbnail;
            private int m_FailCount;

            /// <summary>
            /// Starts with no thumbnail and a fail count of zero.
            /// </summary>
            public CameraAndThumbnail(CCamera camera)
            {
                m_Thumbnail = null;
                m_Camera = camera;
                m_FailCount = 0;
            }

            /// <summary>
            /// Clone the object with its thumbnail, but without the fail count
            /// </summary>
            /// <returns></returns>
            public CameraAndThumbnail Clone()
            {
                // The copy shares the same camera and thumbnail references rather than copying
                // them. Its fail count is zero because the constructor resets it.
                CameraAndThumbnail ret = new CameraAndThumbnail(m_Camera);

                ret.MyThumbnail = this.m_Thumbnail;

                return ret;
            }

            public CCamera camera
            {
                get { return m_Camera; }
            }

            public Image MyThumbnail
            {
                get { return m_Thumbnail; }
                set { m_Thumbnail = value; }
            }

            public int FailCount
            {
                get { return m_FailCount; }
                set { m_FailCount = value; }
            }
        }

		// Enums used for storing what phase of the camera config process we are currently in
		enum CameraDiscoveryPhase
		{
			 None, FirstPass, Troubleshooting_1, Troubleshooting_2, Support
		}

        private delegate void Delegate_CamUpdate(CameraAndThumbnail cat);

        // ================ UI Support ===================

        private enum DiscoveryStepDurations
        {
            /// <summary>
            /// PrivatePwd and DefaultPwd_PoE both equal 30, so they compare equal, and converting
            /// 30 back to this enum cannot tell them apart.
            /// </summary>
            PrivatePwd = 30,
            DefaultPwd_SyriRenUSB = 60,
            DefaultPwd_OtherHomePlug = 90,
            DefaultPwd_PoE = 30
        }

        private enum StepState
        {
            /// <summary>
            /// State_Undefined (-1) is the initial value in both test holders. State_NotTested is
            /// 0, the enum default, and the rest follow from 1.
            /// </summary>
            State_Undefined = -1,
            State_NotTested = 0,
            State_Passed,
            State_Waiting,
            State_Failed,
            State_NotApplicable
        }

        private enum PieChartItems
        {
            ExistingNonEvrotecFiles, EvrotecFiles, FreeSpaceAboveEvrotec
        }

        enum UsbFailureReasons
        {
            /// <summary>
            /// Undefined is -1, which keeps it apart from the real reasons numbered 0 to 5.
            /// </summary>
            Undefined = (-1),
            CableNotConnected = 0, AdapterNotEnabled, ApiNotInitialized, 
            MacAddressFailure, SetIpAddressFailure, MultipleHomePlugDevices
        }
        #endregion

        /// <summary>
        /// Delegate_String_Float and Delegate_String have the same signature, each taking a single
        /// string.
        /// </summary>
        private delegate void Delegate_String_Float(string s);

        private delegate void Delegate_SetProblemTooltip(string s1, string s2, Control c);
        private delegate void Delegate_Cursor(Cursor c);
        private delegate void Delegate_Int_HLT_StepState(int i, ComputerSetup_HighLevelTests hlt, StepState s);
        private delegate void Delegate_String(string s);
        private delegate void Delegate_BoolFunction(bool b);
        public delegate void Delegate_WizardPage(WizardPage wp);
    }
}
