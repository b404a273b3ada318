namespace SyriRen.Evrotec.Scheduler
{
    partial class CameraAlertProperties
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraAlertProperties));
            this.m_Button_OK = new System.Windows.Forms.Button();
            this.m_Button_Cancel = new System.Windows.Forms.Button();
            this.m_GroupBox_MessageType = new System.Windows.Forms.GroupBox();
            this.m_RadioButton_DoNothing = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_SendSnapShot = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_SendTextOnly = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_SendVideoClip = new System.Windows.Forms.RadioButton();
            this.m_tableLayoutPanel_MotionFilterControls = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_Seconds = new System.Windows.Forms.Label();
            this.m_Label_RequireMotionFor = new System.Windows.Forms.Label();
            this.m_NumericUpDown_MinMotion = new System.Windows.Forms.NumericUpDown();
            this.m_tableLayoutPanel_AlertFrequency = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_Minutes = new System.Windows.Forms.Label();
            this.m_Label_LimitTo = new System.Windows.Forms.Label();
            this.m_NumericUpDown_MaxFreq = new System.Windows.Forms.NumericUpDown();
            this.m_ComboBox_Camera = new System.Windows.Forms.ComboBox();
            this.m_Button_RightArrow = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.m_Button_LeftArrow = new System.Windows.Forms.Button();
            this.m_tableLayoutPanel_TopControls = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_CenterControls = new System.Windows.Forms.TableLayoutPanel();
            this.m_GroupBox_MotionFilter = new System.Windows.Forms.GroupBox();
            this.m_GroupBox_AlertFrequency = new System.Windows.Forms.GroupBox();
            this.m_Divider1 = new SyriRen.Controls.Divider();
            this.m_GroupBox_MessageType.SuspendLayout();
            this.m_tableLayoutPanel_MotionFilterControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_MinMotion)).BeginInit();
            this.m_tableLayoutPanel_AlertFrequency.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_MaxFreq)).BeginInit();
            this.m_tableLayoutPanel_TopControls.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_tableLayoutPanel_CenterControls.SuspendLayout();
            this.m_GroupBox_MotionFilter.SuspendLayout();
            this.m_GroupBox_AlertFrequency.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Button_OK
            // 
            resources.ApplyResources(this.m_Button_OK, "m_Button_OK");
            this.m_Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Button_OK.Name = "m_Button_OK";
            this.m_Button_OK.UseVisualStyleBackColor = true;
            this.m_Button_OK.Click += new System.EventHandler(this.m_Button_OK_Click);
            // 
            // m_Button_Cancel
            // 
            resources.ApplyResources(this.m_Button_Cancel, "m_Button_Cancel");
            this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Cancel.Name = "m_Button_Cancel";
            this.m_Button_Cancel.UseVisualStyleBackColor = true;
            this.m_Button_Cancel.Click += new System.EventHandler(this.m_Button_Cancel_Click);
            // 
            // m_GroupBox_MessageType
            // 
            resources.ApplyResources(this.m_GroupBox_MessageType, "m_GroupBox_MessageType");
            this.m_GroupBox_MessageType.Controls.Add(this.m_RadioButton_DoNothing);
            this.m_GroupBox_MessageType.Controls.Add(this.m_RadioButton_SendSnapShot);
            this.m_GroupBox_MessageType.Controls.Add(this.m_RadioButton_SendTextOnly);
            this.m_GroupBox_MessageType.Controls.Add(this.m_RadioButton_SendVideoClip);
            this.m_GroupBox_MessageType.Name = "m_GroupBox_MessageType";
            this.m_tableLayoutPanel_CenterControls.SetRowSpan(this.m_GroupBox_MessageType, 2);
            this.m_GroupBox_MessageType.TabStop = false;
            // 
            // m_RadioButton_DoNothing
            // 
            resources.ApplyResources(this.m_RadioButton_DoNothing, "m_RadioButton_DoNothing");
            this.m_RadioButton_DoNothing.Name = "m_RadioButton_DoNothing";
            this.m_RadioButton_DoNothing.TabStop = true;
            this.m_RadioButton_DoNothing.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_SendSnapShot
            // 
            resources.ApplyResources(this.m_RadioButton_SendSnapShot, "m_RadioButton_SendSnapShot");
            this.m_RadioButton_SendSnapShot.Name = "m_RadioButton_SendSnapShot";
            this.m_RadioButton_SendSnapShot.TabStop = true;
            this.toolTip1.SetToolTip(this.m_RadioButton_SendSnapShot, resources.GetString("m_RadioButton_SendSnapShot.ToolTip"));
            this.m_RadioButton_SendSnapShot.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_SendTextOnly
            // 
            resources.ApplyResources(this.m_RadioButton_SendTextOnly, "m_RadioButton_SendTextOnly");
            this.m_RadioButton_SendTextOnly.Name = "m_RadioButton_SendTextOnly";
            this.m_RadioButton_SendTextOnly.TabStop = true;
            this.toolTip1.SetToolTip(this.m_RadioButton_SendTextOnly, resources.GetString("m_RadioButton_SendTextOnly.ToolTip"));
            this.m_RadioButton_SendTextOnly.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_SendVideoClip
            // 
            resources.ApplyResources(this.m_RadioButton_SendVideoClip, "m_RadioButton_SendVideoClip");
            this.m_RadioButton_SendVideoClip.Name = "m_RadioButton_SendVideoClip";
            this.m_RadioButton_SendVideoClip.TabStop = true;
            this.toolTip1.SetToolTip(this.m_RadioButton_SendVideoClip, resources.GetString("m_RadioButton_SendVideoClip.ToolTip"));
            this.m_RadioButton_SendVideoClip.UseVisualStyleBackColor = true;
            // 
            // m_tableLayoutPanel_MotionFilterControls
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_MotionFilterControls, "m_tableLayoutPanel_MotionFilterControls");
            this.m_tableLayoutPanel_MotionFilterControls.Controls.Add(this.m_Label_Seconds, 2, 0);
            this.m_tableLayoutPanel_MotionFilterControls.Controls.Add(this.m_Label_RequireMotionFor, 0, 0);
            this.m_tableLayoutPanel_MotionFilterControls.Controls.Add(this.m_NumericUpDown_MinMotion, 1, 0);
            this.m_tableLayoutPanel_MotionFilterControls.Name = "m_tableLayoutPanel_MotionFilterControls";
            // 
            // m_Label_Seconds
            // 
            resources.ApplyResources(this.m_Label_Seconds, "m_Label_Seconds");
            this.m_Label_Seconds.Name = "m_Label_Seconds";
            // 
            // m_Label_RequireMotionFor
            // 
            resources.ApplyResources(this.m_Label_RequireMotionFor, "m_Label_RequireMotionFor");
            this.m_Label_RequireMotionFor.Name = "m_Label_RequireMotionFor";
            // 
            // m_NumericUpDown_MinMotion
            // 
            resources.ApplyResources(this.m_NumericUpDown_MinMotion, "m_NumericUpDown_MinMotion");
            this.m_NumericUpDown_MinMotion.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.m_NumericUpDown_MinMotion.Name = "m_NumericUpDown_MinMotion";
            this.toolTip1.SetToolTip(this.m_NumericUpDown_MinMotion, resources.GetString("m_NumericUpDown_MinMotion.ToolTip"));
            // 
            // m_tableLayoutPanel_AlertFrequency
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_AlertFrequency, "m_tableLayoutPanel_AlertFrequency");
            this.m_tableLayoutPanel_AlertFrequency.Controls.Add(this.m_Label_Minutes, 2, 0);
            this.m_tableLayoutPanel_AlertFrequency.Controls.Add(this.m_Label_LimitTo, 0, 0);
            this.m_tableLayoutPanel_AlertFrequency.Controls.Add(this.m_NumericUpDown_MaxFreq, 1, 0);
            this.m_tableLayoutPanel_AlertFrequency.Name = "m_tableLayoutPanel_AlertFrequency";
            // 
            // m_Label_Minutes
            // 
            resources.ApplyResources(this.m_Label_Minutes, "m_Label_Minutes");
            this.m_Label_Minutes.Name = "m_Label_Minutes";
            // 
            // m_Label_LimitTo
            // 
            resources.ApplyResources(this.m_Label_LimitTo, "m_Label_LimitTo");
            this.m_Label_LimitTo.Name = "m_Label_LimitTo";
            // 
            // m_NumericUpDown_MaxFreq
            // 
            resources.ApplyResources(this.m_NumericUpDown_MaxFreq, "m_NumericUpDown_MaxFreq");
            this.m_NumericUpDown_MaxFreq.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.m_NumericUpDown_MaxFreq.Name = "m_NumericUpDown_MaxFreq";
            this.toolTip1.SetToolTip(this.m_NumericUpDown_MaxFreq, resources.GetString("m_NumericUpDown_MaxFreq.ToolTip"));
            // 
            // m_ComboBox_Camera
            // 
            this.m_ComboBox_Camera.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboBox_Camera.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBox_Camera, "m_ComboBox_Camera");
            this.m_ComboBox_Camera.Name = "m_ComboBox_Camera";
            this.toolTip1.SetToolTip(this.m_ComboBox_Camera, resources.GetString("m_ComboBox_Camera.ToolTip"));
            this.m_ComboBox_Camera.SelectedIndexChanged += new System.EventHandler(this.m_ComboBox_Camera_SelectedIndexChanged);
            // 
            // m_Button_RightArrow
            // 
            this.m_Button_RightArrow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.m_Button_RightArrow, "m_Button_RightArrow");
            this.m_Button_RightArrow.Name = "m_Button_RightArrow";
            this.toolTip1.SetToolTip(this.m_Button_RightArrow, resources.GetString("m_Button_RightArrow.ToolTip"));
            this.m_Button_RightArrow.UseVisualStyleBackColor = true;
            this.m_Button_RightArrow.Click += new System.EventHandler(this.m_Button_RightArrow_Click);
            // 
            // m_Button_LeftArrow
            // 
            this.m_Button_LeftArrow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.m_Button_LeftArrow, "m_Button_LeftArrow");
            this.m_Button_LeftArrow.Name = "m_Button_LeftArrow";
            this.toolTip1.SetToolTip(this.m_Button_LeftArrow, resources.GetString("m_Button_LeftArrow.ToolTip"));
            this.m_Button_LeftArrow.UseVisualStyleBackColor = true;
            this.m_Button_LeftArrow.Click += new System.EventHandler(this.m_Button_LeftArrow_Click);
            // 
            // m_tableLayoutPanel_TopControls
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_TopControls, "m_tableLayoutPanel_TopControls");
            this.m_tableLayoutPanel_TopControls.Controls.Add(this.m_Button_RightArrow, 2, 0);
            this.m_tableLayoutPanel_TopControls.Controls.Add(this.m_Button_LeftArrow, 0, 0);
            this.m_tableLayoutPanel_TopControls.Controls.Add(this.m_ComboBox_Camera, 1, 0);
            this.m_tableLayoutPanel_TopControls.Name = "m_tableLayoutPanel_TopControls";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_Button_OK, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_Button_Cancel, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_tableLayoutPanel_CenterControls
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_CenterControls, "m_tableLayoutPanel_CenterControls");
            this.m_tableLayoutPanel_CenterControls.Controls.Add(this.m_GroupBox_MotionFilter, 1, 1);
            this.m_tableLayoutPanel_CenterControls.Controls.Add(this.m_GroupBox_AlertFrequency, 1, 0);
            this.m_tableLayoutPanel_CenterControls.Controls.Add(this.m_GroupBox_MessageType, 0, 0);
            this.m_tableLayoutPanel_CenterControls.Name = "m_tableLayoutPanel_CenterControls";
            // 
            // m_GroupBox_MotionFilter
            // 
            resources.ApplyResources(this.m_GroupBox_MotionFilter, "m_GroupBox_MotionFilter");
            this.m_GroupBox_MotionFilter.Controls.Add(this.m_tableLayoutPanel_MotionFilterControls);
            this.m_GroupBox_MotionFilter.Name = "m_GroupBox_MotionFilter";
            this.m_GroupBox_MotionFilter.TabStop = false;
            // 
            // m_GroupBox_AlertFrequency
            // 
            resources.ApplyResources(this.m_GroupBox_AlertFrequency, "m_GroupBox_AlertFrequency");
            this.m_GroupBox_AlertFrequency.Controls.Add(this.m_tableLayoutPanel_AlertFrequency);
            this.m_GroupBox_AlertFrequency.Name = "m_GroupBox_AlertFrequency";
            this.m_GroupBox_AlertFrequency.TabStop = false;
            // 
            // m_Divider1
            // 
            resources.ApplyResources(this.m_Divider1, "m_Divider1");
            this.m_Divider1.Name = "m_Divider1";
            // 
            // CameraAlertProperties
            // 
            this.AcceptButton = this.m_Button_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_Button_Cancel;
            this.Controls.Add(this.m_tableLayoutPanel_CenterControls);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_tableLayoutPanel_TopControls);
            this.Controls.Add(this.m_Divider1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CameraAlertProperties";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.CameraAlertProperties_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CameraAlertProperties_FormClosing);
            this.Load += new System.EventHandler(this.CameraAlertProperties_Load);
            this.m_GroupBox_MessageType.ResumeLayout(false);
            this.m_GroupBox_MessageType.PerformLayout();
            this.m_tableLayoutPanel_MotionFilterControls.ResumeLayout(false);
            this.m_tableLayoutPanel_MotionFilterControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_MinMotion)).EndInit();
            this.m_tableLayoutPanel_AlertFrequency.ResumeLayout(false);
            this.m_tableLayoutPanel_AlertFrequency.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_MaxFreq)).EndInit();
            this.m_tableLayoutPanel_TopControls.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_tableLayoutPanel_CenterControls.ResumeLayout(false);
            this.m_tableLayoutPanel_CenterControls.PerformLayout();
            this.m_GroupBox_MotionFilter.ResumeLayout(false);
            this.m_GroupBox_MotionFilter.PerformLayout();
            this.m_GroupBox_AlertFrequency.ResumeLayout(false);
            this.m_GroupBox_AlertFrequency.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button m_Button_OK;
        private System.Windows.Forms.Button m_Button_Cancel;
        private System.Windows.Forms.GroupBox m_GroupBox_MessageType;
        private SyriRen.Controls.Divider m_Divider1;
        private System.Windows.Forms.ComboBox m_ComboBox_Camera;
        private System.Windows.Forms.Label m_Label_Seconds;
        private System.Windows.Forms.NumericUpDown m_NumericUpDown_MinMotion;
        private System.Windows.Forms.Label m_Label_RequireMotionFor;
        private System.Windows.Forms.Label m_Label_Minutes;
        private System.Windows.Forms.NumericUpDown m_NumericUpDown_MaxFreq;
        private System.Windows.Forms.Label m_Label_LimitTo;
        private System.Windows.Forms.RadioButton m_RadioButton_DoNothing;
        private System.Windows.Forms.RadioButton m_RadioButton_SendVideoClip;
        private System.Windows.Forms.RadioButton m_RadioButton_SendSnapShot;
        private System.Windows.Forms.RadioButton m_RadioButton_SendTextOnly;
        private System.Windows.Forms.Button m_Button_RightArrow;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button m_Button_LeftArrow;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_TopControls;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_MotionFilterControls;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_AlertFrequency;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_CenterControls;
        private System.Windows.Forms.GroupBox m_GroupBox_AlertFrequency;
        private System.Windows.Forms.GroupBox m_GroupBox_MotionFilter;
    }
}
