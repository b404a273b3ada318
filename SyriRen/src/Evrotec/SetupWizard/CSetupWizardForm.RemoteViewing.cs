/*
 * Handles the remote-viewing account pages and the camera-support and USB-failure pages of the
 * setup wizard, as page show and close handlers on the form. From the initial remote-viewing page
 * the user defers setup, uses an existing account, or creates one. The account paths wait for both
 * firewall tests (Windows and non-Windows) to pass, polled by a 200 ms timer, and the new-account
 * path also requests an authorization ticket on a background thread watched by a 15-second
 * one-shot timer. Account creation validates two pages of entries, requests a ticket again and
 * checks whether the email name is free; the shared CreateAccountEventCallback_* delegates hold
 * the handler for the pending step and are cleared when it runs. Close handlers steer navigation
 * by assigning e.Page, while asynchronous results move the wizard with NextTo_ThreadSafe.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml.Serialization;
using System.Windows.Forms.Design;
using NetFwTypeLib;
using System.Web;
using System.Web.Mail;
using System.Management;
using System.Timers;
using System.Security;
using System.Security.Permissions;
using SyriRen.Logging; 

 //WMI
using System.Management.Instrumentation; 
using Microsoft.Win32;

//Local references
using SyriRen.Evrotec;
using SyriRen.Evrotec.Diagnostics;
using SyriRen.Evrotec.FirstRunWizard;
 
namespace SyriRen.Evrotec.SetupWizard
{
    public partial class CSetupWizardForm : System.Windows.Forms.Form 
    {
        /// <summary>
        /// Leaving the initial remote-viewing page with Next has three outcomes. Deferred setup
        /// moves straight on. With both firewall tests passed, an existing account moves on, while
        /// a new account stays here until the server check finishes. Otherwise the wizard either
        /// switches to the firewall-failure page (both tests finished, at least one failed) or
        /// stays here while a timer polls for the results.
        /// </summary>
        private void m_wpSetupRemoteViewing_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
        {
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW leaving RV Initial Setup page"), false);

            if (m_RadioButton_RVSetupLater.Checked)
            {
                // Marks the remote-viewing pages as passed; deferred setup needs no firewall or
                // server checks.
                m_bUserAdvancedBeyondRVSetupPages = true;
                ChangeCursor_ThreadSafe(Cursors.Default);
                Gui.Wizard.WizardPage wpNext = GetNextPage();
                if (wpNext != null) e.Page = wpNext;
                return;
            }

            // Wait for firewall and universal port test results
            if (m_bWindowsFirewallTestPassed && m_bNonWindowsFirewallTestPassed)
            {
                // Reaching here means both firewall pass flags are true. An existing account skips
                // the ticket request and moves on directly.
                if (m_RadioButton_RVUseExistingAccount.Checked)
                {
                    Gui.Wizard.WizardPage wpNext = GetNextPage();
                    if (wpNext != null) e.Page = wpNext;
                    return;
                }

                // Don't advance to create account sequence before testing whether remote 
                // viewing server connection is available.
                e.Page = m_MyWizard.Page;
                // Starts the asynchronous ticket request while the page is held; the result
                // handler, not this method, moves the wizard to an account page.
                this.SetupRemoteViewing_CheckRVServerConnectionBeforeAdvancingToNewAccountPage();
            }
            else
            {
                // Both tests have finished but not both passed, so at least one failed.
                if (m_bNonWindowsFirewallTestComplete && m_bWindowsFirewallTestComplete)
                {
                    ChangeCursor_ThreadSafe(Cursors.Default);
                    e.Page = m_wpFindMyCameras_FirewallFailure;
                }
                else
                {
                    // At least one test is still running, so the page is held and the flags are
                    // polled.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Waiting for firewall test results before advancing to next RV setup page..."), false);

                    // Wait for remaining thread(s) to finish and indicate pass or fail state
                    m_WaitingForFwTestCompleteCounter = 0;
                    // The polling timer is created once and reused on later visits; the counter
                    // reset just above restarts its timeout window every time the timer is
                    // started.
                    if (m_Timer_WaitingForFwTestComplete == null)
                    {
                        // No SynchronizingObject is set, so Elapsed runs on a thread-pool thread.
                        // That is why the handler sets the thread culture and uses the _ThreadSafe
                        // helpers for UI work.
                        m_Timer_WaitingForFwTestComplete = new System.Timers.Timer();
                        // 200 ms ticks; with the handler's 10000 ms budget this gives 10000 / 200
                        // = 50 ticks, and the timeout branch fires on tick 51.
                        m_Timer_WaitingForFwTestComplete.Interval = 200.0;
                        m_Timer_WaitingForFwTestComplete.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_WaitingForFwTestComplete_Elapsed);
                        m_Timer_WaitingForFwTestComplete.AutoReset = true;
                    }
                    m_Timer_WaitingForFwTestComplete.Start();
                    ChangeCursor_ThreadSafe(Cursors.WaitCursor);
                    // Holding this page lets the timer handler move on with NextTo_ThreadSafe once
                    // both tests finish or the wait times out.
                    e.Page = m_MyWizard.Page;
                }
            }
        }

        /// <summary>
        /// Going back from the initial page needs no checks. It restores the cursor and goes to the
        /// page GetBackPage chooses, leaving e.Page unchanged when that is null.
        /// </summary>
        private void m_wpSetupRemoteViewing_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW leaving RV Initial Setup page"), false);
            ChangeCursor_ThreadSafe(Cursors.Default);
            Gui.Wizard.WizardPage wpPrevious = GetBackPage();
            if (wpPrevious != null) e.Page = wpPrevious;
        }

        // Wait for firewall results to finish
        private void m_Timer_WaitingForFwTestComplete_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread, so the culture is set on it before any resource
            // strings or log messages are produced here.
            SyriRenCultureManager.SetThreadCulture();

            // A tick already queued when Stop was called can still arrive; the Enabled check makes
            // such a late tick do nothing, so a stopped poll does not navigate again.
            if (m_Timer_WaitingForFwTestComplete.Enabled)
            {
                // Both results are in. The pass check below picks the existing-account page, the
                // ticket path or the firewall-failure page, following the same rules as the Next
                // handler.
                if ((m_bWindowsFirewallTestComplete) && (m_bNonWindowsFirewallTestComplete))
                {
                    // OK to advance to next page
                    if ((m_bWindowsFirewallTestPassed) && (m_bNonWindowsFirewallTestPassed))
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, firewall tests passed, OK to advance to next RV setup page"), false);

                        m_Timer_WaitingForFwTestComplete.Stop();

                        // An existing account goes straight on. If GetNextPage returns null,
                        // execution falls through to the server check instead.
                        if (m_RadioButton_RVUseExistingAccount.Checked)
                        {
                            // No need to test server connection when using existing account
                            Gui.Wizard.WizardPage wpNext = GetNextPage();
                            if (wpNext != null)
                            {
                                // NextTo_ThreadSafe is used because this code runs on the timer's
                                // thread, not the UI thread.
                                NextTo_ThreadSafe(wpNext);
                                return;
                            }
                        }

                        // Don't advance to create account sequence before testing whether remote 
                        // viewing server connection is available.
                        this.SetupRemoteViewing_CheckRVServerConnectionBeforeAdvancingToNewAccountPage();
                        // The timer was stopped above, so returning ends polling; the ticket
                        // result handler drives the next navigation.
                        return;
                    }
                    else
                    {
                        // Stopping before navigating means the Enabled check discards any further
                        // ticks.
                        m_Timer_WaitingForFwTestComplete.Stop();
                        NextTo_ThreadSafe(m_wpFindMyCameras_FirewallFailure);
                    }
                }

                // Timeout?
                if ((++m_WaitingForFwTestCompleteCounter) > 10000.0 / m_Timer_WaitingForFwTestComplete.Interval)
                {
                    // The counter has passed 50 ticks (10000 / 200 ms interval), about ten seconds
                    // without both results, so polling stops and the wizard goes to the
                    // firewall-failure page.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, timeout waiting for firewall tests to complete.  Going ahead anyway"), true);

                    m_Timer_WaitingForFwTestComplete.Stop();
                    NextTo_ThreadSafe(m_wpFindMyCameras_FirewallFailure);
                    return;
                }
            }
        }

        // Make sure remote viewing server connection is available before
        // attempting to create account
        private void SetupRemoteViewing_CheckRVServerConnectionBeforeAdvancingToNewAccountPage()
        {
            // Requests an authorization ticket so the server is known to be reachable before the
            // new-account pages are shown. If the service adapter is created, the request runs on
            // a background thread under a 15 s watchdog. If not, failure is reported directly, so
            // InitialPage_GetAuthTicketResult handles both outcomes.
            ChangeCursor_ThreadSafe(Cursors.WaitCursor);

            bool bSuccess = this.InstantiateRemoteAdapterWebService();
            if (bSuccess)
            {
                // Prepare watchdog to terminate deadlocked service call
                if (m_Timer_WaitingForRvServicesResult == null)
                {
                    // Created on demand; the watchdog and result handlers set the field back to
                    // null, so a fresh one-shot timer is built for each check.
                    m_Timer_WaitingForRvServicesResult = new System.Timers.Timer();
                    m_Timer_WaitingForRvServicesResult.Interval = 15000;
                    // One-shot: the watchdog fires once, 15 s after Start, unless the result
                    // handler stopped it first.
                    m_Timer_WaitingForRvServicesResult.AutoReset = false;
                    // Marshals Elapsed onto the form's UI thread, which lets the watchdog handler
                    // show a MessageBox and change radio buttons directly.
                    m_Timer_WaitingForRvServicesResult.SynchronizingObject = this;
                }
                // Subscribed here rather than at creation; both the watchdog handler and the
                // result handler unsubscribe before dropping the timer.
                m_Timer_WaitingForRvServicesResult.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_WaitingForRvServicesResult_InitialPage_Elapsed);
                m_Timer_WaitingForRvServicesResult.Start();
                
                // Don't allow forward navigation until we have confirmed connectivity
                EnableNextButton_ThreadSafe(false);

                // Fire with result
                CreateAccountEventCallback_AuthTicket = new Delegate_BoolFunction(InitialPage_GetAuthTicketResult);
                // GetAuthorizationTicket runs on its own thread so a hung service call cannot
                // block the UI. The callback delegate was assigned above, before the thread
                // starts, so it is in place before the request can finish.
                Thread t = new Thread(new ThreadStart(m_RemoteAdaptorWS.GetAuthorizationTicket));
                t.Name = "RemoteAdaptorWS.GetAuthorizationTicket";
                // A background thread does not keep the process alive if the wizard exits while
                // the call is still hanging.
                t.IsBackground = true;
                // Starting inside G.Lock_ThreadCreation serializes this thread start with any
                // other code that takes the same lock.
                lock (G.Lock_ThreadCreation) { t.Start(); }
            }
            else
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, InstantiateRemoteAdapterWebService failed in SetupRemoteViewing_CheckRVServerConnectionBeforeAdvancingToNewAccountPage"), true);
                // Reports failure through the same handler, which selects Setup later and shows
                // the internet-problem tooltip.
                InitialPage_GetAuthTicketResult(false);
            }
        }

        // Callback watchdog for failure to create remoteviewing web service
        private void m_Timer_WaitingForRvServicesResult_InitialPage_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Watchdog for the initial page's ticket request; it runs on the UI thread 15 s after
            // the check started. The timer is detached and dropped first, so
            // InitialPage_GetAuthTicketResult, if it still arrives, finds nothing to stop.
            if (m_Timer_WaitingForRvServicesResult != null)
            {
                m_Timer_WaitingForRvServicesResult.Elapsed -= new  System.Timers.ElapsedEventHandler(m_Timer_WaitingForRvServicesResult_InitialPage_Elapsed);
                m_Timer_WaitingForRvServicesResult = null;
            }

            // A non-null callback means InitialPage_GetAuthTicketResult has not run yet (that
            // handler clears the field), so the request is treated as timed out.
            if (CreateAccountEventCallback_AuthTicket != null)
            {
                // Timer must have fired before an event fired from the webservice.  We timed out.
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, unable to contact Online services before attempting to create new account"), true);

                StringBuilder sbMsg = new StringBuilder();
                sbMsg.Append(FirstRunWizardResources.FRW_UnableToContactServer_NewAccount_Msg);
                MessageBox.Show(this, sbMsg.ToString(), FirstRunWizardResources.FRW_UnableToContactServer_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Marks the remote-viewing pages as passed so the wizard carries on without remote
                // viewing.
                this.m_bUserAdvancedBeyondRVSetupPages = true;

                this.EnableNextButton_ThreadSafe(true);

                // Don't allow creating account or using existing account when we don't have RV
                if (CreateAccountEventCallback_AuthTicket != null)
                {
                    // Forces deferred setup so neither account path can be taken without a
                    // confirmed server connection.
                    this.m_RadioButton_RVSetupLater.Checked = true;
                    this.m_RadioButton_RVSetupNewAccount.Checked = false;
                    this.m_RadioButton_RVUseExistingAccount.Checked = false;
                    this.EnableBackButton_ThreadSafe(true);
                    this.EnableNextButton_ThreadSafe(true);

                    // In remote-viewing-only mode the wizard jumps to the finish page; otherwise
                    // it goes on to the camera configuration page.
                    if (bRunningRemoteViewingSetupOnly)
                    {
                        this.NextTo_ThreadSafe(m_wpFinish);
                    }
                    else
                    {
                        this.NextTo_ThreadSafe(m_wpFindMyCameras_GetConfig);
                    }
                }
            }

            // Re-enables Next whether or not a timeout was handled, undoing the disable done when
            // the check started.
            this.EnableNextButton_ThreadSafe(true);
        }

        // Callback from remote adapter web service
        private void InitialPage_GetAuthTicketResult(bool bGotTicket)
        {
            // Stop the watchdog
            if (m_Timer_WaitingForRvServicesResult != null)
            {
                // Result handler for the initial page's ticket request, called by the service path
                // or directly with false. Stopping and dropping the watchdog first keeps its
                // Elapsed handler from showing the timeout message for a request that has already
                // answered.
                m_Timer_WaitingForRvServicesResult.Stop();
                m_Timer_WaitingForRvServicesResult.Elapsed -= new System.Timers.ElapsedEventHandler(m_Timer_WaitingForRvServicesResult_InitialPage_Elapsed);
                m_Timer_WaitingForRvServicesResult = null;
            }

            EnableNextButton_ThreadSafe(true);

            // This callback is only for this page
            CreateAccountEventCallback_AuthTicket = null;

            // The timer and callback are cleared before marshaling, so the repeated call on the UI
            // thread finds nothing left to stop and only runs the navigation below.
            if (InvokeRequired)
            {
                // BeginInvoke queues the same call on the UI thread without waiting, and the
                // calling thread returns at once.
                this.BeginInvoke(new Delegate_BoolFunction(InitialPage_GetAuthTicketResult), new object[] { (bGotTicket) });
                return;
            }

            // With a ticket, the selected radio button picks the account page; if neither account
            // option is selected, nothing navigates.
            if (bGotTicket)
            {
                if (m_RadioButton_RVUseExistingAccount.Checked)
                {
                    NextTo_ThreadSafe(m_wpRVUseExistingAccount);
                    return;
                }
                if (m_RadioButton_RVSetupNewAccount.Checked)
                {
                    NextTo_ThreadSafe(m_wpRVCreateNewAccount_P1);
                    return;
                }
            }
            else
            {
                // Without a ticket, deferred setup is selected and a tooltip on that radio button
                // explains the internet problem; the wizard stays on this page.
                this.m_RadioButton_RVSetupLater.Checked = true;
                SetProblemTooltip(FirstRunWizardResources.FRW_InternetProblem_Title, FirstRunWizardResources.FRW_InternetProblem_Msg, this.m_RadioButton_RVSetupLater);
                ChangeCursor_ThreadSafe(Cursors.Default);
            }
        }

        private void m_wpSetupRemoteViewing_ShowFromBack(object sender, EventArgs e)
        {
            // Entering the page from either direction runs the same setup.
            m_wpSetupRemoteViewing_ShowFromNext(sender, (System.EventArgs)e);
        }

        private void m_wpSetupRemoteViewing_ShowFromNext(object sender, System.EventArgs e)
        {
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW entering RV Initial Setup page"), false);
            // Back is enabled only when GetBackPage finds a previous page.
            EnableBackButton_ThreadSafe((GetBackPage() != null) ? true : false);
        }

        private void m_Label_RVSetupNewAccount_Click(object sender, System.EventArgs e)
        {
            // Clicking the label selects its radio button, so the label text acts as part of the
            // option; the two handlers below work the same way.
            m_RadioButton_RVSetupNewAccount.Checked = true;
        }

        private void m_Label_RVUseExistingAccount_Click(object sender, System.EventArgs e)
        {
            m_RadioButton_RVUseExistingAccount.Checked = true;
        }

        private void m_Label_RV_SetUpLater_Click(object sender, System.EventArgs e)
        {
            m_RadioButton_RVSetupLater.Checked = true;
        }

        private void wpRVCreateNewAccount_Init()
        {
            // Clears the adapter reference; later steps call InstantiateRemoteAdapterWebService
            // and check this field for null before using it.
            m_RemoteAdaptorWS = null;
        }

        // Create account, phase 1
        private void m_wpRVCreateNewAccount_ShowFromNext(object sender, System.EventArgs e)
        {
            // Entering page 1 of account creation resets the validated flag, prepares the service
            // adapter and puts focus in the first-name box. The return value of
            // InstantiateRemoteAdapterWebService is not checked here; page 2 checks
            // m_RemoteAdaptorWS for null before using it.
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW entering RV Create New Account page 1"), false);

            EnableBackButton_ThreadSafe((GetBackPage() != null) ? true : false);
            m_bRVCreateNewAccount_Validated = false;

            InstantiateRemoteAdapterWebService();
            m_TextBox_RV_NewAcct_FirstName.Focus();
        }

        private void m_wpRVCreateNewAccount_ShowFromBack(object sender, EventArgs e)
        {
            m_wpRVCreateNewAccount_ShowFromNext(sender, (System.EventArgs)e);
        }

        private void m_wpRVCreateNewAccount_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
        {
            // Validate values
            bool bSuccess = this.m_wpRVCreatNewAccount_ValidateEntries_P1();
            // Page 1 entries are checked only on Next. On failure the wizard holds this page, with
            // the tooltip and focus set by the validator.
            if (bSuccess)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW leaving RV Create New Account page 1"), false);

                ChangeCursor_ThreadSafe(Cursors.Default);
                Gui.Wizard.WizardPage wpNext = GetNextPage();
                if (wpNext != null) e.Page = wpNext;
                return;
            }

            e.Page = m_MyWizard.Page;
        }

        private void m_wpRVCreateNewAccount_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            // Going back closes any error tooltip left on a text box so it does not stay visible
            // over another page.
            if (m_TextBox_LastError != null)
            {
                m_ToolTip_Problem.Hide(m_TextBox_LastError);
            }

            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW leaving RV Create New Account page 1"), false);
            ChangeCursor_ThreadSafe(Cursors.Default);
            Gui.Wizard.WizardPage wpPrevious = GetBackPage();
            if (wpPrevious != null) e.Page = wpPrevious;
        }

        // Create account, phase 1
        private bool m_wpRVCreatNewAccount_ValidateEntries_P1()
        {
            // Validates the page 1 fields in order (first name, last name, site name) and stops at
            // the first failure, so at most one tooltip is shown. Example: first name "Ann" with
            // an empty last name passes the first two checks, then points m_TextBox_LastError at
            // the last-name box with the missing-entry message, focuses it and returns false.
            if (m_TextBox_LastError != null) m_ToolTip_Problem.Hide(m_TextBox_LastError);
            m_TextBox_LastError = null;

            bool bSuccess = true;
            TextBox tb = null;

            if (bSuccess)
            {
                // First Name
                tb = this.m_TextBox_RV_NewAcct_FirstName;
                // The first name must be 1 to 64 characters long; lengths 0 and 65 both fail, each
                // with its own message.
                if (tb.Text.Length < 1)
                {
                    bSuccess = false;
                    this.m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountMissingEntry_Title, FirstRunWizardResources.FRW_NewAccountMissingFirstEntry_Msg, tb);
                }
            }

            if (bSuccess)
            {
                // First Name length
                tb = this.m_TextBox_RV_NewAcct_FirstName;
                if (tb.Text.Length > 64)
                {
                    bSuccess = false;
                    this.m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountEntryTooLong_Title, FirstRunWizardResources.FRW_NewAccountFirstEntryTooLong_Msg, tb);
                }
            }

            if (bSuccess)
            {
                // Last Name
                tb = this.m_TextBox_RV_NewAcct_LastName;
                // The last name uses the same 1 to 64 character range.
                if (tb.Text.Length < 1)
                {
                    bSuccess = false;
                    this.m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountMissingEntry_Title, FirstRunWizardResources.FRW_NewAccountMissingLastEntry_Msg, tb);
                }
            }

            if (bSuccess)
            {
                // Last Name length
                tb = this.m_TextBox_RV_NewAcct_LastName;
                if (tb.Text.Length > 64)
                {
                    bSuccess = false;
                    this.m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountEntryTooLong_Title, FirstRunWizardResources.FRW_NewAccountLastEntryTooLong_Msg, tb);
                }
            }

            if (bSuccess)
            {
                // Site Name
                tb = this.m_TextBox_RV_NewAcct_SiteName;
                // The site name rules belong to G.RemoteViewing.ValidateSiteName; any rejection
                // shows the invalid-location message.
                if (!G.RemoteViewing.ValidateSiteName(tb.Text))
                {
                    bSuccess = false;
                    this.m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_InvalidLocationName_Title, FirstRunWizardResources.FRW_InvalidLocationName_Msg, tb);
                }
            }

            if (bSuccess)
            {
                m_TextBox_LastError = null;
            }
            else
            {
                if (m_TextBox_LastError != null)
                {
                    // Focusing and selecting the bad field lets the user type over it straight
                    // away.
                    m_TextBox_LastError.Focus();
                    m_TextBox_LastError.SelectAll();
                }
            }

            return bSuccess;
        }

        // Create account, phase 2
        private void m_TextBox_RV_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // A key press in any text box wired to this handler hides the error tooltip and
            // forgets the field, so the next validation starts clean.
            if (m_TextBox_LastError != null)
            {
                m_ToolTip_Problem.Hide(m_TextBox_LastError); 
                m_TextBox_LastError = null;
            }
        }

        // Create account, phase 2
        private void m_CheckBox_RVNewAccount_EnableRV_MouseEnter(object sender, System.EventArgs e)
        {
            // Hovering the check box hides a tooltip that may have been attached to it.
            m_ToolTip_Problem.Hide(m_CheckBox_RV_NewAcct_EnableRV);
        }

        private void m_wpRVCreateNewAccount_2_ShowFromNext(object sender, System.EventArgs e)
        {
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW entering RV Create New Account page 2"), false);

            // Validation is redone on every visit; the flag is set only by page 2's Next handler.
            m_bRVCreateNewAccount_Validated = false;
            EnableBackButton_ThreadSafe((GetBackPage() != null) ? true : false);
            m_TextBox_RV_NewAcct_EmailAddress.Focus();
        }

        private void m_wpRVCreateNewAccount_2_ShowFromBack(object sender, System.EventArgs e)
        {
            m_wpRVCreateNewAccount_2_ShowFromNext(sender, (System.EventArgs)e);
        }

        // Create account, phase 2
        private void m_wpRVCreateNewAccount_2_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
        {
            // Validate values
            m_bRVCreateNewAccount_Validated = this.wpRVCreatNewAccount_ValidateEntries_P2();
            // The result is stored in a field that both account pages reset when they are shown.
            if (m_bRVCreateNewAccount_Validated)
            {
                // Check privacy policy
                if (!m_Checkbox_AgreeToPrivacyPolicy.Checked)
                {
                    // Valid entries still need the privacy-policy box checked; the tooltip has an
                    // empty title and the page is held.
                    this.SetProblemTooltip(string.Empty, FirstRunWizardResources.FRW_NewAccountPrivacyPolicy, m_Checkbox_AgreeToPrivacyPolicy);
                    e.Page = m_MyWizard.Page; 
                    return;
                }

                // Check server connection
                this.Cursor = Cursors.WaitCursor;
                // The adapter is needed for the ticket and availability calls. If it cannot be
                // created, deferred setup is selected and the wizard goes back instead of staying
                // here.
                InstantiateRemoteAdapterWebService();
                if (m_RemoteAdaptorWS == null)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Failure instantiating m_RemoteAdapterWS"), true);
                    this.SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountRemoteViewingError_Title, FirstRunWizardResources.FRW_NewAccountRemoteViewingError_Msg, m_RadioButton_RVSetupLater);
                    Cursor = Cursors.Default;
                    m_RadioButton_RVSetupLater.Checked = true;

                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW leaving RV Create New Account page 2"), false);
                    ChangeCursor_ThreadSafe(Cursors.Default);
                    Gui.Wizard.WizardPage wpPrevious = GetBackPage();
                    if (wpPrevious != null) e.Page = wpPrevious;
                    return;
                }
 
                // The callback is set before the call; RV_CreateNewAccount_GetAuthTicketResult
                // clears it and continues with the availability check.
                ChangeCursor_ThreadSafe(Cursors.WaitCursor);
                CreateAccountEventCallback_AuthTicket = new Delegate_BoolFunction( RV_CreateNewAccount_GetAuthTicketResult );
                // Called on the current thread, unlike the initial page, which starts the same
                // request on a worker thread.
                m_RemoteAdaptorWS.GetAuthorizationTicket();
            }
            // Holds page 2 both when validation fails and while the account checks run; navigation
            // then comes from RV_CreateNewAccount_AccountAvailabilityResult.
            e.Page = m_MyWizard.Page;
        }

        // Create account, phase 2
        private void m_wpRVCreateNewAccount_2_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            if (m_TextBox_LastError != null)
            {
                m_ToolTip_Problem.Hide(m_TextBox_LastError);
            }

            ChangeCursor_ThreadSafe(Cursors.Default);
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW leaving RV Create New Account page 2"), false);
            Gui.Wizard.WizardPage wpPrevious = GetBackPage();
            if (wpPrevious != null) e.Page = wpPrevious;
        }

        // Create account, phase 2
        private bool wpRVCreatNewAccount_ValidateEntries_P2()
        {
            // Validates page 2 in this order: email format, email confirmation, password rules,
            // password confirmation, then the secret question (1 to 256 characters) and the answer
            // (1 to 128). The first failure sets m_TextBox_LastError and the tooltip, and the
            // later checks are skipped.
            if (m_TextBox_LastError != null) m_ToolTip_Problem.Hide(m_TextBox_LastError);
            m_TextBox_LastError = null;

            TextBox tb = null;
            bool bSuccess = true;

            if (bSuccess)
            {
                tb = this.m_TextBox_RV_NewAcct_EmailAddress;
                if (!G.RemoteViewing.ValidateEmailUsername(tb.Text))
                {
                    bSuccess = false;
                    m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountInvalidEmail_Title, FirstRunWizardResources.FRW_NewAccountInvalidEmail_Msg, tb);
                }
            }

            if (bSuccess)
            {
                tb = this.m_TextBox_RV_NewAcct_EmailAddress;
                if (m_TextBox_RV_NewAcct_EmailAddress.Text != m_TextBox_RV_NewAcct_ConfirmEmailAddress.Text)
                {
                    bSuccess = false;
                    m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountEmailNotMatch_Title, FirstRunWizardResources.FRW_NewAccountEmailNotMatch_Msg, tb);
                }
            }

            if (bSuccess)
            {
                // Password length
                tb = this.m_TextBox_RV_NewAcct_EnterPassword;
                // The password rules belong to G.RemoteViewing.ValidatePassword; the message shown
                // is the length message.
                if (!G.RemoteViewing.ValidatePassword(tb.Text))
                {
                    bSuccess = false;
                    m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_InvalidAccountPassword_Title, FirstRunWizardResources.FRW_NewAccountPasswordLength, tb);
                }
            }

            if (bSuccess)
            {
                // Password match
                tb = this.m_TextBox_RV_NewAcct_EnterPassword;
                // On a mismatch both password boxes are cleared so the user enters the pair again,
                // and the tooltip goes on the first box.
                if (m_TextBox_RV_NewAcct_EnterPassword.Text != m_TextBox_RV_NewAcct_ConfirmPassword.Text)
                {
                    bSuccess = false;
                    this.m_TextBox_RV_NewAcct_EnterPassword.Text = string.Empty;
                    this.m_TextBox_RV_NewAcct_ConfirmPassword.Text = string.Empty;
                    m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountPasswordNotMatch_Title, FirstRunWizardResources.FRW_NewAccountPasswordNotMatch_Msg, tb);
                }
            }

            if (bSuccess)
            {
                // Question not empty
                tb = this.m_TextBox_RV_NewAcct_SecretQuestion;
                if (tb.Text.Length < 1)
                {
                    bSuccess = false;
                    m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountMissingEntry_Title, FirstRunWizardResources.FRW_NewAccountPasswordSecretQuestion, tb);
                }
            }

            if (bSuccess)
            {
                // Question not too long
                tb = this.m_TextBox_RV_NewAcct_SecretQuestion;
                // A 256-character question passes; 257 characters fail.
                if (tb.Text.Length > 256)
                {
                    bSuccess = false;
                    m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountEntryTooLong_Title, FirstRunWizardResources.FRW_NewAccountQuestionLength, tb);
                }
            }

            if (bSuccess)
            {
                // Answer not empty
                tb = this.m_TextBox_RV_NewAcct_SecretAnswer;
                if (tb.Text.Length < 1)
                {
                    bSuccess = false;
                    m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountMissingEntry_Title, FirstRunWizardResources.FRW_NewAccountQuestionAnswer, tb);
                }
            }

            if (bSuccess)
            {
                // Answer not too long
                tb = this.m_TextBox_RV_NewAcct_SecretAnswer;
                // A 128-character answer passes; 129 characters fail.
                if (tb.Text.Length > 128)
                {
                    bSuccess = false;
                    m_TextBox_LastError = tb;
                    SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountEntryTooLong_Title, FirstRunWizardResources.FRW_NewAccountAnswerLength, tb);
                }
            }

            if (bSuccess)
            {
                m_TextBox_LastError = null;
            }
            else
            {
                if (m_TextBox_LastError != null)
                {
                    m_TextBox_LastError.Focus();
                    m_TextBox_LastError.SelectAll();
                }
            }

            return bSuccess;
        }

        // Create account, phase 3
        private void RV_CreateNewAccount_GetAuthTicketResult(bool bGotTicket)
        {
            // Phase 3 clears the ticket callback, then asks the adapter whether the email address
            // is available as an account name. The availability request is made whenever
            // m_RemoteAdaptorWS exists, whatever bGotTicket holds; if the adapter is null, no
            // callback is set and page 2 stays held.
            CreateAccountEventCallback_AuthTicket = null;

            if (this.m_RemoteAdaptorWS != null)
            {
                CreateAccountEventCallback_AcctAvailability = new Delegate_BoolFunction( RV_CreateNewAccount_AccountAvailabilityResult);
                m_RemoteAdaptorWS.CheckAccountAvailability(m_TextBox_RV_NewAcct_EmailAddress.Text);
            }
        }

        // Create account, phase 4
        private void RV_CreateNewAccount_AccountAvailabilityResult(bool bAvailable)
        {
            // Phase 4: if bAvailable is true, the remote-viewing pages count as passed and the
            // wizard moves to the next page. Otherwise the email box is marked as the error field
            // with the already-used tooltip, and the page stays.
            CreateAccountEventCallback_AcctAvailability = null;

            if (bAvailable == true)
            {
                // Advance to next page
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, new account name \"{0}\" OK, leaving RV Create New Account page 2", m_TextBox_RV_NewAcct_EmailAddress.Text), false);
                this.m_bUserAdvancedBeyondRVSetupPages = true;

                Gui.Wizard.WizardPage wpNext = GetNextPage();
                if (wpNext != null) NextTo_ThreadSafe(wpNext);
            }
            else
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, RV account \"{0}\" already exists, can't create", m_TextBox_RV_NewAcct_EmailAddress.Text), true);
                
                m_TextBox_LastError = m_TextBox_RV_NewAcct_EmailAddress;

                // Problem, name in use    
                SetProblemTooltip(FirstRunWizardResources.FRW_NewAccountEmailUsed_Title, FirstRunWizardResources.FRW_NewAccountEmailUsed_Msg, m_TextBox_RV_NewAcct_EmailAddress);

                m_RetryCount = 0;
            }

            // Runs in both branches and ends the wait cursor set when page 2's Next started the
            // checks.
            ChangeCursor_ThreadSafe(Cursors.Default);
        }

        private void m_LinkLabel_AgreeToPrivacyPolicy_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.PrivacyPolicy);
        }

        private void m_wpFindMyCameras_Support_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
        {
            ChangeCursor_ThreadSafe(Cursors.Default);
            Gui.Wizard.WizardPage wpNext = GetNextPage();
            if (wpNext != null) e.Page = wpNext;
        }

        private void m_wpFindMyCameras_Support_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            ChangeCursor_ThreadSafe(Cursors.Default);
            Gui.Wizard.WizardPage wpPrevious = GetBackPage();
            if (wpPrevious != null) e.Page = wpPrevious;
        }

        private void m_wpFindMyCameras_Support_ShowFromNext(object sender, System.EventArgs e)
        {
            // Back is enabled only when a previous page exists.
            EnableBackButton_ThreadSafe((GetBackPage() != null) ? true : false);
            // Relabelled only in find-cameras-only mode, using the support-finish resource string.
            if (bRunningFindMyCamerasOnly) m_MyWizard.btnNext.Text = FirstRunWizardResources.FRW_Support_Finish;
        }

        private void m_wpFindMyCameras_Support_ShowFromBack(object sender, System.EventArgs e)
        {
            m_wpFindMyCameras_Support_ShowFromNext(sender, e);
        }

        private void m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
             UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.KnowledgeBase_CannotFindCamera);
        }

        private void m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.OnlineDocumentation);
        }

        private void m_wpFindMyCameras_USBFailure_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
        {
            // Retries enabling the network adapter only when the reason is AdapterNotEnabled and
            // Test again is selected; either way the wizard then moves to the page GetNextPage
            // chooses.
            if ((this.m_RadioButton_USBFailure_TestAgain.Checked) && (m_UsbFailureReason == UsbFailureReasons.AdapterNotEnabled))
            {
                // Restart the one-shot test
                Test_NetworkAdapterEnabled_EnableNIC();
            }
            ChangeCursor_ThreadSafe(Cursors.Default);
            Gui.Wizard.WizardPage wpNext = GetNextPage();
            if (wpNext != null) e.Page = wpNext;
        }

        private void m_wpFindMyCameras_USBFailure_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            ChangeCursor_ThreadSafe(Cursors.Default);
            Gui.Wizard.WizardPage wpPrevious = GetBackPage();
            if (wpPrevious != null) e.Page = wpPrevious;
        }

        private void m_wpFindMyCameras_USBFailure_ShowFromBack(object sender, System.EventArgs e)
        {
            m_wpFindMyCameras_USBFailure_ShowFromNext(sender, e);
        }

        private void m_wpFindMyCameras_USBFailure_ShowFromNext(object sender, System.EventArgs e)
        {
            EnableBackButton_ThreadSafe((GetBackPage() != null) ? true : false);
            // Test again is reselected on every visit, so leaving with Next retries by default.
            this.m_RadioButton_USBFailure_TestAgain.Checked = true;
        }

        
        /// <summary>
        /// Called when enabling the network adapter fails. It sets m_bKillEvrotecOnExit to false in
        /// find-cameras-only mode; otherwise the flag is false if disk path info has been saved and
        /// true if not. It then stops whichever of the four camera-search timers exist and jumps to
        /// the finish page.
        /// </summary>
        private void FailInEnableNIC()
        {
            if (bRunningFindMyCamerasOnly)
            {
                m_bKillEvrotecOnExit = false;
            }
            else
            {
                if (m_bDiskPathInfoHasBeenSaved) m_bKillEvrotecOnExit = false;
                else m_bKillEvrotecOnExit = true;
            }

            // Stopping the timers before navigating keeps the camera search from ticking on while
            // the finish page is shown.
            if (m_Timer_FindCameras_TimeoutTimer != null) m_Timer_FindCameras_TimeoutTimer.Stop();
            if (m_Timer_FindCameras_TestSequencer != null) m_Timer_FindCameras_TestSequencer.Stop();
            if (m_Timer_FindCameras_OneSecTick != null) m_Timer_FindCameras_OneSecTick.Stop();
            if (m_Timer_DetectNicPlugIn != null) m_Timer_DetectNicPlugIn.Stop();

            NextTo_ThreadSafe(this.m_wpFinish);
        }
    }
}
