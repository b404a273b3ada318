namespace SyriRen.Evrotec.RemoteViewing
{
    partial class RemoteViewingAdvancedForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteViewingAdvancedForm));
            this.m_Label_VideoPortStart = new System.Windows.Forms.Label();
            this.m_TextBox_VideoPortStart = new System.Windows.Forms.TextBox();
            this.m_Label_VideoPortEnd = new System.Windows.Forms.Label();
            this.m_TextBox_VideoPortEnd = new System.Windows.Forms.TextBox();
            this.m_CheckBox_EnableUPnPNAT = new System.Windows.Forms.CheckBox();
            this.FormCancelButton = new System.Windows.Forms.Button();
            this.FormOKButton = new System.Windows.Forms.Button();
            this.FormRestoreButton = new System.Windows.Forms.Button();
            this.m_GroupBox_DirectMode = new System.Windows.Forms.GroupBox();
            this.m_TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_LocalIPForInternet = new System.Windows.Forms.Label();
            this.m_Label_Description = new System.Windows.Forms.Label();
            this.m_Label_Note = new System.Windows.Forms.Label();
            this.m_TableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.FormTestRouterButton = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.m_GroupBox_DirectMode.SuspendLayout();
            this.m_TableLayoutPanel1.SuspendLayout();
            this.m_TableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Label_VideoPortStart
            // 
            resources.ApplyResources(this.m_Label_VideoPortStart, "m_Label_VideoPortStart");
            this.m_Label_VideoPortStart.Name = "m_Label_VideoPortStart";
            // 
            // m_TextBox_VideoPortStart
            // 
            resources.ApplyResources(this.m_TextBox_VideoPortStart, "m_TextBox_VideoPortStart");
            this.m_TextBox_VideoPortStart.Name = "m_TextBox_VideoPortStart";
            this.m_TextBox_VideoPortStart.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_TextBox_VideoPort_KeyPress);
            this.m_TextBox_VideoPortStart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_VideoPort_KeyDown);
            // 
            // m_Label_VideoPortEnd
            // 
            resources.ApplyResources(this.m_Label_VideoPortEnd, "m_Label_VideoPortEnd");
            this.m_Label_VideoPortEnd.Name = "m_Label_VideoPortEnd";
            // 
            // m_TextBox_VideoPortEnd
            // 
            resources.ApplyResources(this.m_TextBox_VideoPortEnd, "m_TextBox_VideoPortEnd");
            this.m_TextBox_VideoPortEnd.Name = "m_TextBox_VideoPortEnd";
            this.m_TextBox_VideoPortEnd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_TextBox_VideoPort_KeyPress);
            this.m_TextBox_VideoPortEnd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_VideoPort_KeyDown);
            // 
            // m_CheckBox_EnableUPnPNAT
            // 
            resources.ApplyResources(this.m_CheckBox_EnableUPnPNAT, "m_CheckBox_EnableUPnPNAT");
            this.m_TableLayoutPanel1.SetColumnSpan(this.m_CheckBox_EnableUPnPNAT, 4);
            this.m_CheckBox_EnableUPnPNAT.Name = "m_CheckBox_EnableUPnPNAT";
            this.m_CheckBox_EnableUPnPNAT.CheckedChanged += new System.EventHandler(this.m_CheckBox_EnableUPnPNAT_CheckedChanged);
            // 
            // FormCancelButton
            // 
            resources.ApplyResources(this.FormCancelButton, "FormCancelButton");
            this.FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.FormCancelButton.Name = "FormCancelButton";
            this.FormCancelButton.UseVisualStyleBackColor = true;
            // 
            // FormOKButton
            // 
            resources.ApplyResources(this.FormOKButton, "FormOKButton");
            this.FormOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.FormOKButton.Name = "FormOKButton";
            this.FormOKButton.UseVisualStyleBackColor = true;
            this.FormOKButton.Click += new System.EventHandler(this.FormOKButton_Click);
            // 
            // FormRestoreButton
            // 
            resources.ApplyResources(this.FormRestoreButton, "FormRestoreButton");
            this.FormRestoreButton.Name = "FormRestoreButton";
            this.FormRestoreButton.UseVisualStyleBackColor = true;
            this.FormRestoreButton.Click += new System.EventHandler(this.FormRestoreButton_Click);
            // 
            // m_GroupBox_DirectMode
            // 
            this.m_GroupBox_DirectMode.Controls.Add(this.m_TableLayoutPanel1);
            resources.ApplyResources(this.m_GroupBox_DirectMode, "m_GroupBox_DirectMode");
            this.m_GroupBox_DirectMode.Name = "m_GroupBox_DirectMode";
            this.m_GroupBox_DirectMode.TabStop = false;
            // 
            // m_TableLayoutPanel1
            // 
            resources.ApplyResources(this.m_TableLayoutPanel1, "m_TableLayoutPanel1");
            this.m_TableLayoutPanel1.Controls.Add(this.m_Label_LocalIPForInternet, 0, 1);
            this.m_TableLayoutPanel1.Controls.Add(this.m_Label_Description, 0, 0);
            this.m_TableLayoutPanel1.Controls.Add(this.m_Label_Note, 0, 4);
            this.m_TableLayoutPanel1.Controls.Add(this.m_Label_VideoPortStart, 0, 3);
            this.m_TableLayoutPanel1.Controls.Add(this.m_TextBox_VideoPortStart, 1, 3);
            this.m_TableLayoutPanel1.Controls.Add(this.m_Label_VideoPortEnd, 2, 3);
            this.m_TableLayoutPanel1.Controls.Add(this.m_TextBox_VideoPortEnd, 3, 3);
            this.m_TableLayoutPanel1.Controls.Add(this.m_CheckBox_EnableUPnPNAT, 0, 2);
            this.m_TableLayoutPanel1.Name = "m_TableLayoutPanel1";
            // 
            // m_Label_LocalIPForInternet
            // 
            resources.ApplyResources(this.m_Label_LocalIPForInternet, "m_Label_LocalIPForInternet");
            this.m_TableLayoutPanel1.SetColumnSpan(this.m_Label_LocalIPForInternet, 4);
            this.m_Label_LocalIPForInternet.MaximumSize = new System.Drawing.Size(440, 0);
            this.m_Label_LocalIPForInternet.Name = "m_Label_LocalIPForInternet";
            // 
            // m_Label_Description
            // 
            resources.ApplyResources(this.m_Label_Description, "m_Label_Description");
            this.m_TableLayoutPanel1.SetColumnSpan(this.m_Label_Description, 4);
            this.m_Label_Description.MaximumSize = new System.Drawing.Size(440, 0);
            this.m_Label_Description.Name = "m_Label_Description";
            // 
            // m_Label_Note
            // 
            resources.ApplyResources(this.m_Label_Note, "m_Label_Note");
            this.m_TableLayoutPanel1.SetColumnSpan(this.m_Label_Note, 4);
            this.m_Label_Note.MaximumSize = new System.Drawing.Size(440, 0);
            this.m_Label_Note.Name = "m_Label_Note";
            // 
            // m_TableLayoutPanel2
            // 
            resources.ApplyResources(this.m_TableLayoutPanel2, "m_TableLayoutPanel2");
            this.m_TableLayoutPanel2.Controls.Add(this.FormCancelButton, 3, 0);
            this.m_TableLayoutPanel2.Controls.Add(this.FormRestoreButton, 0, 0);
            this.m_TableLayoutPanel2.Controls.Add(this.FormOKButton, 2, 0);
            this.m_TableLayoutPanel2.Controls.Add(this.FormTestRouterButton, 1, 0);
            this.m_TableLayoutPanel2.Name = "m_TableLayoutPanel2";
            // 
            // FormTestRouterButton
            // 
            resources.ApplyResources(this.FormTestRouterButton, "FormTestRouterButton");
            this.FormTestRouterButton.Name = "FormTestRouterButton";
            this.FormTestRouterButton.UseVisualStyleBackColor = true;
            this.FormTestRouterButton.Click += new System.EventHandler(this.FormTestRouterButton_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // RemoteViewingAdvancedForm
            // 
            this.AcceptButton = this.FormOKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.FormCancelButton;
            this.Controls.Add(this.m_GroupBox_DirectMode);
            this.Controls.Add(this.m_TableLayoutPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoteViewingAdvancedForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.RemoteViewingAdvancedForm_Load);
            this.m_GroupBox_DirectMode.ResumeLayout(false);
            this.m_TableLayoutPanel1.ResumeLayout(false);
            this.m_TableLayoutPanel1.PerformLayout();
            this.m_TableLayoutPanel2.ResumeLayout(false);
            this.m_TableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_Label_VideoPortStart;
        private System.Windows.Forms.TextBox m_TextBox_VideoPortStart;
        private System.Windows.Forms.Label m_Label_VideoPortEnd;
        private System.Windows.Forms.TextBox m_TextBox_VideoPortEnd;
        private System.Windows.Forms.CheckBox m_CheckBox_EnableUPnPNAT;
        private System.Windows.Forms.Button FormCancelButton;
        private System.Windows.Forms.Button FormOKButton;
        private System.Windows.Forms.Button FormRestoreButton;
        private System.Windows.Forms.GroupBox m_GroupBox_DirectMode;
        private System.Windows.Forms.Label m_Label_Description;
        private System.Windows.Forms.Label m_Label_Note;
        private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel2;
        private System.Windows.Forms.Button FormTestRouterButton;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label m_Label_LocalIPForInternet;
    }
}
