/*
 * A dialog that lists the cameras and lets the user turn off live view for some of them. The
 * constructor labels each existing camera, and enables its check box only while that camera is
 * live-enabled. OK stays disabled until at least one box is checked. Clicking OK sets
 * bEnabled_Live to false on each camera whose box is both enabled and checked, and the button's
 * DialogResult then closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{
    public class CDisableCamerasForm : Form
    {
        private Label m_Label_Instructions;
        private GroupBox m_GroupBox1;
        private CheckBox m_CheckBox_Cam1;
        private CheckBox m_CheckBox_Cam2;
        private CheckBox m_CheckBox_Cam3;
        private CheckBox m_CheckBox_Cam4;
        private CheckBox m_CheckBox_Cam5;
        private CheckBox m_CheckBox_Cam6;
        
        private Button m_Button_Cancel;
        private Button m_Button_OK;

        private TableLayoutPanel m_tableLayoutPanel;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        public CDisableCamerasForm()
        {
            CMainForm f = G.MainForm;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // This is set after InitializeComponent, so it replaces any icon applied from
            // resources.
            Icon = MyBitmaps.CommandCenterIcon;

            // Every box is disabled first, so a slot with no camera, or a camera already off for
            // live view, cannot be chosen; slots with no camera keep their designer text.
            for (sbyte s8Loop = 1; s8Loop <= C.s8MaxSyriRenCams; s8Loop++)
            {
                GetCheckBox(s8Loop).Enabled = false;

                CCamera camera = G.CameraMgr.CameraNumber2Camera(s8Loop);
                if (camera != null)
                {
                    // The label is built from a resource format string, with the camera number and
                    // its assigned name as arguments.
                    this.SetText(s8Loop, string.Format( System.Globalization.CultureInfo.CurrentCulture, Evrotec.Properties.Resources.DisableCamerasForm_Cam01_Format, s8Loop, camera.strAssignedName));
                    if (camera.bEnabled_Live)
                    {
                        GetCheckBox(s8Loop).Enabled = true;
                    }
                }
            }

            m_Button_OK.Enabled = false;
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CDisableCamerasForm));
            this.m_Label_Instructions = new System.Windows.Forms.Label();
            this.m_GroupBox1 = new System.Windows.Forms.GroupBox();
            this.m_CheckBox_Cam6 = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_Cam5 = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_Cam4 = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_Cam3 = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_Cam2 = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_Cam1 = new System.Windows.Forms.CheckBox();
            this.m_Button_Cancel = new System.Windows.Forms.Button();
            this.m_Button_OK = new System.Windows.Forms.Button();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_GroupBox1.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Label_Instructions
            // 
            resources.ApplyResources(this.m_Label_Instructions, "m_Label_Instructions");
            this.m_tableLayoutPanel.SetColumnSpan(this.m_Label_Instructions, 3);
            this.m_Label_Instructions.MaximumSize = new System.Drawing.Size(261, 0);
            this.m_Label_Instructions.Name = "m_Label_Instructions";
            // 
            // m_GroupBox1
            // 
            resources.ApplyResources(this.m_GroupBox1, "m_GroupBox1");
            this.m_tableLayoutPanel.SetColumnSpan(this.m_GroupBox1, 3);
            this.m_GroupBox1.Controls.Add(this.m_CheckBox_Cam6);
            this.m_GroupBox1.Controls.Add(this.m_CheckBox_Cam5);
            this.m_GroupBox1.Controls.Add(this.m_CheckBox_Cam4);
            this.m_GroupBox1.Controls.Add(this.m_CheckBox_Cam3);
            this.m_GroupBox1.Controls.Add(this.m_CheckBox_Cam2);
            this.m_GroupBox1.Controls.Add(this.m_CheckBox_Cam1);
            this.m_GroupBox1.Name = "m_GroupBox1";
            this.m_GroupBox1.TabStop = false;
            // 
            // m_CheckBox_Cam6
            // 
            resources.ApplyResources(this.m_CheckBox_Cam6, "m_CheckBox_Cam6");
            this.m_CheckBox_Cam6.Name = "m_CheckBox_Cam6";
            this.m_CheckBox_Cam6.Tag = "6";
            this.m_CheckBox_Cam6.Click += new System.EventHandler(this.m_CheckBox_Cam_Click);
            // 
            // m_CheckBox_Cam5
            // 
            resources.ApplyResources(this.m_CheckBox_Cam5, "m_CheckBox_Cam5");
            this.m_CheckBox_Cam5.Name = "m_CheckBox_Cam5";
            this.m_CheckBox_Cam5.Tag = "5";
            this.m_CheckBox_Cam5.Click += new System.EventHandler(this.m_CheckBox_Cam_Click);
            // 
            // m_CheckBox_Cam4
            // 
            resources.ApplyResources(this.m_CheckBox_Cam4, "m_CheckBox_Cam4");
            this.m_CheckBox_Cam4.Name = "m_CheckBox_Cam4";
            this.m_CheckBox_Cam4.Tag = "4";
            this.m_CheckBox_Cam4.Click += new System.EventHandler(this.m_CheckBox_Cam_Click);
            // 
            // m_CheckBox_Cam3
            // 
            resources.ApplyResources(this.m_CheckBox_Cam3, "m_CheckBox_Cam3");
            this.m_CheckBox_Cam3.Name = "m_CheckBox_Cam3";
            this.m_CheckBox_Cam3.Tag = "3";
            this.m_CheckBox_Cam3.Click += new System.EventHandler(this.m_CheckBox_Cam_Click);
            // 
            // m_CheckBox_Cam2
            // 
            resources.ApplyResources(this.m_CheckBox_Cam2, "m_CheckBox_Cam2");
            this.m_CheckBox_Cam2.Name = "m_CheckBox_Cam2";
            this.m_CheckBox_Cam2.Tag = "2";
            this.m_CheckBox_Cam2.Click += new System.EventHandler(this.m_CheckBox_Cam_Click);
            // 
            // m_CheckBox_Cam1
            // 
            resources.ApplyResources(this.m_CheckBox_Cam1, "m_CheckBox_Cam1");
            this.m_CheckBox_Cam1.Name = "m_CheckBox_Cam1";
            this.m_CheckBox_Cam1.Tag = "1";
            this.m_CheckBox_Cam1.Click += new System.EventHandler(this.m_CheckBox_Cam_Click);
            // 
            // m_Button_Cancel
            // 
            resources.ApplyResources(this.m_Button_Cancel, "m_Button_Cancel");
            this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Cancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.m_Button_Cancel.Name = "m_Button_Cancel";
            // 
            // m_Button_OK
            // 
            resources.ApplyResources(this.m_Button_OK, "m_Button_OK");
            this.m_Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Button_OK.MinimumSize = new System.Drawing.Size(75, 23);
            this.m_Button_OK.Name = "m_Button_OK";
            this.m_Button_OK.Click += new System.EventHandler(this.m_Button_OK_Click);
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_GroupBox1, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_Label_Instructions, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_Button_Cancel, 2, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_Button_OK, 1, 2);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // CDisableCamerasForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CDisableCamerasForm";
            this.ShowInTaskbar = false;
            this.m_GroupBox1.ResumeLayout(false);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Maps camera numbers 1 through 6 to their check boxes; any other number returns null.
        /// </summary>
        private CheckBox GetCheckBox(sbyte s8CamNum)
        {
            switch( s8CamNum )
            {
                case 1: return m_CheckBox_Cam1;
                case 2: return m_CheckBox_Cam2;
                case 3: return m_CheckBox_Cam3;
                case 4: return m_CheckBox_Cam4;
                case 5: return m_CheckBox_Cam5;
                case 6: return m_CheckBox_Cam6;
                default:return null;
            }
        }

        private void SetText( sbyte s8CamNum, string strText )
        {
            CheckBox checkBox = GetCheckBox(s8CamNum);
            checkBox.Text = strText;
        }

        /// <summary>
        /// All six boxes share this handler; it recounts every box on each click and enables OK
        /// only when the count is above zero, so unchecking the last box disables OK again.
        /// </summary>
        private void m_CheckBox_Cam_Click(object sender, EventArgs e)
        {
            sbyte s8NumChecked = 0;

            if (m_CheckBox_Cam1.Checked) s8NumChecked++;
            if (m_CheckBox_Cam2.Checked) s8NumChecked++;
            if (m_CheckBox_Cam3.Checked) s8NumChecked++;
            if (m_CheckBox_Cam4.Checked) s8NumChecked++;
            if (m_CheckBox_Cam5.Checked) s8NumChecked++;
            if (m_CheckBox_Cam6.Checked) s8NumChecked++;

            if (s8NumChecked > 0)
            {
                m_Button_OK.Enabled = true;
            }
            else
            {
                m_Button_OK.Enabled = false;
            }
        }

        private void m_Button_OK_Click(object sender, EventArgs e)
        {
            // A camera is acted on only when its box is both enabled and checked.
            if( m_CheckBox_Cam1.Enabled && m_CheckBox_Cam1.Checked) DisableCamera(1);
            if( m_CheckBox_Cam2.Enabled && m_CheckBox_Cam2.Checked) DisableCamera(2);
            if( m_CheckBox_Cam3.Enabled && m_CheckBox_Cam3.Checked) DisableCamera(3);
            if( m_CheckBox_Cam4.Enabled && m_CheckBox_Cam4.Checked) DisableCamera(4);
            if( m_CheckBox_Cam5.Enabled && m_CheckBox_Cam5.Checked) DisableCamera(5);
            if( m_CheckBox_Cam6.Enabled && m_CheckBox_Cam6.Checked) DisableCamera(6);
        }

        private void DisableCamera(sbyte s8CamNum)
        {
            // Looks the camera up again by number; if it is gone by the time OK is clicked,
            // nothing happens.
            CCamera camera = G.CameraMgr.CameraNumber2Camera(s8CamNum);
            if (camera != null)
            {
                camera.bEnabled_Live = false;
            }
        }
    }
}
