namespace SyriRen.Evrotec
{
    partial class FirmwareUpdateForm_All
    {
        private System.Windows.Forms.DataGridViewCellStyle m_CellStyle_Discovered;
        private System.Windows.Forms.DataGridViewCellStyle m_CellStyle_NotDiscovered;
        private System.Windows.Forms.DataGridViewCellStyle m_CellStyle_Updating;
        private int m_DataGridView_Height_Orig;
        private FirmwareUpdateManager m_fum;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareUpdateForm_All));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_Label_Instructions = new System.Windows.Forms.Label();
            this.m_Button_Close = new System.Windows.Forms.Button();
            this.m_Button_Update = new System.Windows.Forms.Button();
            this.m_DataGridView = new System.Windows.Forms.DataGridView();
            this.CamNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CamName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CamType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CurrentRev = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NewRev = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.SelectedForUpdate = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_Label_PleaseWaitMessage = new System.Windows.Forms.Label();
            this.FirmwareUpdate_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView)).BeginInit();
            this.FirmwareUpdate_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Label_Instructions
            // 
            resources.ApplyResources(this.m_Label_Instructions, "m_Label_Instructions");
            this.m_Label_Instructions.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_Instructions.MaximumSize = new System.Drawing.Size(750, 70);
            this.m_Label_Instructions.Name = "m_Label_Instructions";
            // 
            // m_Button_Close
            // 
            resources.ApplyResources(this.m_Button_Close, "m_Button_Close");
            this.m_Button_Close.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Close.Name = "m_Button_Close";
            this.m_Button_Close.UseVisualStyleBackColor = false;
            // 
            // m_Button_Update
            // 
            resources.ApplyResources(this.m_Button_Update, "m_Button_Update");
            this.m_Button_Update.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_Update.Name = "m_Button_Update";
            this.m_Button_Update.UseVisualStyleBackColor = false;
            this.m_Button_Update.Click += new System.EventHandler(this.m_Button_Update_Click);
            // 
            // m_DataGridView
            // 
            this.m_DataGridView.AllowUserToAddRows = false;
            this.m_DataGridView.AllowUserToDeleteRows = false;
            this.m_DataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this.m_DataGridView, "m_DataGridView");
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_DataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.CamNum,
            this.CamName,
            this.CamType,
            this.CurrentRev,
            this.NewRev,
            this.SelectedForUpdate,
            this.Status});
            this.m_DataGridView.Name = "m_DataGridView";
            this.m_DataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.m_DataGridView.RowsDefaultCellStyle = dataGridViewCellStyle2;
            // 
            // CamNum
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.CamNum.DefaultCellStyle = dataGridViewCellStyle3;
            this.CamNum.Frozen = true;
            resources.ApplyResources(this.CamNum, "CamNum");
            this.CamNum.Name = "CamNum";
            this.CamNum.ReadOnly = true;
            // 
            // CamName
            // 
            this.CamName.Frozen = true;
            resources.ApplyResources(this.CamName, "CamName");
            this.CamName.Name = "CamName";
            this.CamName.ReadOnly = true;
            // 
            // CamType
            // 
            this.CamType.Frozen = true;
            resources.ApplyResources(this.CamType, "CamType");
            this.CamType.Name = "CamType";
            this.CamType.ReadOnly = true;
            // 
            // CurrentRev
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.CurrentRev.DefaultCellStyle = dataGridViewCellStyle4;
            this.CurrentRev.Frozen = true;
            resources.ApplyResources(this.CurrentRev, "CurrentRev");
            this.CurrentRev.Name = "CurrentRev";
            this.CurrentRev.ReadOnly = true;
            // 
            // NewRev
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.NewRev.DefaultCellStyle = dataGridViewCellStyle5;
            this.NewRev.Frozen = true;
            resources.ApplyResources(this.NewRev, "NewRev");
            this.NewRev.Name = "NewRev";
            // 
            // SelectedForUpdate
            // 
            this.SelectedForUpdate.Frozen = true;
            resources.ApplyResources(this.SelectedForUpdate, "SelectedForUpdate");
            this.SelectedForUpdate.Name = "SelectedForUpdate";
            // 
            // Status
            // 
            this.Status.Frozen = true;
            resources.ApplyResources(this.Status, "Status");
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            // 
            // m_Label_PleaseWaitMessage
            // 
            resources.ApplyResources(this.m_Label_PleaseWaitMessage, "m_Label_PleaseWaitMessage");
            this.m_Label_PleaseWaitMessage.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_PleaseWaitMessage.ForeColor = System.Drawing.Color.Red;
            this.m_Label_PleaseWaitMessage.Name = "m_Label_PleaseWaitMessage";
            // 
            // FirmwareUpdate_tableLayoutPanel
            // 
            resources.ApplyResources(this.FirmwareUpdate_tableLayoutPanel, "FirmwareUpdate_tableLayoutPanel");
            this.FirmwareUpdate_tableLayoutPanel.Controls.Add(this.m_Label_PleaseWaitMessage, 0, 0);
            this.FirmwareUpdate_tableLayoutPanel.Controls.Add(this.m_Button_Close, 2, 0);
            this.FirmwareUpdate_tableLayoutPanel.Controls.Add(this.m_Button_Update, 1, 0);
            this.FirmwareUpdate_tableLayoutPanel.Name = "FirmwareUpdate_tableLayoutPanel";
            // 
            // FirmwareUpdateForm_All
            // 
            this.AcceptButton = this.m_Button_Update;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.m_Button_Close;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_DataGridView);
            this.Controls.Add(this.m_Label_Instructions);
            this.Controls.Add(this.FirmwareUpdate_tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirmwareUpdateForm_All";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ClientSizeChanged += new System.EventHandler(this.FirmwareUpdateForm_All_ClientSizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FirmwareUpdateForm_All_FormClosing);
            this.Load += new System.EventHandler(this.FirmwareUpdateForm_All_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView)).EndInit();
            this.FirmwareUpdate_tableLayoutPanel.ResumeLayout(false);
            this.FirmwareUpdate_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label m_Label_Instructions;
        private System.Windows.Forms.Button m_Button_Close;
        private System.Windows.Forms.Button m_Button_Update;
        private System.Windows.Forms.DataGridView m_DataGridView;
        private System.Windows.Forms.Label m_Label_PleaseWaitMessage;
        private System.Windows.Forms.TableLayoutPanel FirmwareUpdate_tableLayoutPanel;
        private System.Windows.Forms.DataGridViewTextBoxColumn CamNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn CamName;
        private System.Windows.Forms.DataGridViewTextBoxColumn CamType;
        private System.Windows.Forms.DataGridViewTextBoxColumn CurrentRev;
        private System.Windows.Forms.DataGridViewComboBoxColumn NewRev;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SelectedForUpdate;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
    }
}
