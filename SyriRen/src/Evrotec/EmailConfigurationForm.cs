/*
 * Lets the user edit the outgoing mail settings and the list of alert recipients, check them, and
 * send a test message. Load copies the values held by G.Mail into the controls and records whether
 * the setup was valid on entry. SaveChanges is the single commit path: it checks the recipients
 * and the field values first, and only when all pass does it write them back to G.Mail through the
 * Set* helpers. Both OK and the test button go through SaveChanges, so a test always runs on saved
 * values. EmailSettings_ProvideHelp turns a failed check into a balloon hint on the matching
 * control.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace SyriRen.Evrotec
{
    public partial class EmailConfigurationForm : Form
    {
        #region Member variables
        /// <summary>
        /// Mask of 'x' characters shown in the password box; its length matches the stored
        /// password, and SetEmailAccountPassword compares the box against it to detect whether the
        /// user typed a new password.
        /// </summary>
        String m_obfuscatedPassword = null;
        /// <summary>
        /// Validation result of the stored settings, captured once in Load; SaveChanges uses it to
        /// decide whether cameras get a default alert action.
        /// </summary>
        CMail.EmailSetupResult m_SetupStatusOnEntry;
        /// <summary>
        /// Caption of the test button, saved while a test send is in progress and put back when the
        /// last recipient result arrives.
        /// </summary>
        String m_TestButtonText_TempSave = null;
        /// <summary>
        /// Per-recipient result counters for the current test send, reset before each send and read
        /// when the last result comes in.
        /// </summary>
        int m_NumTestMessageRecipientResultsReceived_Success = 0;
        int m_NumTestMessageRecipientResultsReceived_Failed = 0;
        /// <summary>
        /// Gap in pixels between a divider label's text and the start of its drawn line.
        /// </summary>
        const float DIVIDER_TEXT_PADDING = 2f;
        #endregion

        #region Construction, destruction, and initialization
        public EmailConfigurationForm()
        {
            InitializeComponent();

            AcceptButton = m_Button_OK;
            CancelButton = CancelButton;
        }

        /// <summary>
        /// Fills the controls from G.Mail, snapshots the setup status, and subscribes to password
        /// expiry; FormClosing removes that subscription.
        /// </summary>
        private void EmailConfigurationForm_Load(object sender, EventArgs e)
        {
            //
            // Initialize the password obfuscation string of Xs.
            //
            m_obfuscatedPassword = new string('x', G.Mail.strEmailPassword.Length);

            //
            // Put the private variables into the UI controls.
            //
            m_TextBox_EmailServer.Text = G.Mail.strEmailServer;
            m_TextBox_EmailAccountName.Text = G.Mail.strEmailAccountName;
            m_TextBox_EmailAccountPassword.Text = m_obfuscatedPassword;
            m_TextBox_MyEmailAddress.Text = G.Mail.strMyEmailAddress;

            m_ListBox_EmailDestinations.BeginUpdate();
            m_ListBox_EmailDestinations.Items.Clear();
            foreach (System.Net.Mail.MailAddress mailAddr in G.Mail.EmailDestinations_AlertsList)
            {
                m_ListBox_EmailDestinations.Items.Add(mailAddr.Address);
            }
            m_ListBox_EmailDestinations.EndUpdate();


            // Edit and Remove act on the selected item, so they are enabled only while an item is
            // selected.
            bool bSelectedIndex = (m_ListBox_EmailDestinations.SelectedIndex >= 0);
            m_Button_EmailDestRemove.Enabled = bSelectedIndex;
            m_Button_EmailDestEdit.Enabled = bSelectedIndex;

            //
            // Validate the email values in the private variables that CMail is using.
            //
            m_SetupStatusOnEntry = G.Mail.ValidateEmailValues(G.Mail.EmailDestinations_AlertsList, true);

            G.Password.PasswordAuthorizationExpired += new EventHandler(PasswordAuthorizationExpired);
        }

        /// <summary>
        /// Closes the dialog when the password authorization expires, but only when setup options
        /// are password-protected; otherwise the dialog stays open.
        /// </summary>
        void PasswordAuthorizationExpired(object sender, EventArgs e)
        {
            //
            // Close this dialog if we have passwords enabled and protect the settings dialogs
            //
            if (G.Password.AccessControlObject.ProtectSetupOptions)
            {
                Close();
            }
        }

        /// <summary>
        /// Delegate types used by EnableUserInputs and EmailSettings_ProvideHelp to call themselves
        /// again on the UI thread through BeginInvoke.
        /// </summary>
        delegate void Delegate_EnableUserInputs(bool bEnable);

        delegate void Delegate_EmailSetupResult(CMail.EmailSetupResult r);

        private void UpdateEmailAccountName(String newAccountName)
        {
            m_TextBox_EmailAccountName.Text = newAccountName;
        }
        #endregion

        #region Request to show the dialog
        /// <summary>
        /// Shows the dialog modally, first asking for the password when setup options are protected
        /// and a private password is in use; any result other than CorrectPwd leaves DialogResult
        /// as Cancel and the dialog is never shown.
        /// </summary>
        public void ShowFormRequest(Form owner)
        {
            if (G.Password.AccessControlObject.ProtectSetupOptions &&
                G.Password.bUsingPrivatePassword)
            {
                CPassword.PwdAuthenticateResult result = G.Password.AuthenticatePassword(Properties.Resources.PasswordAuthenticationReason_EditEmailSettings, true);
                if (result != CPassword.PwdAuthenticateResult.CorrectPwd)
                {
                    DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            ShowDialog(owner);
        }

        /// <summary>
        /// Each time the form becomes visible, it checks the values G.Mail holds and points the
        /// user at the first problem, if there is one.
        /// </summary>
        private void EmailConfigurationForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                Activate();
                // Validate the email values in the private variables that CMail is using.
                CMail.EmailSetupResult r = G.Mail.ValidateEmailValues(CMail.RecipientsType.AlertsRecipients, true);
                EmailSettings_ProvideHelp(r);
            }
        }

        private void EmailConfigurationForm_Activated(object sender, EventArgs e)
        {
            // Registers this form with the main form as the one help requests refer to while it is
            // active.
            G.MainForm.FormForHelp = this;
        }

        private void EmailConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pairs with the subscription made in Load, so the closed form no longer receives
            // expiry events.
            G.Password.PasswordAuthorizationExpired -= PasswordAuthorizationExpired;
        }
        #endregion

        #region Button handlers on form
        private void m_Button_Help_Click(object sender, EventArgs e)
        {
            G.MainForm.ShowHelp_TopicId(CMainForm.HelpIds.HID_EmailSetup);
        }
        #endregion

        #region Validation - SetElement functions
        /// <summary>
        /// Trims the sender address and stores it in G.Mail. When AutoDetectSmtpServer returns a
        /// server for the address, it fills and stores the server too. An empty account box is
        /// filled from the part before '@'.
        /// </summary>
        private void SetEmailAddress() 
        {
            String val = m_TextBox_MyEmailAddress.Text.Trim();
            m_TextBox_MyEmailAddress.Text = val;
            G.Mail.strMyEmailAddress = val;

            //
            // If the SMTP server can be auto-detected, then fill it in with the auto-detect result.
            //
            String strServer = G.Mail.AutoDetectSmtpServer(val);
            if (strServer != null)
            {
                m_TextBox_EmailServer.Text = strServer;
                SetEmailServerName();
            }

            //
            // If the email account name isn't set, then set it to the first part of the
            // email address.
            //
            if (m_TextBox_EmailAccountName.Text.Length == 0)
            {
                String[] strAddressSplit = val.Split(new Char[] { '@' });
                if (strAddressSplit.Length > 1)
                {
                    m_TextBox_EmailAccountName.Text = strAddressSplit[0];
                }
            }
        }

        private void SetEmailAccountName()
        {
            G.Mail.strEmailAccountName = m_TextBox_EmailAccountName.Text.Trim();
            m_TextBox_EmailAccountName.Text = G.Mail.strEmailAccountName;
        }

        /// <summary>
        /// Stores a new password only when the box no longer equals the mask. Untouched or
        /// mask-only text keeps the stored password.
        /// </summary>
        private void SetEmailAccountPassword()
        {
            String textBoxValue = m_TextBox_EmailAccountPassword.Text.Trim();
            if (m_obfuscatedPassword != textBoxValue)
            {
                // The user has changed the text in the password textbox.
                G.Mail.strEmailPassword = textBoxValue;
                // Example: typing "abc" stores "abc" and redraws the box as "xxx", so the
                // comparison keeps working on the next save.
                m_obfuscatedPassword = new string('x', G.Mail.strEmailPassword.Length);
                m_TextBox_EmailAccountPassword.Text = m_obfuscatedPassword;
            }
        }

        private void SetEmailServerName()
        {
            G.Mail.strEmailServer = m_TextBox_EmailServer.Text.Trim();
            m_TextBox_EmailServer.Text = G.Mail.strEmailServer;
        }
        #endregion

        #region Send test message event handlers
        /// <summary>
        /// Saves and checks the settings, optionally warns about a paid mail service, then sends a
        /// test message. The UI stays locked until CMail reports the result for the last recipient.
        /// </summary>
        private void m_Button_EmailTest_Click(object sender, EventArgs e)
        {
            // SaveChanges already shows its own hint or message box on failure, so this handler
            // just stops.
            bool bProceed = SaveChanges();
            if (!bProceed)
            {
                // There is a UI error condition to be cleaned up.
                // This causes the UI controls to be lit up and tooltip to be shown for correction.
                return;
            }

            //
            // Check the entries for send of a test message.
            //
            CMail.EmailSetupResult validateResult = G.Mail.ValidateEmailValues(CMail.RecipientsType.AlertsRecipients, true);
            if (validateResult != CMail.EmailSetupResult.NoErrors)
            {
                return;
            }

            //
            // Change the UI so the user knows things are in progress.
            //
            EnableUserInputs(false);

            //
            // Let the user cancel if they run into a service that charges.
            //
            bool confirmed = true;

            String serviceName;
            // When the server is recognised as a paid service, its name comes back in serviceName
            // for the Yes/No question; No skips the send.
            if (G.Mail.CheckIfEmailServerRequiresPayService(out serviceName))
            {
                string confirmQuestion = string.Format(CultureInfo.CurrentCulture, Properties.Resources.EmailConfigurationForm_EMailServerRequiresPaidSubscription, serviceName);
                DialogResult result = MessageBox.Show(this,
                    confirmQuestion,
                    Properties.Resources.EmailConfigurationForm_PayServiceWarning,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    confirmed = false;
                    EnableUserInputs(true);
                }
            }

            if (confirmed == true)
            {
                //
                // Write the test message info to the event log.
                //
                G.EvrotecEventLog.Write(SyriRen.Logging.LogLevel.Info,
                    string.Format(CultureInfo.InvariantCulture, "MAIL:  Sending email test message using server {0}, account {1}", G.Mail.strEmailServer, G.Mail.strEmailAccountName));

                //
                // Save the old text so it can be put back when the new message has been response.
                //
                m_TestButtonText_TempSave = m_Button_EmailTest.Text;

                //
                // Show the "Please wait" text.
                //
                m_Button_EmailTest.Text = Properties.Resources.EmailConfigurationForm_ButtonText_Sending;
                m_Button_EmailTest.Enabled = false;

                // Counters start at zero for every send, because the handler totals results across
                // all recipients of this one message.
                m_NumTestMessageRecipientResultsReceived_Success = 0;
                m_NumTestMessageRecipientResultsReceived_Failed = 0;

                //
                // Register for the response from the SMTP server.
                //
                G.Mail.OnSendMessageResult += CMail_OnSendTestMessageResult;
                
                //
                // Post a test message.
                //
                G.Mail.SendTestMessage();
            }
        }

        /// <summary>
        /// Called once per recipient with that recipient's outcome. On the last one it logs a
        /// summary, confirms success, and unlocks the form. Example: 2 successes and 1 failure log
        /// "sent to 2 of 3 recipients" and still show the success box.
        /// </summary>
        private void CMail_OnSendTestMessageResult(object sender, CMail.SendMessageResultEventArgs e)
        {
            if (e.Success)
            {
                m_NumTestMessageRecipientResultsReceived_Success++;
            }
            else
            {
                m_NumTestMessageRecipientResultsReceived_Failed++;
            }
            
            if (e.bIsLastRecipient)
            {
                //
                // Unregister for new messages.
                //
                G.Mail.OnSendMessageResult -= CMail_OnSendTestMessageResult;

                // The three log branches cover all-success, mixed and all-failure; with both
                // counters at zero none of them runs.
                if ((m_NumTestMessageRecipientResultsReceived_Success > 0) &&
                    (m_NumTestMessageRecipientResultsReceived_Failed == 0))
                {
                    G.EvrotecEventLog.Write(SyriRen.Logging.LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "MAIL:  Test message successfully sent to {0} recipients", m_NumTestMessageRecipientResultsReceived_Success));
                }
                else if ((m_NumTestMessageRecipientResultsReceived_Success > 0) &&
                         (m_NumTestMessageRecipientResultsReceived_Failed > 0))
                {
                    G.EvrotecEventLog.Write(SyriRen.Logging.LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "MAIL:  Test message successfully sent to {0} of {1} recipients",
                        m_NumTestMessageRecipientResultsReceived_Success,
                        (m_NumTestMessageRecipientResultsReceived_Success + m_NumTestMessageRecipientResultsReceived_Failed)));
                }
                else if ((m_NumTestMessageRecipientResultsReceived_Success == 0) &&
                         (m_NumTestMessageRecipientResultsReceived_Failed > 0))
                {
                    G.EvrotecEventLog.Write(SyriRen.Logging.LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "MAIL:  Test message failed to all {0} recipients", m_NumTestMessageRecipientResultsReceived_Failed));
                }

                // The success box appears when at least one recipient accepted the message; a send
                // where every recipient failed shows no box here.
                if (m_NumTestMessageRecipientResultsReceived_Success > 0)
                {
                    DialogResult result = MessageBox.Show(this,
                                    Properties.Resources.EmailConfigurationForm_MessageSuccessfullySent,
                                    Properties.Resources.EmailConfigurationForm_SentTestMessageToServer,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                //
                // Restore the "Send test" text.
                //
                m_Button_EmailTest.Text = m_TestButtonText_TempSave;
                m_Button_EmailTest.Enabled = true;

                EnableUserInputs(true);
            }
        }

        /// <summary>
        /// Enables or disables every edit control at once. When called off the UI thread, it
        /// re-posts itself through BeginInvoke and returns.
        /// </summary>
        private void EnableUserInputs(bool bEnable)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Delegate_EnableUserInputs(EnableUserInputs), bEnable);
                return;
            }

            m_TextBox_EmailAccountName.Enabled = bEnable;
            m_TextBox_EmailAccountPassword.Enabled = bEnable;
            m_TextBox_EmailServer.Enabled = bEnable;
            m_TextBox_MyEmailAddress.Enabled = bEnable;
            m_Button_EmailDestAdd.Enabled = bEnable;
            m_ListBox_EmailDestinations.Enabled = bEnable;
            m_Button_OK.Enabled = bEnable;
            m_Button_Cancel.Enabled = bEnable;

            if (bEnable)
            {
                // Re-enabling lets the selection handler decide Edit and Remove again, so they do
                // not come back on with nothing selected.
                m_ListBox_EmailDestinations_SelectedIndexChanged(null, null);
                Cursor = Cursors.Default;
            }
            else
            {
                m_Button_EmailDestEdit.Enabled = false;
                m_Button_EmailDestRemove.Enabled = false;
                Cursor = Cursors.WaitCursor;
            }
        }
        #endregion

        #region Email destinations edit event handlers
        /// <summary>
        /// Selects the whole password mask on click, so typing replaces it instead of adding to the
        /// x's.
        /// </summary>
        private void m_TextBox_EmailAccountPassword_Click(object sender, EventArgs e)
        {
            if (m_TextBox_EmailAccountPassword.Text.Length > 0)
            {
                m_TextBox_EmailAccountPassword.SelectAll();
            }
        }

        /// <summary>
        /// DoubleClick carries no position, so the current mouse position is converted into list
        /// coordinates. A double-click on an item edits it; one on empty space, where
        /// IndexFromPoint returns a negative index, adds a new recipient.
        /// </summary>
        private void m_ListBox_EmailDestinations_DoubleClick(object sender, EventArgs e)
        {
            //
            // Make sure the double-click is within the rectangle of an item before acting.
            //
            Point pt_mousein_screen_coords = Control.MousePosition;
            Point pt_mousein_lb_coords = m_ListBox_EmailDestinations.PointToClient(pt_mousein_screen_coords);
            int index = m_ListBox_EmailDestinations.IndexFromPoint(pt_mousein_lb_coords);
            if (index >= 0)
            {
                m_Button_EmailDestEdit.PerformClick();
            }
            else
            {
                m_Button_EmailDestAdd.PerformClick();
            }
        }

        /// <summary>
        /// Enter edits the selected recipient or adds one when none is selected; Delete removes
        /// only when something is selected. Handled stops the key from reaching other handlers.
        /// </summary>
        private void m_ListBox_EmailDestinations_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (m_ListBox_EmailDestinations.SelectedIndex >= 0)
                    {
                        m_Button_EmailDestEdit.PerformClick();
                        e.Handled = true;
                    }
                    else
                    {
                        m_Button_EmailDestAdd.PerformClick();
                        e.Handled = true;
                    }
                    break;
                case Keys.Delete:
                    if (m_ListBox_EmailDestinations.SelectedIndex >= 0)
                    {
                        m_Button_EmailDestRemove.PerformClick();
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the address dialog just to the right of the list. Example: a list at screen
        /// (200,150) that is 180 wide puts the dialog at (380,150). A non-empty new address is
        /// added and selected, unless G.Mail reports it already exists.
        /// </summary>
        private void m_Button_EmailDestAdd_Click(object sender, EventArgs e)
        {
            Point ptListboxLocationInScreenCoords = m_ListBox_EmailDestinations.Parent.PointToScreen(m_ListBox_EmailDestinations.Location);
            Point ptEditLocation = new Point(ptListboxLocationInScreenCoords.X + m_ListBox_EmailDestinations.Width, ptListboxLocationInScreenCoords.Y);
            using (SetupEmailAddressForm dlg = new SetupEmailAddressForm(ptEditLocation))
            {
                DialogResult result = dlg.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    String newval = dlg.EmailAddress;
                    if (newval != null && newval.Length > 0)
                    {
                        if (m_ListBox_EmailDestinations.Items.Contains(newval))
                        {
                            MessageBox.Show(this, Properties.Resources.EmailConfiguration_AddressIsAlreadyEntered, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            int rval = m_ListBox_EmailDestinations.Items.Add(newval);
                            if (rval >= 0)
                            {
                                m_ListBox_EmailDestinations.SelectedIndex = rval;
                            }
                        }
                    }

                    G.Mail.ValidateEmailValues(CMail.RecipientsType.AlertsRecipients, true);
                }
            }
        }

        /// <summary>
        /// Replaces the selected address with the edited one. Empty or unchanged results do
        /// nothing, and a value already in the list is refused with a warning.
        /// </summary>
        private void m_Button_EmailDestEdit_Click(object sender, EventArgs e)
        {
            int index = m_ListBox_EmailDestinations.SelectedIndex;
            if (index >= 0)
            {
                String oldval = m_ListBox_EmailDestinations.Items[index] as String;

                Point ptListboxLocationInScreenCoords = m_ListBox_EmailDestinations.Parent.PointToScreen(m_ListBox_EmailDestinations.Location);
                Point ptEditLocation = new Point(ptListboxLocationInScreenCoords.X + m_ListBox_EmailDestinations.Width, ptListboxLocationInScreenCoords.Y);
                using (SetupEmailAddressForm dlg = new SetupEmailAddressForm(ptEditLocation))
                {
                    dlg.EmailAddress = oldval;
                    DialogResult result = dlg.ShowDialog(this);
                    if (result == DialogResult.OK)
                    {
                        String newval = dlg.EmailAddress;
                        if (newval != null && newval.Length > 0 && newval != oldval)
                        {
                            if (m_ListBox_EmailDestinations.Items.Contains(newval))
                            {
                                MessageBox.Show(this, Properties.Resources.EmailConfiguration_AddressIsAlreadyEntered, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                m_ListBox_EmailDestinations.Items[index] = newval;
                                m_ListBox_EmailDestinations.SelectedIndex = index;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the selected address and keeps the selection near the same spot. Example: in a
        /// 3-item list, removing index 0 selects the new index 0, and removing index 2 selects
        /// index 1.
        /// </summary>
        private void m_Button_EmailDestRemove_Click(object sender, EventArgs e)
        {
            int index = m_ListBox_EmailDestinations.SelectedIndex;
            if (index >= 0)
            {
                //
                // Remove the item.
                //
                m_ListBox_EmailDestinations.Items.RemoveAt(index);

                //
                // Pick the appropriate item to select, so the user does not see the list controls
                // scroll up or down.
                //

                //
                // Selected index should stay the same because an item was removed, unless removed last item.
                //
                if (index < m_ListBox_EmailDestinations.Items.Count)
                {
                    m_ListBox_EmailDestinations.SelectedIndex = index;
                }
                else
                {
                    // When the last remaining item is removed, index is 0 and Count is 0, so this
                    // sets SelectedIndex to -1 and the list has no selection.
                    if ((index - 1) < m_ListBox_EmailDestinations.Items.Count)
                    {
                        m_ListBox_EmailDestinations.SelectedIndex = index - 1;
                    }
                }
            }
        }

        private void m_ListBox_EmailDestinations_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool bSelectedIndex = (m_ListBox_EmailDestinations.SelectedIndex >= 0);
            m_Button_EmailDestRemove.Enabled = bSelectedIndex;
            m_Button_EmailDestEdit.Enabled = bSelectedIndex;
        }
        #endregion

        #region Closing
        /// <summary>
        /// The dialog closes with OK only when SaveChanges succeeds; otherwise it stays open with
        /// the hint showing.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (SaveChanges())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void FormCancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion
        
        #region SaveChanges
        /// <summary>
        /// Commits the dialog in stages. It builds a recipient collection and stops at the first
        /// invalid address. An empty list gets a hint on the Add button. Then it checks all field
        /// values together with that collection, and only when everything passes writes to G.Mail.
        /// Returns false, with nothing written, on any failure.
        /// </summary>
        private bool SaveChanges()
        {
            bool bAllValid = true;

            //
            // Email recipients addresses
            //
            System.Net.Mail.MailAddressCollection recipientsCollection = new System.Net.Mail.MailAddressCollection();
            if (m_ListBox_EmailDestinations.Items.Count > 0)
            {
                foreach (Object eachaddress in m_ListBox_EmailDestinations.Items)
                {
                    // Items are always added as strings by this form, so non-string items are
                    // skipped without being checked or collected.
                    if (eachaddress is String)
                    {
                        bool bItemValid = CMail.ValidateEmailAddress(eachaddress as String);
                        if (bItemValid)
                        {
                            recipientsCollection.Add(eachaddress as String);
                        }
                        else
                        {
                            StringBuilder strMsg = new StringBuilder();
                            strMsg.AppendFormat(Properties.Resources.EmailConfigurationForm_ErrorAddingEmailRecipient0, (eachaddress as String));
                            strMsg.Append(Environment.NewLine);
                            strMsg.Append(Properties.Resources.EmailConfigurationForm_PleaseCheckThisItemAndRetry);
                            MessageBox.Show(strMsg.ToString(), Properties.Resources.EmailConfigurationForm_InvalidEmailRecipient, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            bAllValid = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                CMail.EmailSetupResult emptyListResult = CMail.EmailSetupResult.EmptyRecipientsList;
                EmailSettings_ProvideHelp(emptyListResult);
                bAllValid = false;
            }

            if (bAllValid)
            {
                // Validates the raw box text, trimmed only later by the Set* helpers, with the
                // collection built above.
                CMail.EmailSetupResult result = G.Mail.ValidateEmailValues(m_TextBox_MyEmailAddress.Text, m_TextBox_EmailAccountName.Text,
                    m_TextBox_EmailAccountPassword.Text, m_TextBox_EmailServer.Text, recipientsCollection, true);

                if (result != CMail.EmailSetupResult.NoErrors)
                {
                    bAllValid = false;
                    EmailSettings_ProvideHelp(result);
                }
            }

            //
            // Save the recipients, the SMTP account params and our email address once all
            // the email info is valid.
            //
            if (bAllValid)
            {
                // The order matters: the account name is set before SetEmailAddress, which fills
                // the account box only when it is empty.
                G.Mail.EmailDestinations_AlertsList = recipientsCollection;
                SetEmailAccountName();
                SetEmailAccountPassword();
                SetEmailAddress();
                SetEmailServerName();

                //
                // Now see if the email setup status has changed from invalid to valid.
                // If the alert is set to None we change it to send video, like a convenient
                // default.
                //
                if (m_SetupStatusOnEntry != CMail.EmailSetupResult.NoErrors)
                {
                    for (sbyte camIndex = 0;
                         camIndex < C.s8MaxSyriRenCams;
                         camIndex++)
                    {
                        CCamera cam = G.CameraMgr.CameraIndex2Camera(camIndex);
                        if (cam != null)
                        {
                            // An exception from one camera is logged and the loop goes on to the
                            // next index.
                            try
                            {
                                if (cam.AlertAction_Manual == CCamera.AlertActions.DoNothing)
                                {
                                    cam.AlertAction_Manual = CCamera.AlertActions.SendVideoFrame;
                                }
                            }
                            catch { G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "EmailConfigurationForm, exception setting alert action when setup is valid!"), true); }
                        }
                    }
                }
            }

            return bAllValid;
        }
        #endregion
        
        /// <summary>
        /// Shows a balloon hint for a failed check on the control that needs fixing, re-posting
        /// itself to the UI thread when needed. Results not matched below, such as AllValid, leave
        /// no control chosen and show nothing.
        /// </summary>
        public void EmailSettings_ProvideHelp(CMail.EmailSetupResult result)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Delegate_EmailSetupResult(EmailSettings_ProvideHelp), result);
                return;
            }

            String text = "";
            m_ToolTip_Balloon.ToolTipTitle = Properties.Resources.EmailConfigurationForm_MissingOrInvalidEntry;

            Control ctrlToHighlight = null;
            if (result == CMail.EmailSetupResult.BadMyEmailAddress)
            {
                text = Properties.Resources.SetupEmailAddressForm_PleaseEnterAValidEmailAddress;
                ctrlToHighlight = m_TextBox_MyEmailAddress;
            }
            if (result == CMail.EmailSetupResult.BadAccountName)
            {
                text = Properties.Resources.EmailConfigurationForm_PleaseEnterTheUsernameForYourEMailServer;
                ctrlToHighlight = m_TextBox_EmailAccountName;
            }
            if (result == CMail.EmailSetupResult.BadPassword)
            {
                text = Properties.Resources.EmailConfigurationForm_PleaseEnterThePasswordForYourEMailAccount;
                ctrlToHighlight = m_TextBox_EmailAccountPassword;
            }
            if (result == CMail.EmailSetupResult.BadServerName)
            {
                text = Properties.Resources.EmailConfigurationForm_PleaseEnterYourOutgoingEMailServer;
                ctrlToHighlight = m_TextBox_EmailServer;
            }
            if (result == CMail.EmailSetupResult.EmptyRecipientsList)
            {
                text = Properties.Resources.EmailConfigurationForm_PleaseAddAtLeastOneEMailRecipient;
                ctrlToHighlight = m_Button_EmailDestAdd;
            }
            if (result == CMail.EmailSetupResult.BadRecipientsList)
            {
                text = Properties.Resources.EmailConfigurationForm_OneOrMoreEmailRecipientAddressesInvalid;
                ctrlToHighlight = m_Button_EmailDestEdit;
            }

            if (ctrlToHighlight != null)
            {
                // Selecting the text means the user's next keystrokes replace the faulty entry.
                if (ctrlToHighlight is TextBox)
                {
                    (ctrlToHighlight as TextBox).SelectAll();
                }
                ctrlToHighlight.Select();
                // The balloon points at the centre of the control; e.g. a 100x20 box anchors it at
                // (50,10) in the control's own coordinates. It stays up for 3000 ms.
                int positionH = ctrlToHighlight.Width / 2;
                int positionV = ctrlToHighlight.Height / 2;
                m_ToolTip_Balloon.Show(text, ctrlToHighlight, positionH, positionV, 1);
                m_ToolTip_Balloon.Show(text, ctrlToHighlight, positionH, positionV, 3000);
            }
        }

        /// <summary>
        /// PAINT event handler - Divider paint
        /// </summary>
        private void Divider_Paint(object sender, PaintEventArgs e)
        {
            // Draws an etched line to the right of a divider label's text, vertically centred.
            // Example: 13 pixels high gives yCenter 6, a dark line at y 5, and a light line at y
            // 6. The light line reaches one pixel further right, with a short vertical light tick
            // closing the end.
            Control ctrl = (Control) sender;
            Graphics g = e.Graphics;

            // Measure the text.
            SizeF size = g.MeasureString(ctrl.Text, ctrl.Font);

            // Get the client rectangle.
            Rectangle bounds = ctrl.ClientRectangle;

            int yCenter = bounds.Height / 2;

            // Draw the dividing line.
            g.DrawLine(SystemPens.ControlDark, size.Width + DIVIDER_TEXT_PADDING, yCenter - 1, bounds.Width - 2, yCenter - 1);
            g.DrawLine(SystemPens.ControlLightLight, size.Width + DIVIDER_TEXT_PADDING, yCenter, bounds.Width - 2 + 1, yCenter);
            g.DrawLine(SystemPens.ControlLightLight, bounds.Width - 2 + 1, yCenter, bounds.Width - 2 + 1, yCenter - 1);
        }
    }
}
