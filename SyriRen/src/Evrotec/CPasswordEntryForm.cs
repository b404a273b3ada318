/*
 * Runs the console password dialog. On load it copies the stored access-control flags and lock
 * period into the check boxes and the minutes spinner, and it disables the old-password box when
 * the default password is in use. Every text, check-box or spinner change restarts a one-shot
 * timer, and its handler recomputes on the UI thread which controls and whether Accept are
 * enabled. Accept classifies the password edit, warns about unreachable cameras or unfinished
 * HomePlug setup, validates the old, new and confirm entries, sets the password through
 * G.Password, and then writes back the enabled access-control settings. Remote-viewing and
 * password-expiry handlers are attached while the form is open and removed when it closes.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;

namespace SyriRen.Evrotec
{
    internal partial class CPasswordEntryForm : Form
    {
        #region Constructor

        /// <summary>
        /// Builds the controls, prepares the hover images for the round Platinum button, subscribes
        /// to product-registration changes, and creates the timer that defers enable updates.
        /// </summary>
        public CPasswordEntryForm()
        {
            CMainForm mainForm = G.MainForm;
            InitializeComponent();
            this.Icon = MyBitmaps.CommandCenterIcon;

            Icon iconNormal = new Icon(SyriRen.Evrotec.Properties.Resources.PlatinumIcon_Normal, 16, 16);
            Icon iconHot = new Icon(SyriRen.Evrotec.Properties.Resources.PlatinumIcon_Hot, 16, 16);
            // 32x32 bitmaps swapped by the MouseEnter and MouseLeave handlers; the picture box
            // starts with the normal one.
            using (Icon icon32Normal = new Icon(SyriRen.Evrotec.Properties.Resources.PlatinumIcon_Normal, 32, 32)) { m_PlatinumIcon_Normal = icon32Normal.ToBitmap(); }
            using (Icon icon32Hot = new Icon(SyriRen.Evrotec.Properties.Resources.PlatinumIcon_Hot, 32, 32)) { m_PlatinumIcon_Hot = icon32Hot.ToBitmap(); }
            iconNormal.Dispose();
            iconHot.Dispose();
            m_PictureBox_Platinum.Image = m_PlatinumIcon_Normal;
            m_PictureBox_Platinum.Cursor = Cursors.Hand;
            // An ellipse from 0 to 31 clips the picture box to a 32-pixel circle, so only the
            // round icon area paints and takes clicks.
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddEllipse(0, 0, 31, 31);
            m_PictureBox_Platinum.Region = new Region(path);

            // A change in registered products can flip G.RemoteViewing.IsPlatinum, so the handler
            // reloads the whole form state.
            G.RemoteViewing.OnRVRegisteredProductsChanged += new EventHandler(RemoteViewing_OnRVRegisteredProductsChanged);

            this.AcceptButton = m_Button_Accept;
            this.CancelButton = m_Button_Cancel;

            // One-shot timer with a 1 ms interval: many quick triggers collapse into one update,
            // and it runs after the triggering event has finished, so it reads the final Checked
            // and Text values.
            m_Timer_UpdateEnables = new System.Timers.Timer();
            m_Timer_UpdateEnables.Interval = 1;
            m_Timer_UpdateEnables.Enabled = false;
            m_Timer_UpdateEnables.AutoReset = false;
            // SynchronizingObject marshals Elapsed onto this form's thread, which the handler
            // needs because it touches controls.
            m_Timer_UpdateEnables.SynchronizingObject = this;
            m_Timer_UpdateEnables.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_UpdateEnables_Elapsed);
        }

        #endregion

        /// <summary>
        /// Copies stored settings into the controls and sets the old-password box by password kind.
        /// It is also called again from the registered-products handler, so every step here must be
        /// safe to repeat.
        /// </summary>
        private void CPasswordEntryForm_Load(object sender, EventArgs e)
        {
            CPassword._AccessControlObject accessControl = G.Password.AccessControlObject;
            m_CheckBox_ArmDisarmAlerts.Checked = accessControl.ProtectArmDisarm;
            m_CheckBox_ExitCommandCenter.Checked = accessControl.ProtectExitCommandCenter;
            m_CheckBox_PlaybackVideo.Checked = accessControl.ProtectPlayback;
            m_CheckBox_SetupOptions.Checked = accessControl.ProtectSetupOptions;
            m_CheckBox_ShowCommandCenter.Checked = accessControl.ProtectShowCommandCenter;
            m_CheckBox_PTZ.Checked = accessControl.ProtectPanTiltZoom;
            m_CheckBox_DeleteVideoFiles.Checked = accessControl.ProtectFileDelete;
            // TotalMinutes is truncated to whole minutes, so 90 seconds shows as 1. The result
            // must fall in the designer's 1..60 range, because NumericUpDown.Value throws
            // ArgumentOutOfRangeException outside Minimum and Maximum.
            m_NumericUpDown_LockWaitTime.Value = (int)accessControl.PasswordAutoAuthenticatePeriod.TotalMinutes;

            // With the default password there is nothing to prove, so the old box is disabled.
            // CheckForPasswordChangeType and the Accept path both branch on that Enabled state.
            if (G.Password.bPasswordIsDefault == true)
            {
                this.m_Label_OldPassword.Text = SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_UsingDefaultPassword;
                this.m_TextBox_OldPassword.Enabled = false;
                this.m_TextBox_NewPassword.Focus();
            }
            else
            {
                this.m_Label_OldPassword.Text = SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_UsingPrivatePassword;
                this.m_TextBox_OldPassword.Enabled = true;
                this.m_TextBox_OldPassword.Focus();
            }

            // Runs the enable logic once for the freshly loaded values, since no change event has
            // fired yet.
            UpdateButtonEnables_StartTimer(null, null);

            // Moves the panel up to 15 px below the Important label and shrinks the form by the
            // same distance. For example, panel bottom 400, label bottom 100 and panel height 250
            // give top 115 and bottom 365, so the form loses 35 px. Because the panel top is
            // absolute, a repeat call moves it nowhere and changes the height by 0.
            int savePanelBottom = m_Panel_PasswordEntry.Bottom;
            int saveImportantBottom = m_Label_Important.Bottom;
            m_Panel_PasswordEntry.Top = saveImportantBottom + 15;
            this.Height -= (savePanelBottom - m_Panel_PasswordEntry.Bottom);

            // Removing before adding keeps a single subscription when Load runs again from the
            // registered-products handler.
            G.Password.PasswordAuthorizationExpired -= new EventHandler(Password_PasswordAuthorizationExpired);
            G.Password.PasswordAuthorizationExpired += new EventHandler(Password_PasswordAuthorizationExpired);
        }

        /// <summary>
        /// Closes the dialog on expiry only if the setup options themselves are password protected;
        /// otherwise it stays open.
        /// </summary>
        void Password_PasswordAuthorizationExpired(object sender, EventArgs e)
        {
            if (G.Password.AccessControlObject.ProtectSetupOptions == true)
            {
                this.Close();
            }
        }

        /// <summary>
        /// A new delegate with the same target and method compares equal, so these lines detach the
        /// handlers added earlier and leave the global objects without references to this form.
        /// </summary>
        private void CPasswordEntryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            G.RemoteViewing.OnRVRegisteredProductsChanged -= new EventHandler(RemoteViewing_OnRVRegisteredProductsChanged);
            G.Password.PasswordAuthorizationExpired -= new EventHandler(Password_PasswordAuthorizationExpired);
        }

        void RemoteViewing_OnRVRegisteredProductsChanged(object sender, EventArgs e)
        {
            CPasswordEntryForm_Load(null, null);
        }

        /// <summary>
        /// Returns true when a password change may go ahead. It blocks outright while HomePlug
        /// cabling is used and CIntellonUtils has not finished its init. It asks Yes/No when not
        /// every expected camera was found, unless the user password is reported as a Mismatch with
        /// the local adapter password.
        /// </summary>
        private bool CheckAllowPasswordChange()
        {
            // Every connection type except NonHomePlug counts as HomePlug cabling.
            bool bHomePlugCabling = (G.MainForm.NetworkConnectionType != CMainForm.NetworkConnectionTypes.NonHomePlug);

            string sNotReadyMsg = SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_DeviceNotReady_Msg + Environment.NewLine + SyriRen.Evrotec.Properties.Resources.PleaseTryLater;
            if (bHomePlugCabling == true && CIntellonUtils.bIntellonInitDone == false)
            {
                MessageBox.Show(this, sNotReadyMsg, SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_DeviceNotReady_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                // The camera warning only appears while the adapter comparison is anything but
                // Mismatch. A known mismatch skips it, so changing the password can go ahead.
                if (G.CameraMgr.bAllExpectedCamerasFound == false && G.Password.UserPasswordMatchesLocalAdapterPassword() != CPassword.LocalAdapterPasswordMatchResult.Mismatch)
                {
                    // Zero detected cameras and some missing cameras choose different first
                    // sentences; the rest of the message is shared.
                    if (G.CameraMgr.u8NumCameras_Detected == 0)
                    {
                        sb.Append(SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_CheckAllow_Msg1_NoCamerasDetected);
                    }
                    else
                    {
                        sb.Append(SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_CheckAllow_Msg2_NotAllCamerasDetected);
                    }

                    if (bHomePlugCabling == true)
                    {
                        sb.Append(SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_CheckAllow_Msg3_UsingHomePlug);
                    }
                    else
                    {
                        sb.Append(SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_CheckAllow_Msg4_NotUsingHomePlug);
                    }
                    sb.Append(SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_CheckAllow_Msg5_Recommend);
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                    sb.Append(SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_CheckAllow_Msg6_WantToContinue);

                    // Button2 makes No the default, so pressing Enter cancels the change.
                    DialogResult result = MessageBox.Show(this, sb.ToString(), SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_CheckAllow_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.Yes)
                    {
                        //...user intentionally acknowledged this warning
                        return true;   //allow
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;   //allow
                }
            }
        }

        /// <summary>
        /// Handles Accept in two stages. The password stage runs only when
        /// CheckForPasswordChangeType reports a change, and any failure clears bCloseForm. The
        /// settings stage then writes the enabled access-control controls and closes the form.
        /// </summary>
        private void m_Button_Accept_Click(object sender, EventArgs e)
        {
            bool bCloseForm = true;

            if (CheckForPasswordChangeType() != PasswordChangeType.NoChange)
            {
                //...warn if not all cameras are reachable, probably a networking or device connection problem
                if (this.CheckAllowPasswordChange() == true)
                {
                    // Each validator runs only if the previous one passed, so the user sees at
                    // most one error box. The first check always runs.
                    bool bValid = true;
                    if (bValid == true)
                    {
                        bValid = ValidateExistingPassword(true);
                    }
                    if (bValid == true)
                    {
                        bValid = ValidateNewPassword(true);
                    }
                    if (bValid == true)
                    {
                        bValid = ValidateConfirmPassword(true);
                    }

                    string sOldPassword = G.Password.GetUserPassword();
                    // Trimmed values are written back to the boxes, so later reads and the timer
                    // handler see the same text that gets saved.
                    string sNewPassword = m_TextBox_NewPassword.Text.Trim();
                    m_TextBox_NewPassword.Text = sNewPassword;
                    string sNewPasswordConfirm = m_TextBox_NewPasswordConfirm.Text.Trim();
                    m_TextBox_NewPasswordConfirm.Text = sNewPasswordConfirm;

                    //...If blank and confirm is blank, user requests changing the password from Private to Default.
                    if (bValid == true && sNewPassword.Length == 0 && sNewPasswordConfirm.Length == 0)
                    {
                        // The old password already equals the literal that a reset assigns, so no
                        // warning is needed and the values stay equal.
                        if (sOldPassword == "SelneVik")
                        {
                            sNewPassword = "SelneVik";
                        }
                        else
                        {
                            //...warn the user
                            string sWarn = SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_Reset_Msg1;
                            // The extra warning is added only when at least one protection check
                            // box is ticked; the lock time is not counted.
                            if (bAnyPasswordProtectionFeaturesSelected)
                            {
                                sWarn += Environment.NewLine + SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_Reset_Msg2;
                            }
                            System.Windows.Forms.DialogResult resultWarn = MessageBox.Show(this, sWarn, SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_Reset_Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                            if (resultWarn == System.Windows.Forms.DialogResult.OK)
                            {
                                sNewPassword = "SelneVik";
                            }
                            else
                            {
                                // Cancelling the reset warning counts as invalid, which keeps the
                                // form open and clears the entries below.
                                bValid = false;
                            }
                        }
                    }

                    // The password is written when it differs or when the background checker
                    // flagged an adapter mismatch, so saving the same password again re-sends it.
                    // If both are equal and matched and the entries are valid, nothing is set and
                    // the form goes on to save settings.
                    if (sOldPassword != sNewPassword || G.BkgdErrorChecker.bLocalAdapterPasswordMatch == false || bValid == false)
                    {
                        if (bValid == true)
                        {
                            bool bAllShmCamerasMustBeReachable = true;
                            bool bCheckForPublicPrivateMatch = false;
                            SetPasswordModes mode = SetPasswordModes.NormalPasswordChange;
                            //...Clear the local adapter password match result; changing the password
                            //...is expected to resolve a local adapter password mismatch.
                            G.BkgdErrorChecker.bLocalAdapterPasswordMatch = true;
                            // All cameras must be reachable, and no public/private match check is
                            // requested for this normal change.
                            G.Password.SetUserPassword(sNewPassword, bAllShmCamerasMustBeReachable, mode, bCheckForPublicPrivateMatch);
                        }
                        else
                        {
                            // Failure path: the dialog stays open with the new and confirm boxes
                            // empty, and focus goes to the first box the user must fill again.
                            bCloseForm = false;

                            // Resetting DialogResult to None keeps a modal dialog from closing on
                            // this click.
                            this.DialogResult = DialogResult.None;

                            m_TextBox_NewPassword.Text = String.Empty;
                            m_TextBox_NewPasswordConfirm.Text = String.Empty;
                            // With a private password the old entry is also cleared and focused,
                            // because it must be typed again.
                            if (G.Password.bUsingPrivatePassword == true)
                            {
                                m_TextBox_OldPassword.Text = String.Empty;
                                m_TextBox_OldPassword.Focus();
                            }
                            else
                            {
                                m_TextBox_NewPassword.Focus();
                            }
                        }
                    }
                }
                else
                {
                    bCloseForm = false;
                }
            }

            if (bCloseForm == true)
            {
                CPassword._AccessControlObject accessControl = G.Password.AccessControlObject;
                // An enabled but empty old box means a private password is set and only settings
                // were changed. The user is asked to authenticate, and any answer other than
                // CorrectPwd returns with the form open and nothing saved.
                if (m_TextBox_OldPassword.Enabled == true && String.IsNullOrEmpty(m_TextBox_OldPassword.Text) == true)
                {
                    //...user is not entering an old/current password, test to see if we need one (ask the user)
                    CPassword.PwdAuthenticateResult pwdAuthResult = G.Password.AuthenticatePassword(SyriRen.Evrotec.Properties.Resources.PasswordAuthenticationReason_ChangeAccessControlOptions, false);
                    if (pwdAuthResult != CPassword.PwdAuthenticateResult.CorrectPwd)
                    {
                        return;
                    }
                    //...else, password was correct
                }

                //...update the control
                if (m_CheckBox_ArmDisarmAlerts.Enabled == true)
                {
                    accessControl.ProtectArmDisarm = m_CheckBox_ArmDisarmAlerts.Checked;
                }
                if (m_CheckBox_ExitCommandCenter.Enabled == true)
                {
                    accessControl.ProtectExitCommandCenter = m_CheckBox_ExitCommandCenter.Checked;
                }
                if (m_CheckBox_PlaybackVideo.Enabled == true)
                {
                    accessControl.ProtectPlayback = m_CheckBox_PlaybackVideo.Checked;
                }
                if (m_CheckBox_SetupOptions.Enabled == true)
                {
                    accessControl.ProtectSetupOptions = m_CheckBox_SetupOptions.Checked;
                }
                if (m_CheckBox_ShowCommandCenter.Enabled == true)
                {
                    accessControl.ProtectShowCommandCenter = m_CheckBox_ShowCommandCenter.Checked;
                }
                if (m_CheckBox_PTZ.Enabled == true)
                {
                    accessControl.ProtectPanTiltZoom = m_CheckBox_PTZ.Checked;
                }
                if (m_CheckBox_DeleteVideoFiles.Enabled == true)
                {
                    accessControl.ProtectFileDelete = m_CheckBox_DeleteVideoFiles.Checked;
                }
                if (m_NumericUpDown_LockWaitTime.Enabled == true)
                {
                    // Converts the whole minutes in the spinner back to a TimeSpan; 5 becomes five
                    // minutes.
                    G.Password.AccessControlObject.PasswordAutoAuthenticatePeriod = TimeSpan.FromMinutes((double)m_NumericUpDown_LockWaitTime.Value);
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
                this.Dispose();
            }
        }

        /// <summary>
        /// Cancel writes nothing; the flags and password stay as loaded.
        /// </summary>
        private void m_Button_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// Returns true for the default password without looking at the box. Otherwise the trimmed
        /// old entry must equal G.Password.GetUserPassword(). An empty entry against a non-empty
        /// password gets its own message, and two empty strings compare equal and pass.
        /// </summary>
        public bool ValidateExistingPassword(bool setFocusIfInvalid)
        {
            if (G.Password.bPasswordIsDefault == true)
            {
                return true;
            }

            string sPwd = G.Password.GetUserPassword();
            string sOldPwd = m_TextBox_OldPassword.Text.Trim();
            if (sOldPwd.Length <= 0 && sPwd.Length > 0)
            {
                MessageBox.Show(this, SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_MissingPassword_Msg, SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_MissingPassword_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (setFocusIfInvalid == true)
                {
                    m_TextBox_OldPassword.Focus();
                }
                return false;
            }
            else if (sOldPwd.CompareTo(sPwd) != 0)
            {
                MessageBox.Show(this, SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_InvalidPassword_Msg, SyriRen.Evrotec.Properties.Resources.InvalidPassword_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (setFocusIfInvalid == true)
                {
                    m_TextBox_OldPassword.Focus();
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// An empty new password passes because Accept treats it as a reset or as no password
        /// change. Any other value must pass G.Password.CheckForValidLength, and the error text is
        /// formatted with C.s16PwdLen_Min and C.s16PwdLen_Max as its two arguments.
        /// </summary>
        public bool ValidateNewPassword(bool setFocusIfInvalid)
        {
            string sNewPassword = m_TextBox_NewPassword.Text.Trim();
            if (sNewPassword.Length == 0)
            {
                return true;
            }
            else
            {
                if (!G.Password.CheckForValidLength(sNewPassword))
                {
                    MessageBox.Show(this, string.Format(SyriRen.Evrotec.Properties.Resources.InvalidPassword_Suggest,
                        C.s16PwdLen_Min, C.s16PwdLen_Max),
                        SyriRen.Evrotec.Properties.Resources.InvalidPassword_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (setFocusIfInvalid == true)
                    {
                        m_TextBox_NewPassword.Focus();
                    }
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Both boxes empty passes. A new password with an empty confirm gets the missing-confirm
        /// message. A confirm typed with an empty new box falls through to the mismatch message.
        /// </summary>
        public bool ValidateConfirmPassword(bool setFocusIfInvalid)
        {
            string sNewPassword = m_TextBox_NewPassword.Text.Trim();
            string sNewPasswordConfirm = m_TextBox_NewPasswordConfirm.Text.Trim();
            if (sNewPassword.Length == 0 && sNewPasswordConfirm.Length == 0)
            {
                //...user does not wish to do anything here, not specifying new or confirm could
                //...be an update to which features are protected, i.e., access control check-boxes
                return true;
            }
            else if (sNewPasswordConfirm.Length <= 0 && sNewPassword.Length > 0)
            {
                MessageBox.Show(this, SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_MissingPassword_ConfirmNew, SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_MissingPassword_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (setFocusIfInvalid == true)
                {
                    m_TextBox_NewPasswordConfirm.Focus();
                }
                return false;
            }
            else if (sNewPassword.CompareTo(sNewPasswordConfirm) != 0)
            {
                MessageBox.Show(this, SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_NotMatch_Msg, SyriRen.Evrotec.Properties.Resources.PasswordEntryForm_NotMatch_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (setFocusIfInvalid == true)
                {
                    m_TextBox_NewPasswordConfirm.Focus();
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Marks this form as the one G.MainForm uses for help while it is active.
        /// </summary>
        private void CPasswordEntryForm_Activated(object sender, EventArgs e)
        {
            G.MainForm.FormForHelp = this;
        }

        #region Platinum Features

        private void m_PictureBox_Platinum_MouseEnter(object sender, EventArgs e)
        {
            m_PictureBox_Platinum.Image = m_PlatinumIcon_Hot;
        }

        private void m_PictureBox_Platinum_MouseLeave(object sender, EventArgs e)
        {
            m_PictureBox_Platinum.Image = m_PlatinumIcon_Normal;
        }

        /// <summary>
        /// Opens the Platinum notice for the PasswordLock feature modally; the using block disposes
        /// it after it closes.
        /// </summary>
        private void m_PictureBox_Platinum_Click(object sender, EventArgs e)
        {
            using (PlatinumNoticeForm dlg = new PlatinumNoticeForm(this, PlatinumNoticeForm.PlatinumFeatures.PasswordLock))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Shared handler for every text, check-box and spinner change; it only restarts the
        /// one-shot timer.
        /// </summary>
        private void UpdateButtonEnables_StartTimer(object sender, EventArgs e)
        {
            m_Timer_UpdateEnables.Start();
        }

        /// <summary>
        /// Recomputes enables from the current controls. Access-control controls are enabled only
        /// with Platinum, and without a private password they also need a matching non-empty new
        /// pair. Accept turns on when an enabled setting differs from its stored value under a
        /// private password, or when any password change is detected.
        /// </summary>
        void m_Timer_UpdateEnables_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            CPassword._AccessControlObject accessControl = G.Password.AccessControlObject;

            bool bNewPasswordsMatchedAndValid = false;
            // This check compares untrimmed text, so "abc " and "abc" do not count as a match here
            // even though Accept would trim them equal.
            if ((m_TextBox_NewPassword.Text.Length > 0) && 
                (m_TextBox_NewPasswordConfirm.Text.Length > 0) && 
                m_TextBox_NewPassword.Text == m_TextBox_NewPasswordConfirm.Text)
            {
                bNewPasswordsMatchedAndValid = true;
            }

            bool bPlatinumEnables = true;
            if (!G.RemoteViewing.IsPlatinum)
            {
                bPlatinumEnables = false;
            }
            else if (!G.Password.bUsingPrivatePassword && bNewPasswordsMatchedAndValid == false)
            {
                bPlatinumEnables = false;
            }
            m_CheckBox_ArmDisarmAlerts.Enabled = bPlatinumEnables;
            m_CheckBox_ExitCommandCenter.Enabled = bPlatinumEnables;
            m_CheckBox_PlaybackVideo.Enabled = bPlatinumEnables;
            m_CheckBox_SetupOptions.Enabled = bPlatinumEnables;
            m_CheckBox_ShowCommandCenter.Enabled = bPlatinumEnables;
            m_CheckBox_PTZ.Enabled = bPlatinumEnables;
            m_CheckBox_DeleteVideoFiles.Enabled = bPlatinumEnables;
            m_NumericUpDown_LockWaitTime.Enabled = bPlatinumEnables;

            bool bAcceptEnable = false;
            if (G.Password.bUsingPrivatePassword == true)
            {
                //...changed access control settings only enable 'Accept' when a private password
                //...is in use; without one, the user must set a new password first.

                if (bPlatinumEnables == true)
                {
                    if (m_CheckBox_ArmDisarmAlerts.Checked != accessControl.ProtectArmDisarm)
                    {
                        bAcceptEnable = true;
                    }
                    else if (m_CheckBox_ExitCommandCenter.Checked != accessControl.ProtectExitCommandCenter)
                    {
                        bAcceptEnable = true;
                    }
                    else if (m_CheckBox_PlaybackVideo.Checked != accessControl.ProtectPlayback)
                    {
                        bAcceptEnable = true;
                    }
                    else if (m_CheckBox_SetupOptions.Checked != accessControl.ProtectSetupOptions)
                    {
                        bAcceptEnable = true;
                    }
                    else if (m_CheckBox_ShowCommandCenter.Checked != accessControl.ProtectShowCommandCenter)
                    {
                        bAcceptEnable = true;
                    }
                    else if (m_CheckBox_PTZ.Checked != accessControl.ProtectPanTiltZoom)
                    {
                        bAcceptEnable = true;
                    }
                    else if (m_CheckBox_DeleteVideoFiles.Checked != accessControl.ProtectFileDelete)
                    {
                        bAcceptEnable = true;
                    }
                    else if (m_NumericUpDown_LockWaitTime.Value != (int)accessControl.PasswordAutoAuthenticatePeriod.TotalMinutes)
                    {
                        bAcceptEnable = true;
                    }
                }
            }

            if (CheckForPasswordChangeType() != PasswordChangeType.NoChange)
            {
                bAcceptEnable = true;
            }
            m_Button_Accept.Enabled = bAcceptEnable;
        }

        #endregion

        /// <summary>
        /// Classifies the edit from the boxes in a fixed order. A private password with only the
        /// old box filled is a reset to default. With the default password, both new boxes must be
        /// filled. A private password with the old box filled plus any new text is a private
        /// change. Everything else, such as an empty old box on a private password, is NoChange.
        /// </summary>
        private PasswordChangeType CheckForPasswordChangeType()
        {
            if (m_TextBox_OldPassword.Enabled == true && m_TextBox_OldPassword.Text.Length > 0 && m_TextBox_NewPassword.Text.Length == 0 && m_TextBox_NewPasswordConfirm.Text.Length == 0)
            {
                //...currently private, want to change to public
                return PasswordChangeType.ChangeFromPrivateToDefault;
            }
            else if (m_TextBox_OldPassword.Enabled == false && m_TextBox_NewPassword.Text.Length > 0 && m_TextBox_NewPasswordConfirm.Text.Length > 0)
            {
                //...currently public, want to make it private
                return PasswordChangeType.ChangeFromDefaultToPrivate;
            }
            else if (m_TextBox_OldPassword.Enabled == true && m_TextBox_OldPassword.Text.Length > 0)
            {
                //...currently private, want to change password
                return PasswordChangeType.ChangeFromPrivateToPrivate;
            }

            return PasswordChangeType.NoChange;
        }

        /// <summary>
        /// True if any of the seven protection check boxes is ticked; the lock time is not
        /// included.
        /// </summary>
        private bool bAnyPasswordProtectionFeaturesSelected
        {
            get
            {
                if (m_CheckBox_ArmDisarmAlerts.Checked)     return true;
                if (m_CheckBox_ExitCommandCenter.Checked)   return true;
                if (m_CheckBox_PlaybackVideo.Checked)       return true;
                if (m_CheckBox_SetupOptions.Checked)        return true;
                if (m_CheckBox_ShowCommandCenter.Checked)   return true;
                if (m_CheckBox_PTZ.Checked)                 return true;
                if (m_CheckBox_DeleteVideoFiles.Checked)    return true;
                return false;
            }
        }


        /// <summary>
        /// Result of CheckForPasswordChangeType; only NoChange versus the rest is compared in this
        /// form.
        /// </summary>
        private enum PasswordChangeType
        {
            NoChange = 0,
            ChangeFromPrivateToDefault,
            ChangeFromDefaultToPrivate,
            ChangeFromPrivateToPrivate,
        }
    }
}
