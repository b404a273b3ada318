/*
 * Shows a fixed-size dialog with a message label that can contain links. Callers set the text,
 * then add links whose data is either a blocker record or a string. Clicking a link opens a help
 * topic through the main form. Blocker links open that blocker's own topic, and every other link
 * opens the general firewall topic.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyriRen.Logging;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;



namespace SyriRen.Evrotec
{
    public class CFirewallErrorForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button m_Button_Close;
        private System.Windows.Forms.LinkLabel m_LinkLabel;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        public CFirewallErrorForm()
        {
            CMainForm MainForm = G.MainForm;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			// These bitmaps are set after InitializeComponent, so they replace any icon or
			// background the resources applied.
			Icon = MyBitmaps.CommandCenterIcon;
			BackgroundImage = MyBitmaps.Bkgd_TabPage_Plain;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        public void SetMessage(string msg)
        {
            m_LinkLabel.Text = msg;
        }
        /// <summary>
        /// The link range indexes into the text given to SetMessage. The blocker record itself is
        /// stored as link data, so the click handler can read its help topic.
        /// </summary>
        public void SetLink(System.Windows.Forms.LinkArea la, CFirewallTest.BlockerInfo bi)
        {
            m_LinkLabel.Links.Add(la.Start, la.Length, bi);
        }

        /// <summary>
        /// String link data is never read, so these links always open the general firewall topic.
        /// </summary>
        public void SetLink(int Start, int Length, string txt)
        {
            m_LinkLabel.Links.Add(Start, Length, txt);
        }

        private void m_LinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            CMainForm.HelpIds hid = CMainForm.HelpIds.HID_Firewall_Basics;
            // For example, a link added by SetLink(int, int, string) holds a string, fails this
            // test and keeps HID_Firewall_Basics.
            if (e.Link.LinkData is CFirewallTest.BlockerInfo)
            {
                CFirewallTest.BlockerInfo bi = e.Link.LinkData as CFirewallTest.BlockerInfo;
                hid = bi.BlockerHelpId;
            }
            G.MainForm.ShowHelp_TopicId(hid);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFirewallErrorForm));
            this.m_Button_Close = new System.Windows.Forms.Button();
            this.m_LinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Button_Close
            // 
            resources.ApplyResources(this.m_Button_Close, "m_Button_Close");
            this.m_Button_Close.BackColor = System.Drawing.Color.Transparent;
            this.m_Button_Close.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Button_Close.Name = "m_Button_Close";
            this.m_Button_Close.UseVisualStyleBackColor = false;
            // 
            // m_LinkLabel
            // 
            resources.ApplyResources(this.m_LinkLabel, "m_LinkLabel");
            this.m_LinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_LinkLabel.MaximumSize = new System.Drawing.Size(320, 0);
            this.m_LinkLabel.Name = "m_LinkLabel";
            this.m_LinkLabel.TabStop = true;
            this.m_LinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_LinkClicked);
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_LinkLabel, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_Button_Close, 0, 1);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // CFirewallErrorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFirewallErrorForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
