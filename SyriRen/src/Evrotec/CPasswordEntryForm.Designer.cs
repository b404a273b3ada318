namespace SyriRen.Evrotec
{
    internal partial class CPasswordEntryForm
    {
        private System.ComponentModel.IContainer components;

        private System.Drawing.Bitmap m_PlatinumIcon_Normal;
        private System.Drawing.Bitmap m_PlatinumIcon_Hot;
        private System.Timers.Timer m_Timer_UpdateEnables;

        private System.Windows.Forms.Label m_Label_RequirePasswordTo;
        private System.Windows.Forms.CheckBox m_CheckBox_ExitCommandCenter;
        private System.Windows.Forms.CheckBox m_CheckBox_ShowCommandCenter;
        private System.Windows.Forms.CheckBox m_CheckBox_SetupOptions;
        private System.Windows.Forms.CheckBox m_CheckBox_PlaybackVideo;
        private System.Windows.Forms.CheckBox m_CheckBox_ArmDisarmAlerts;
        private System.Windows.Forms.Label m_Label_Wait;
        private System.Windows.Forms.NumericUpDown m_NumericUpDown_LockWaitTime;
        private System.Windows.Forms.Label m_Label_MinutesToLock;
        private SyriRen.Controls.Divider m_Divider_Bottom;
        private System.Windows.Forms.Label m_Label_ChangePassword;
        private SyriRen.Controls.Divider m_Divider_ChangePassword;
        private System.Windows.Forms.CheckBox m_CheckBox_PTZ;
        private System.Windows.Forms.CheckBox m_CheckBox_DeleteVideoFiles;
        private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel_PasswordEntry3;
        private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel_PasswordEntry2;
        private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel_PasswordEntry1;
        private System.Windows.Forms.Panel m_Panel_PasswordEntry;
        private System.Windows.Forms.Label m_Label_Purpose1;
        private System.Windows.Forms.Label m_Label_Purpose2;
        private System.Windows.Forms.Label m_Label_Important;
        private SyriRen.Controls.Divider m_Divider;
        private System.Windows.Forms.Label m_Label_AccessControl;
        private System.Windows.Forms.PictureBox m_PictureBox_Platinum;
        private System.Windows.Forms.Button m_Button_Accept;
        private System.Windows.Forms.TextBox m_TextBox_NewPassword;
        private System.Windows.Forms.TextBox m_TextBox_NewPasswordConfirm;
        private System.Windows.Forms.Label m_Label_PasswordEntryPurposes;
        private System.Windows.Forms.Button m_Button_Cancel;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.Label m_Label_NewPassword;
        private System.Windows.Forms.Label m_Label_NewPasswordConfirm;
        private System.Windows.Forms.TextBox m_TextBox_OldPassword;
        private System.Windows.Forms.Label m_Label_OldPassword;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CPasswordEntryForm));
            this.m_Button_Accept = new System.Windows.Forms.Button();
            this.m_TextBox_NewPassword = new System.Windows.Forms.TextBox();
            this.m_TextBox_NewPasswordConfirm = new System.Windows.Forms.TextBox();
            this.m_Label_PasswordEntryPurposes = new System.Windows.Forms.Label();
            this.m_Button_Cancel = new System.Windows.Forms.Button();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_PictureBox_Platinum = new System.Windows.Forms.PictureBox();
            this.m_CheckBox_ExitCommandCenter = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_ShowCommandCenter = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_SetupOptions = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_PlaybackVideo = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_ArmDisarmAlerts = new System.Windows.Forms.CheckBox();
            this.m_NumericUpDown_LockWaitTime = new System.Windows.Forms.NumericUpDown();
            this.m_CheckBox_PTZ = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_DeleteVideoFiles = new System.Windows.Forms.CheckBox();
            this.m_TextBox_OldPassword = new System.Windows.Forms.TextBox();
            this.m_Label_NewPassword = new System.Windows.Forms.Label();
            this.m_Label_NewPasswordConfirm = new System.Windows.Forms.Label();
            this.m_Label_OldPassword = new System.Windows.Forms.Label();
            this.m_Label_Purpose1 = new System.Windows.Forms.Label();
            this.m_Label_Purpose2 = new System.Windows.Forms.Label();
            this.m_Label_Important = new System.Windows.Forms.Label();
            this.m_Label_AccessControl = new System.Windows.Forms.Label();
            this.m_Label_RequirePasswordTo = new System.Windows.Forms.Label();
            this.m_Label_Wait = new System.Windows.Forms.Label();
            this.m_Label_MinutesToLock = new System.Windows.Forms.Label();
            this.m_Label_ChangePassword = new System.Windows.Forms.Label();
            this.m_TableLayoutPanel_PasswordEntry3 = new System.Windows.Forms.TableLayoutPanel();
            this.m_TableLayoutPanel_PasswordEntry2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_TableLayoutPanel_PasswordEntry1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_Panel_PasswordEntry = new System.Windows.Forms.Panel();
            this.m_Divider_ChangePassword = new SyriRen.Controls.Divider();
            this.m_Divider_Bottom = new SyriRen.Controls.Divider();
            this.m_Divider = new SyriRen.Controls.Divider();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Platinum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_LockWaitTime)).BeginInit();
            this.m_TableLayoutPanel_PasswordEntry3.SuspendLayout();
            this.m_TableLayoutPanel_PasswordEntry2.SuspendLayout();
            this.m_TableLayoutPanel_PasswordEntry1.SuspendLayout();
            this.m_Panel_PasswordEntry.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Button_Accept
            // 
            resources.ApplyResources(this.m_Button_Accept, "m_Button_Accept");
            this.m_Button_Accept.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_Accept.CausesValidation = false;
            this.m_Button_Accept.Name = "m_Button_Accept";
            this.m_Button_Accept.UseVisualStyleBackColor = false;
            this.m_Button_Accept.Click += new System.EventHandler(this.m_Button_Accept_Click);
            // 
            // m_TextBox_NewPassword
            // 
            resources.ApplyResources(this.m_TextBox_NewPassword, "m_TextBox_NewPassword");
            this.m_TextBox_NewPassword.CausesValidation = false;
            this.m_TextBox_NewPassword.Name = "m_TextBox_NewPassword";
            this.m_TextBox_NewPassword.TextChanged += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_TextBox_NewPasswordConfirm
            // 
            resources.ApplyResources(this.m_TextBox_NewPasswordConfirm, "m_TextBox_NewPasswordConfirm");
            this.m_TextBox_NewPasswordConfirm.CausesValidation = false;
            this.m_TextBox_NewPasswordConfirm.Name = "m_TextBox_NewPasswordConfirm";
            this.m_TextBox_NewPasswordConfirm.TextChanged += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_Label_PasswordEntryPurposes
            // 
            resources.ApplyResources(this.m_Label_PasswordEntryPurposes, "m_Label_PasswordEntryPurposes");
            this.m_Label_PasswordEntryPurposes.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_PasswordEntryPurposes.Name = "m_Label_PasswordEntryPurposes";
            // 
            // m_Button_Cancel
            // 
            resources.ApplyResources(this.m_Button_Cancel, "m_Button_Cancel");
            this.m_Button_Cancel.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_Cancel.CausesValidation = false;
            this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Cancel.Name = "m_Button_Cancel";
            this.m_Button_Cancel.UseVisualStyleBackColor = false;
            this.m_Button_Cancel.Click += new System.EventHandler(this.m_Button_Cancel_Click);
            // 
            // m_PictureBox_Platinum
            // 
            resources.ApplyResources(this.m_PictureBox_Platinum, "m_PictureBox_Platinum");
            this.m_PictureBox_Platinum.Name = "m_PictureBox_Platinum";
            this.m_PictureBox_Platinum.TabStop = false;
            this.m_ToolTip.SetToolTip(this.m_PictureBox_Platinum, resources.GetString("m_PictureBox_Platinum.ToolTip"));
            this.m_PictureBox_Platinum.MouseLeave += new System.EventHandler(this.m_PictureBox_Platinum_MouseLeave);
            this.m_PictureBox_Platinum.Click += new System.EventHandler(this.m_PictureBox_Platinum_Click);
            this.m_PictureBox_Platinum.MouseEnter += new System.EventHandler(this.m_PictureBox_Platinum_MouseEnter);
            // 
            // m_CheckBox_ExitCommandCenter
            // 
            resources.ApplyResources(this.m_CheckBox_ExitCommandCenter, "m_CheckBox_ExitCommandCenter");
            this.m_CheckBox_ExitCommandCenter.Name = "m_CheckBox_ExitCommandCenter";
            this.m_ToolTip.SetToolTip(this.m_CheckBox_ExitCommandCenter, resources.GetString("m_CheckBox_ExitCommandCenter.ToolTip"));
            this.m_CheckBox_ExitCommandCenter.UseVisualStyleBackColor = true;
            this.m_CheckBox_ExitCommandCenter.Click += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_CheckBox_ShowCommandCenter
            // 
            resources.ApplyResources(this.m_CheckBox_ShowCommandCenter, "m_CheckBox_ShowCommandCenter");
            this.m_CheckBox_ShowCommandCenter.Name = "m_CheckBox_ShowCommandCenter";
            this.m_ToolTip.SetToolTip(this.m_CheckBox_ShowCommandCenter, resources.GetString("m_CheckBox_ShowCommandCenter.ToolTip"));
            this.m_CheckBox_ShowCommandCenter.UseVisualStyleBackColor = true;
            this.m_CheckBox_ShowCommandCenter.Click += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_CheckBox_SetupOptions
            // 
            resources.ApplyResources(this.m_CheckBox_SetupOptions, "m_CheckBox_SetupOptions");
            this.m_CheckBox_SetupOptions.Name = "m_CheckBox_SetupOptions";
            this.m_ToolTip.SetToolTip(this.m_CheckBox_SetupOptions, resources.GetString("m_CheckBox_SetupOptions.ToolTip"));
            this.m_CheckBox_SetupOptions.UseVisualStyleBackColor = true;
            this.m_CheckBox_SetupOptions.Click += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_CheckBox_PlaybackVideo
            // 
            resources.ApplyResources(this.m_CheckBox_PlaybackVideo, "m_CheckBox_PlaybackVideo");
            this.m_CheckBox_PlaybackVideo.Name = "m_CheckBox_PlaybackVideo";
            this.m_ToolTip.SetToolTip(this.m_CheckBox_PlaybackVideo, resources.GetString("m_CheckBox_PlaybackVideo.ToolTip"));
            this.m_CheckBox_PlaybackVideo.UseVisualStyleBackColor = true;
            this.m_CheckBox_PlaybackVideo.Click += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_CheckBox_ArmDisarmAlerts
            // 
            resources.ApplyResources(this.m_CheckBox_ArmDisarmAlerts, "m_CheckBox_ArmDisarmAlerts");
            this.m_CheckBox_ArmDisarmAlerts.Name = "m_CheckBox_ArmDisarmAlerts";
            this.m_ToolTip.SetToolTip(this.m_CheckBox_ArmDisarmAlerts, resources.GetString("m_CheckBox_ArmDisarmAlerts.ToolTip"));
            this.m_CheckBox_ArmDisarmAlerts.UseVisualStyleBackColor = true;
            this.m_CheckBox_ArmDisarmAlerts.Click += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_NumericUpDown_LockWaitTime
            // 
            resources.ApplyResources(this.m_NumericUpDown_LockWaitTime, "m_NumericUpDown_LockWaitTime");
            this.m_NumericUpDown_LockWaitTime.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.m_NumericUpDown_LockWaitTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_NumericUpDown_LockWaitTime.Name = "m_NumericUpDown_LockWaitTime";
            this.m_ToolTip.SetToolTip(this.m_NumericUpDown_LockWaitTime, resources.GetString("m_NumericUpDown_LockWaitTime.ToolTip"));
            this.m_NumericUpDown_LockWaitTime.ValueChanged += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_CheckBox_PTZ
            // 
            resources.ApplyResources(this.m_CheckBox_PTZ, "m_CheckBox_PTZ");
            this.m_CheckBox_PTZ.Name = "m_CheckBox_PTZ";
            this.m_ToolTip.SetToolTip(this.m_CheckBox_PTZ, resources.GetString("m_CheckBox_PTZ.ToolTip"));
            this.m_CheckBox_PTZ.UseVisualStyleBackColor = true;
            this.m_CheckBox_PTZ.Click += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_CheckBox_DeleteVideoFiles
            // 
            resources.ApplyResources(this.m_CheckBox_DeleteVideoFiles, "m_CheckBox_DeleteVideoFiles");
            this.m_CheckBox_DeleteVideoFiles.Name = "m_CheckBox_DeleteVideoFiles";
            this.m_CheckBox_DeleteVideoFiles.UseVisualStyleBackColor = true;
            this.m_CheckBox_DeleteVideoFiles.Click += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_TextBox_OldPassword
            // 
            resources.ApplyResources(this.m_TextBox_OldPassword, "m_TextBox_OldPassword");
            this.m_TextBox_OldPassword.CausesValidation = false;
            this.m_TextBox_OldPassword.Name = "m_TextBox_OldPassword";
            this.m_TextBox_OldPassword.TextChanged += new System.EventHandler(this.UpdateButtonEnables_StartTimer);
            // 
            // m_Label_NewPassword
            // 
            resources.ApplyResources(this.m_Label_NewPassword, "m_Label_NewPassword");
            this.m_Label_NewPassword.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_NewPassword.CausesValidation = false;
            this.m_Label_NewPassword.Name = "m_Label_NewPassword";
            // 
            // m_Label_NewPasswordConfirm
            // 
            resources.ApplyResources(this.m_Label_NewPasswordConfirm, "m_Label_NewPasswordConfirm");
            this.m_Label_NewPasswordConfirm.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_NewPasswordConfirm.CausesValidation = false;
            this.m_Label_NewPasswordConfirm.Name = "m_Label_NewPasswordConfirm";
            // 
            // m_Label_OldPassword
            // 
            resources.ApplyResources(this.m_Label_OldPassword, "m_Label_OldPassword");
            this.m_Label_OldPassword.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_OldPassword.CausesValidation = false;
            this.m_Label_OldPassword.Name = "m_Label_OldPassword";
            // 
            // m_Label_Purpose1
            // 
            resources.ApplyResources(this.m_Label_Purpose1, "m_Label_Purpose1");
            this.m_Label_Purpose1.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_Purpose1.Name = "m_Label_Purpose1";
            // 
            // m_Label_Purpose2
            // 
            resources.ApplyResources(this.m_Label_Purpose2, "m_Label_Purpose2");
            this.m_Label_Purpose2.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_Purpose2.Name = "m_Label_Purpose2";
            // 
            // m_Label_Important
            // 
            resources.ApplyResources(this.m_Label_Important, "m_Label_Important");
            this.m_Label_Important.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_Important.Name = "m_Label_Important";
            // 
            // m_Label_AccessControl
            // 
            resources.ApplyResources(this.m_Label_AccessControl, "m_Label_AccessControl");
            this.m_Label_AccessControl.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_AccessControl.Name = "m_Label_AccessControl";
            // 
            // m_Label_RequirePasswordTo
            // 
            resources.ApplyResources(this.m_Label_RequirePasswordTo, "m_Label_RequirePasswordTo");
            this.m_Label_RequirePasswordTo.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_RequirePasswordTo.Name = "m_Label_RequirePasswordTo";
            // 
            // m_Label_Wait
            // 
            resources.ApplyResources(this.m_Label_Wait, "m_Label_Wait");
            this.m_Label_Wait.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_Wait.Name = "m_Label_Wait";
            // 
            // m_Label_MinutesToLock
            // 
            resources.ApplyResources(this.m_Label_MinutesToLock, "m_Label_MinutesToLock");
            this.m_Label_MinutesToLock.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_MinutesToLock.Name = "m_Label_MinutesToLock";
            // 
            // m_Label_ChangePassword
            // 
            resources.ApplyResources(this.m_Label_ChangePassword, "m_Label_ChangePassword");
            this.m_Label_ChangePassword.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_ChangePassword.Name = "m_Label_ChangePassword";
            // 
            // m_TableLayoutPanel_PasswordEntry3
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_PasswordEntry3, "m_TableLayoutPanel_PasswordEntry3");
            this.m_TableLayoutPanel_PasswordEntry3.Controls.Add(this.m_Button_Accept, 0, 0);
            this.m_TableLayoutPanel_PasswordEntry3.Controls.Add(this.m_Button_Cancel, 1, 0);
            this.m_TableLayoutPanel_PasswordEntry3.Name = "m_TableLayoutPanel_PasswordEntry3";
            // 
            // m_TableLayoutPanel_PasswordEntry2
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_PasswordEntry2, "m_TableLayoutPanel_PasswordEntry2");
            this.m_TableLayoutPanel_PasswordEntry2.Controls.Add(this.m_Label_Wait, 0, 0);
            this.m_TableLayoutPanel_PasswordEntry2.Controls.Add(this.m_NumericUpDown_LockWaitTime, 1, 0);
            this.m_TableLayoutPanel_PasswordEntry2.Controls.Add(this.m_Label_MinutesToLock, 2, 0);
            this.m_TableLayoutPanel_PasswordEntry2.Name = "m_TableLayoutPanel_PasswordEntry2";
            // 
            // m_TableLayoutPanel_PasswordEntry1
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_PasswordEntry1, "m_TableLayoutPanel_PasswordEntry1");
            this.m_TableLayoutPanel_PasswordEntry1.Controls.Add(this.m_Label_PasswordEntryPurposes, 0, 0);
            this.m_TableLayoutPanel_PasswordEntry1.Controls.Add(this.m_Label_Important, 0, 3);
            this.m_TableLayoutPanel_PasswordEntry1.Controls.Add(this.m_Label_Purpose2, 0, 2);
            this.m_TableLayoutPanel_PasswordEntry1.Controls.Add(this.m_Label_Purpose1, 0, 1);
            this.m_TableLayoutPanel_PasswordEntry1.Name = "m_TableLayoutPanel_PasswordEntry1";
            // 
            // m_Panel_PasswordEntry
            // 
            this.m_Panel_PasswordEntry.Controls.Add(this.m_Label_ChangePassword);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_Divider_ChangePassword);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_CheckBox_DeleteVideoFiles);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_TableLayoutPanel_PasswordEntry2);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_CheckBox_PTZ);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_TableLayoutPanel_PasswordEntry3);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_Label_NewPassword);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_Label_NewPasswordConfirm);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_Divider_Bottom);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_TextBox_NewPassword);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_CheckBox_ArmDisarmAlerts);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_TextBox_NewPasswordConfirm);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_CheckBox_PlaybackVideo);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_TextBox_OldPassword);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_CheckBox_SetupOptions);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_Label_OldPassword);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_CheckBox_ShowCommandCenter);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_CheckBox_ExitCommandCenter);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_Label_AccessControl);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_Label_RequirePasswordTo);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_PictureBox_Platinum);
            this.m_Panel_PasswordEntry.Controls.Add(this.m_Divider);
            resources.ApplyResources(this.m_Panel_PasswordEntry, "m_Panel_PasswordEntry");
            this.m_Panel_PasswordEntry.Name = "m_Panel_PasswordEntry";
            // 
            // m_Divider_ChangePassword
            // 
            resources.ApplyResources(this.m_Divider_ChangePassword, "m_Divider_ChangePassword");
            this.m_Divider_ChangePassword.Name = "m_Divider_ChangePassword";
            this.m_Divider_ChangePassword.TabStop = false;
            // 
            // m_Divider_Bottom
            // 
            resources.ApplyResources(this.m_Divider_Bottom, "m_Divider_Bottom");
            this.m_Divider_Bottom.Name = "m_Divider_Bottom";
            this.m_Divider_Bottom.TabStop = false;
            // 
            // m_Divider
            // 
            resources.ApplyResources(this.m_Divider, "m_Divider");
            this.m_Divider.Name = "m_Divider";
            this.m_Divider.TabStop = false;
            // 
            // CPasswordEntryForm
            // 
            this.AcceptButton = this.m_Button_Accept;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.m_Button_Cancel;
            this.CausesValidation = false;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_Panel_PasswordEntry);
            this.Controls.Add(this.m_TableLayoutPanel_PasswordEntry1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CPasswordEntryForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.CPasswordEntryForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CPasswordEntryForm_FormClosing);
            this.Load += new System.EventHandler(this.CPasswordEntryForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Platinum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_LockWaitTime)).EndInit();
            this.m_TableLayoutPanel_PasswordEntry3.ResumeLayout(false);
            this.m_TableLayoutPanel_PasswordEntry3.PerformLayout();
            this.m_TableLayoutPanel_PasswordEntry2.ResumeLayout(false);
            this.m_TableLayoutPanel_PasswordEntry2.PerformLayout();
            this.m_TableLayoutPanel_PasswordEntry1.ResumeLayout(false);
            this.m_TableLayoutPanel_PasswordEntry1.PerformLayout();
            this.m_Panel_PasswordEntry.ResumeLayout(false);
            this.m_Panel_PasswordEntry.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
