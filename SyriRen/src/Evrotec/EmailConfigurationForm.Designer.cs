namespace SyriRen.Evrotec
{
    partial class EmailConfigurationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailConfigurationForm));
            this.m_Label_EmailSendTest = new System.Windows.Forms.Label();
            this.m_Divider_EmailTest = new System.Windows.Forms.Label();
            this.m_Button_EmailDestEdit = new System.Windows.Forms.Button();
            this.m_Label_EmailRecipients = new System.Windows.Forms.Label();
            this.m_Label_EmailDestination_Description = new System.Windows.Forms.Label();
            this.m_Label_EmailSmtpServer = new System.Windows.Forms.Label();
            this.m_Label_EmailAccountPassword = new System.Windows.Forms.Label();
            this.m_Label_EmailAccountName = new System.Windows.Forms.Label();
            this.m_Label_EmailAddressFrom = new System.Windows.Forms.Label();
            this.m_Button_EmailDestAdd = new System.Windows.Forms.Button();
            this.m_Divider_EmailDestinations = new System.Windows.Forms.Label();
            this.m_Divider_EmailAccount = new System.Windows.Forms.Label();
            this.m_Button_EmailTest = new System.Windows.Forms.Button();
            this.m_Button_EmailDestRemove = new System.Windows.Forms.Button();
            this.m_ListBox_EmailDestinations = new System.Windows.Forms.ListBox();
            this.m_TextBox_EmailServer = new System.Windows.Forms.TextBox();
            this.m_TextBox_EmailAccountPassword = new System.Windows.Forms.TextBox();
            this.m_TextBox_EmailAccountName = new System.Windows.Forms.TextBox();
            this.m_TextBox_MyEmailAddress = new System.Windows.Forms.TextBox();
            this.m_Button_OK = new System.Windows.Forms.Button();
            this.m_Button_Cancel = new System.Windows.Forms.Button();
            this.m_ToolTip_Balloon = new System.Windows.Forms.ToolTip(this.components);
            this.m_Button_Help = new System.Windows.Forms.Button();
            this.m_tableLayoutPanel_RecipientsButtons = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_BottomButtons = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_AccountInfo = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_SendTestMessage = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_TopLevel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_EmailAccount_Description = new System.Windows.Forms.Label();
            this.m_tableLayoutPanel_Recipients = new System.Windows.Forms.TableLayoutPanel();
            this.m_Divider_Bottom = new SyriRen.Controls.Divider();
            this.m_tableLayoutPanel_RecipientsButtons.SuspendLayout();
            this.m_tableLayoutPanel_BottomButtons.SuspendLayout();
            this.m_tableLayoutPanel_AccountInfo.SuspendLayout();
            this.m_tableLayoutPanel_SendTestMessage.SuspendLayout();
            this.m_tableLayoutPanel_TopLevel.SuspendLayout();
            this.m_tableLayoutPanel_Recipients.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Label_EmailSendTest
            // 
            resources.ApplyResources(this.m_Label_EmailSendTest, "m_Label_EmailSendTest");
            this.m_Label_EmailSendTest.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_EmailSendTest.MaximumSize = new System.Drawing.Size(325, 0);
            this.m_Label_EmailSendTest.Name = "m_Label_EmailSendTest";
            // 
            // m_Divider_EmailTest
            // 
            resources.ApplyResources(this.m_Divider_EmailTest, "m_Divider_EmailTest");
            this.m_Divider_EmailTest.BackColor = System.Drawing.Color.Transparent;
            this.m_Divider_EmailTest.Name = "m_Divider_EmailTest";
            this.m_Divider_EmailTest.Paint += new System.Windows.Forms.PaintEventHandler(this.Divider_Paint);
            // 
            // m_Button_EmailDestEdit
            // 
            resources.ApplyResources(this.m_Button_EmailDestEdit, "m_Button_EmailDestEdit");
            this.m_Button_EmailDestEdit.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_EmailDestEdit.Name = "m_Button_EmailDestEdit";
            this.m_Button_EmailDestEdit.UseVisualStyleBackColor = false;
            this.m_Button_EmailDestEdit.Click += new System.EventHandler(this.m_Button_EmailDestEdit_Click);
            // 
            // m_Label_EmailRecipients
            // 
            resources.ApplyResources(this.m_Label_EmailRecipients, "m_Label_EmailRecipients");
            this.m_Label_EmailRecipients.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_EmailRecipients.Name = "m_Label_EmailRecipients";
            // 
            // m_Label_EmailDestination_Description
            // 
            resources.ApplyResources(this.m_Label_EmailDestination_Description, "m_Label_EmailDestination_Description");
            this.m_Label_EmailDestination_Description.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_EmailDestination_Description.MaximumSize = new System.Drawing.Size(360, 0);
            this.m_Label_EmailDestination_Description.Name = "m_Label_EmailDestination_Description";
            // 
            // m_Label_EmailSmtpServer
            // 
            resources.ApplyResources(this.m_Label_EmailSmtpServer, "m_Label_EmailSmtpServer");
            this.m_Label_EmailSmtpServer.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_EmailSmtpServer.MaximumSize = new System.Drawing.Size(170, 0);
            this.m_Label_EmailSmtpServer.Name = "m_Label_EmailSmtpServer";
            // 
            // m_Label_EmailAccountPassword
            // 
            resources.ApplyResources(this.m_Label_EmailAccountPassword, "m_Label_EmailAccountPassword");
            this.m_Label_EmailAccountPassword.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_EmailAccountPassword.MaximumSize = new System.Drawing.Size(170, 0);
            this.m_Label_EmailAccountPassword.Name = "m_Label_EmailAccountPassword";
            // 
            // m_Label_EmailAccountName
            // 
            resources.ApplyResources(this.m_Label_EmailAccountName, "m_Label_EmailAccountName");
            this.m_Label_EmailAccountName.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_EmailAccountName.MinimumSize = new System.Drawing.Size(170, 0);
            this.m_Label_EmailAccountName.Name = "m_Label_EmailAccountName";
            // 
            // m_Label_EmailAddressFrom
            // 
            resources.ApplyResources(this.m_Label_EmailAddressFrom, "m_Label_EmailAddressFrom");
            this.m_Label_EmailAddressFrom.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_EmailAddressFrom.MaximumSize = new System.Drawing.Size(170, 0);
            this.m_Label_EmailAddressFrom.Name = "m_Label_EmailAddressFrom";
            // 
            // m_Button_EmailDestAdd
            // 
            resources.ApplyResources(this.m_Button_EmailDestAdd, "m_Button_EmailDestAdd");
            this.m_Button_EmailDestAdd.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_EmailDestAdd.Name = "m_Button_EmailDestAdd";
            this.m_Button_EmailDestAdd.UseVisualStyleBackColor = false;
            this.m_Button_EmailDestAdd.Click += new System.EventHandler(this.m_Button_EmailDestAdd_Click);
            // 
            // m_Divider_EmailDestinations
            // 
            resources.ApplyResources(this.m_Divider_EmailDestinations, "m_Divider_EmailDestinations");
            this.m_Divider_EmailDestinations.BackColor = System.Drawing.Color.Transparent;
            this.m_Divider_EmailDestinations.Name = "m_Divider_EmailDestinations";
            this.m_Divider_EmailDestinations.Paint += new System.Windows.Forms.PaintEventHandler(this.Divider_Paint);
            // 
            // m_Divider_EmailAccount
            // 
            resources.ApplyResources(this.m_Divider_EmailAccount, "m_Divider_EmailAccount");
            this.m_Divider_EmailAccount.BackColor = System.Drawing.Color.Transparent;
            this.m_Divider_EmailAccount.Name = "m_Divider_EmailAccount";
            this.m_Divider_EmailAccount.Paint += new System.Windows.Forms.PaintEventHandler(this.Divider_Paint);
            // 
            // m_Button_EmailTest
            // 
            resources.ApplyResources(this.m_Button_EmailTest, "m_Button_EmailTest");
            this.m_Button_EmailTest.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_EmailTest.Name = "m_Button_EmailTest";
            this.m_Button_EmailTest.UseVisualStyleBackColor = false;
            this.m_Button_EmailTest.Click += new System.EventHandler(this.m_Button_EmailTest_Click);
            // 
            // m_Button_EmailDestRemove
            // 
            resources.ApplyResources(this.m_Button_EmailDestRemove, "m_Button_EmailDestRemove");
            this.m_Button_EmailDestRemove.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_EmailDestRemove.Name = "m_Button_EmailDestRemove";
            this.m_Button_EmailDestRemove.UseVisualStyleBackColor = false;
            this.m_Button_EmailDestRemove.Click += new System.EventHandler(this.m_Button_EmailDestRemove_Click);
            // 
            // m_ListBox_EmailDestinations
            // 
            resources.ApplyResources(this.m_ListBox_EmailDestinations, "m_ListBox_EmailDestinations");
            this.m_ListBox_EmailDestinations.Name = "m_ListBox_EmailDestinations";
            this.m_ListBox_EmailDestinations.DoubleClick += new System.EventHandler(this.m_ListBox_EmailDestinations_DoubleClick);
            this.m_ListBox_EmailDestinations.SelectedIndexChanged += new System.EventHandler(this.m_ListBox_EmailDestinations_SelectedIndexChanged);
            this.m_ListBox_EmailDestinations.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_ListBox_EmailDestinations_KeyDown);
            // 
            // m_TextBox_EmailServer
            // 
            resources.ApplyResources(this.m_TextBox_EmailServer, "m_TextBox_EmailServer");
            this.m_TextBox_EmailServer.CausesValidation = false;
            this.m_TextBox_EmailServer.Name = "m_TextBox_EmailServer";
            // 
            // m_TextBox_EmailAccountPassword
            // 
            resources.ApplyResources(this.m_TextBox_EmailAccountPassword, "m_TextBox_EmailAccountPassword");
            this.m_TextBox_EmailAccountPassword.Name = "m_TextBox_EmailAccountPassword";
            this.m_TextBox_EmailAccountPassword.Click += new System.EventHandler(this.m_TextBox_EmailAccountPassword_Click);
            // 
            // m_TextBox_EmailAccountName
            // 
            resources.ApplyResources(this.m_TextBox_EmailAccountName, "m_TextBox_EmailAccountName");
            this.m_TextBox_EmailAccountName.Name = "m_TextBox_EmailAccountName";
            // 
            // m_TextBox_MyEmailAddress
            // 
            resources.ApplyResources(this.m_TextBox_MyEmailAddress, "m_TextBox_MyEmailAddress");
            this.m_TextBox_MyEmailAddress.Name = "m_TextBox_MyEmailAddress";
            // 
            // m_Button_OK
            // 
            resources.ApplyResources(this.m_Button_OK, "m_Button_OK");
            this.m_Button_OK.MinimumSize = new System.Drawing.Size(65, 0);
            this.m_Button_OK.Name = "m_Button_OK";
            this.m_Button_OK.UseVisualStyleBackColor = true;
            this.m_Button_OK.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // m_Button_Cancel
            // 
            resources.ApplyResources(this.m_Button_Cancel, "m_Button_Cancel");
            this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Cancel.Name = "m_Button_Cancel";
            this.m_Button_Cancel.UseVisualStyleBackColor = true;
            this.m_Button_Cancel.Click += new System.EventHandler(this.FormCancelButton_Click);
            // 
            // m_ToolTip_Balloon
            // 
            this.m_ToolTip_Balloon.IsBalloon = true;
            // 
            // m_Button_Help
            // 
            resources.ApplyResources(this.m_Button_Help, "m_Button_Help");
            this.m_Button_Help.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_Help.Name = "m_Button_Help";
            this.m_Button_Help.UseVisualStyleBackColor = false;
            this.m_Button_Help.Click += new System.EventHandler(this.m_Button_Help_Click);
            // 
            // m_tableLayoutPanel_RecipientsButtons
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_RecipientsButtons, "m_tableLayoutPanel_RecipientsButtons");
            this.m_tableLayoutPanel_RecipientsButtons.Controls.Add(this.m_Button_EmailDestAdd, 0, 0);
            this.m_tableLayoutPanel_RecipientsButtons.Controls.Add(this.m_Button_EmailDestEdit, 1, 0);
            this.m_tableLayoutPanel_RecipientsButtons.Controls.Add(this.m_Button_EmailDestRemove, 2, 0);
            this.m_tableLayoutPanel_RecipientsButtons.Name = "m_tableLayoutPanel_RecipientsButtons";
            // 
            // m_tableLayoutPanel_BottomButtons
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_BottomButtons, "m_tableLayoutPanel_BottomButtons");
            this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_Help, 0, 0);
            this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_OK, 1, 0);
            this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_Cancel, 2, 0);
            this.m_tableLayoutPanel_BottomButtons.Name = "m_tableLayoutPanel_BottomButtons";
            // 
            // m_tableLayoutPanel_AccountInfo
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_AccountInfo, "m_tableLayoutPanel_AccountInfo");
            this.m_tableLayoutPanel_AccountInfo.Controls.Add(this.m_Label_EmailSmtpServer, 0, 3);
            this.m_tableLayoutPanel_AccountInfo.Controls.Add(this.m_Label_EmailAccountPassword, 0, 2);
            this.m_tableLayoutPanel_AccountInfo.Controls.Add(this.m_Label_EmailAccountName, 0, 1);
            this.m_tableLayoutPanel_AccountInfo.Controls.Add(this.m_Label_EmailAddressFrom, 0, 0);
            this.m_tableLayoutPanel_AccountInfo.Controls.Add(this.m_TextBox_MyEmailAddress, 1, 0);
            this.m_tableLayoutPanel_AccountInfo.Controls.Add(this.m_TextBox_EmailAccountName, 1, 1);
            this.m_tableLayoutPanel_AccountInfo.Controls.Add(this.m_TextBox_EmailAccountPassword, 1, 2);
            this.m_tableLayoutPanel_AccountInfo.Controls.Add(this.m_TextBox_EmailServer, 1, 3);
            this.m_tableLayoutPanel_AccountInfo.MaximumSize = new System.Drawing.Size(370, 0);
            this.m_tableLayoutPanel_AccountInfo.Name = "m_tableLayoutPanel_AccountInfo";
            // 
            // m_tableLayoutPanel_SendTestMessage
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_SendTestMessage, "m_tableLayoutPanel_SendTestMessage");
            this.m_tableLayoutPanel_SendTestMessage.Controls.Add(this.m_Label_EmailSendTest, 0, 0);
            this.m_tableLayoutPanel_SendTestMessage.Controls.Add(this.m_Button_EmailTest, 1, 0);
            this.m_tableLayoutPanel_SendTestMessage.Name = "m_tableLayoutPanel_SendTestMessage";
            // 
            // m_tableLayoutPanel_TopLevel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_TopLevel, "m_tableLayoutPanel_TopLevel");
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_Label_EmailAccount_Description, 0, 1);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_Label_EmailDestination_Description, 0, 4);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_tableLayoutPanel_Recipients, 0, 5);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_Divider_EmailAccount, 0, 0);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_Divider_Bottom, 0, 9);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_Divider_EmailTest, 0, 7);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_Divider_EmailDestinations, 0, 3);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_tableLayoutPanel_AccountInfo, 0, 2);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_tableLayoutPanel_RecipientsButtons, 0, 6);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_tableLayoutPanel_BottomButtons, 0, 10);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_tableLayoutPanel_SendTestMessage, 0, 8);
            this.m_tableLayoutPanel_TopLevel.Name = "m_tableLayoutPanel_TopLevel";
            // 
            // m_Label_EmailAccount_Description
            // 
            resources.ApplyResources(this.m_Label_EmailAccount_Description, "m_Label_EmailAccount_Description");
            this.m_Label_EmailAccount_Description.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_EmailAccount_Description.MaximumSize = new System.Drawing.Size(360, 0);
            this.m_Label_EmailAccount_Description.Name = "m_Label_EmailAccount_Description";
            // 
            // m_tableLayoutPanel_Recipients
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_Recipients, "m_tableLayoutPanel_Recipients");
            this.m_tableLayoutPanel_Recipients.Controls.Add(this.m_Label_EmailRecipients, 1, 0);
            this.m_tableLayoutPanel_Recipients.Controls.Add(this.m_ListBox_EmailDestinations, 2, 0);
            this.m_tableLayoutPanel_Recipients.Name = "m_tableLayoutPanel_Recipients";
            // 
            // m_Divider_Bottom
            // 
            resources.ApplyResources(this.m_Divider_Bottom, "m_Divider_Bottom");
            this.m_Divider_Bottom.Name = "m_Divider_Bottom";
            // 
            // EmailConfigurationForm
            // 
            this.AcceptButton = this.m_Button_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_Button_Cancel;
            this.Controls.Add(this.m_tableLayoutPanel_TopLevel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::SyriRen.Evrotec.Properties.Resources.CommandCenterIcon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailConfigurationForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.EmailConfigurationForm_Activated);
            this.VisibleChanged += new System.EventHandler(this.EmailConfigurationForm_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EmailConfigurationForm_FormClosing);
            this.Load += new System.EventHandler(this.EmailConfigurationForm_Load);
            this.m_tableLayoutPanel_RecipientsButtons.ResumeLayout(false);
            this.m_tableLayoutPanel_RecipientsButtons.PerformLayout();
            this.m_tableLayoutPanel_BottomButtons.ResumeLayout(false);
            this.m_tableLayoutPanel_BottomButtons.PerformLayout();
            this.m_tableLayoutPanel_AccountInfo.ResumeLayout(false);
            this.m_tableLayoutPanel_AccountInfo.PerformLayout();
            this.m_tableLayoutPanel_SendTestMessage.ResumeLayout(false);
            this.m_tableLayoutPanel_SendTestMessage.PerformLayout();
            this.m_tableLayoutPanel_TopLevel.ResumeLayout(false);
            this.m_tableLayoutPanel_TopLevel.PerformLayout();
            this.m_tableLayoutPanel_Recipients.ResumeLayout(false);
            this.m_tableLayoutPanel_Recipients.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Member variables - UI Controls
        private System.Windows.Forms.Label m_Label_EmailSendTest;
        private System.Windows.Forms.Label m_Divider_EmailTest;
        private System.Windows.Forms.Button m_Button_EmailDestEdit;
        private System.Windows.Forms.Label m_Label_EmailRecipients;
        private System.Windows.Forms.Label m_Label_EmailDestination_Description;
        private System.Windows.Forms.Label m_Label_EmailSmtpServer;
        private System.Windows.Forms.Label m_Label_EmailAccountPassword;
        private System.Windows.Forms.Label m_Label_EmailAccountName;
        private System.Windows.Forms.Label m_Label_EmailAddressFrom;
        private System.Windows.Forms.Button m_Button_EmailDestAdd;
        private System.Windows.Forms.Label m_Divider_EmailDestinations;
        private System.Windows.Forms.Label m_Divider_EmailAccount;
        private System.Windows.Forms.Button m_Button_EmailTest;
        private System.Windows.Forms.Button m_Button_EmailDestRemove;
        private System.Windows.Forms.ListBox m_ListBox_EmailDestinations;
        private System.Windows.Forms.TextBox m_TextBox_EmailServer;
        private System.Windows.Forms.TextBox m_TextBox_EmailAccountPassword;
        private System.Windows.Forms.TextBox m_TextBox_EmailAccountName;
        private System.Windows.Forms.TextBox m_TextBox_MyEmailAddress;
        private System.Windows.Forms.Button m_Button_OK;
        private System.Windows.Forms.Button m_Button_Cancel;
        private SyriRen.Controls.Divider m_Divider_Bottom;
        private System.Windows.Forms.ToolTip m_ToolTip_Balloon;
        private System.Windows.Forms.Button m_Button_Help;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_RecipientsButtons;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_BottomButtons;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_AccountInfo;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_SendTestMessage;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_TopLevel;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_Recipients;
        private System.Windows.Forms.Label m_Label_EmailAccount_Description;
        #endregion

    }
}
