/*
 * Shows an alert about failed report e-mailing, with a button that opens the e-mail settings and a
 * Cancel/OK button that only hides the form. One instance is built hidden and reused:
 * SetInstructionText fills in the message, ShowMe centers and displays it, and HideMe, both
 * buttons and the close box hide it again instead of closing it. Every public entry point reposts
 * itself to the creating thread with BeginInvoke, so worker threads may call them, but the work
 * happens later on the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{
    public class CMessageBox_EmailError : Form
    {
        private System.Windows.Forms.Button m_Button_Cancel;
        private System.Windows.Forms.Button m_Button_EditEmailSettings;
        private System.Windows.Forms.Label m_Label_Instructions;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.PictureBox m_Picture_MessageBox;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.ComponentModel.IContainer components;

        public CMessageBox_EmailError()
        {
            Form ParentForm = G.MainForm;

            InitializeComponent();

            // On Windows 10 machines, by default, controls are resized when the user's DPI setting 
            // is greater than 100%. The below line of code overrides this behavior, keeping all forms 
            // and controls on Evrotec.exe from being resized when the user has a DPI setting that is 
            // greater than 100%.
            AutoScaleMode = AutoScaleMode.None;

            // The message starts empty; text arrives through SetInstructionText, which may be
            // called before or after ShowMe.
            m_Label_Instructions.Text = String.Empty;

            // On multi-monitor systems, this form was being centered on the main window when it
            // was opened, which sometimes caused the form to appear on the wrong monitor.
            // The solution was to set the form's Owner to MainForm. This guarantees that our form 
            // will always be placed on the same monitor as MainForm. Then we just center this form 
            // on top of MainForm. See ShowMe().
            Owner = G.MainForm;

            // Set the icon in code, so that a designer rewrite can't replace it with G.MainForm.Icon
            Icon = MyBitmaps.CommandCenterIcon;

            // The minimum width runs from the left edge of the settings button to the right edge
            // of Cancel, plus 20 pixels, so resizing cannot clip either button; the minimum height
            // stays as loaded from resources.
            MinimumSize = new Size(20 + m_Button_Cancel.Right - 
                                        m_Button_EditEmailSettings.Left, MinimumSize.Height);
            // The form starts hidden; only ShowMe displays it.
            Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components           = new System.ComponentModel.Container();
            var resources        = new System.ComponentModel.ComponentResourceManager(typeof(CMessageBox_EmailError));
            m_Label_Instructions = new System.Windows.Forms.Label();
            m_Button_Cancel      = new System.Windows.Forms.Button();
            m_Button_EditEmailSettings = new System.Windows.Forms.Button();
            m_ToolTip            = new System.Windows.Forms.ToolTip(this.components);
            m_Picture_MessageBox = new System.Windows.Forms.PictureBox();
            m_tableLayoutPanel   = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_Picture_MessageBox)).BeginInit();
            m_tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(m_Label_Instructions, "m_Label_Instructions");
            m_Label_Instructions.CausesValidation = false;
            m_tableLayoutPanel.SetColumnSpan(m_Label_Instructions, 2);
            m_Label_Instructions.MaximumSize = new System.Drawing.Size(285, 0);
            m_Label_Instructions.Name = "m_Label_Instructions";
            resources.ApplyResources(this.m_Button_Cancel, "m_Button_Cancel");
            this.m_Button_Cancel.CausesValidation = false;
            this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Cancel.MinimumSize = new System.Drawing.Size(75, 0);
            this.m_Button_Cancel.Name = "m_Button_Cancel";
            this.m_ToolTip.SetToolTip(this.m_Button_Cancel, resources.GetString("m_Button_Cancel.ToolTip"));
            this.m_Button_Cancel.Click += new System.EventHandler(this.m_Button_Cancel_Click);
            resources.ApplyResources(this.m_Button_EditEmailSettings, "m_Button_EditEmailSettings");
            this.m_Button_EditEmailSettings.CausesValidation = false;
            this.m_Button_EditEmailSettings.MinimumSize = new System.Drawing.Size(75, 0);
            this.m_Button_EditEmailSettings.Name = "m_Button_EditEmailSettings";
            this.m_Button_EditEmailSettings.Click += new System.EventHandler(this.m_Button_EditEmailSettings_Click);
            resources.ApplyResources(this.m_Picture_MessageBox, "m_Picture_MessageBox");
            this.m_Picture_MessageBox.Name = "m_Picture_MessageBox";
            this.m_Picture_MessageBox.TabStop = false;
            this.m_Picture_MessageBox.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Picture_MessageBox_Paint);
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_Label_Instructions, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_Button_EditEmailSettings, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_Button_Cancel, 1, 1);
            this.m_tableLayoutPanel.MinimumSize = new System.Drawing.Size(285, 100);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            resources.ApplyResources(this, "$this");
            this.CausesValidation = false;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.m_Picture_MessageBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CMessageBox_EmailError";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.VisibleChanged += new System.EventHandler(this.CMessageBox_EmailError_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CMessageBox_EmailError_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.m_Picture_MessageBox)).EndInit();
            m_tableLayoutPanel.ResumeLayout(false);
            m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        delegate void MyDelegate(String strText);

        public void SetInstructionText(string strText)
        {
            // If we're not on the same thread that created this object ...
            if (InvokeRequired)
            {
                // Activate delegate, to finesse the problem of calling a
                // user interface object from a non-user-interface thread ...
                MyDelegate d = SetInstructionText;

                Object[] args = new Object[1];
                args[0] = strText;

                // BeginInvoke queues the call and returns at once, so the label may not yet hold
                // the new text when this method returns.
                this.BeginInvoke(d, args);
                return;
            }

            // Refresh below paints the label immediately rather than waiting for a queued paint
            // message; a hidden form is left to paint when it is shown.
            m_Label_Instructions.Text = strText;

            //
            // If we're visible, force the form to repaint itself
            //
            if (Visible) m_Label_Instructions.Refresh();
        }

        public void ShowMe()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(ShowMe), null);
                return;
            }

            if (G.bAppInitializing == false)
            {
                // Place our window in the center of the parent window
                Point tl;
                tl = new Point();
                Point pl = G.MainForm.Location;
                // Centers on G.MainForm using integer division: with G.MainForm at (100, 50) sized
                // 800x600 and this form 300x200, X = 100 + 400 - 150 = 350 and Y = 50 + 300 - 100
                // = 250.
                tl.X = pl.X + (((G.MainForm.Size.Width) / 2) - (this.Size.Width / 2));
                tl.Y = G.MainForm.Location.Y + ((G.MainForm.Size.Height / 2) - (this.Size.Height / 2));

                // Move our window to compute position
                StartPosition = FormStartPosition.Manual;
                Location = tl;
            }
            else
            {
                // While the application is still initializing, center on the screen instead
                StartPosition = FormStartPosition.CenterScreen;
            }

            // When the e-mail settings form is already open, the shortcut is hidden and the
            // remaining button is relabeled OK and centered; otherwise the shortcut is shown and
            // the button is relabeled Cancel and placed 10 pixels to its right.
            if (G.Mail.EmailSettingsFormAlreadyUp())
            {
                m_Button_EditEmailSettings.Hide();

                m_Button_Cancel.Text = SyriRen.Evrotec.Properties.Resources.Password_AuthTextEntryDlg_OkBtn;
                // For a 400-pixel-wide form and a 75-pixel button, Left = 200 - 37 = 163.
                m_Button_Cancel.Left = Width / 2 - m_Button_Cancel.Width / 2;
            }
            else
            {
                m_Button_EditEmailSettings.Show();

                m_Button_Cancel.Text = SyriRen.Evrotec.Properties.Resources.Password_AuthTextEntryDlg_CancelBtn;
                m_Button_Cancel.Left = m_Button_EditEmailSettings.Left + m_Button_EditEmailSettings.Width + 10;
            }

            // Display the form
            base.Show();

            // Bring our window to the front, ahead of any other windows
            BringToFront();
        }

        public void HideMe()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(HideMe), null);
                return;
            }
            Hide();
        }

        private void m_Button_Cancel_Click(object sender, EventArgs e)
        {
            HideMe();
        }

        /// <summary>
        /// Hides this alert first, then brings up the setup controls on the Alerts tab, and creates
        /// an e-mail configuration form only when none is already up, so this handler never opens a
        /// second copy.
        /// </summary>
        private void m_Button_EditEmailSettings_Click(object sender, EventArgs e)
        {
            HideMe();

            // Display the "Configure Report Emailing" form
            G.SetupControls.ShowFormRequest();
            G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Alerts);

            if (!G.Mail.EmailSettingsFormAlreadyUp())
            {
                using (EmailConfigurationForm frmEmailConfiguration = new EmailConfigurationForm())
                {
                    if (frmEmailConfiguration != null)
                        frmEmailConfiguration.ShowFormRequest(G.SetupControls);
                }
            }
        }

        private void CMessageBox_EmailError_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)  // Form is currently closing
            {
                // Activate any owner, so that an adjacent object doesn't
                // remain in the now-inactive state without any visual cues ...
                if (Owner != null) Owner.Activate();
            }
        }

        System.Drawing.Icon m_icon = SystemIcons.Exclamation;

        private void m_Picture_MessageBox_Paint(object sender, PaintEventArgs e)
        {
            // Draws the exclamation icon at its native size in the top-left corner of the picture
            // box, without scaling.
            e.Graphics.DrawIconUnstretched(m_icon, new Rectangle(0, 0, m_icon.Width, m_icon.Height));
        }

        private void CMessageBox_EmailError_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close is cancelled and turned into a Cancel click, which hides the form so
            // the same instance can be shown again; closes for any other reason, or once
            // G.bAppTerminating is set, go ahead.
            if (e.CloseReason == CloseReason.UserClosing && G.bAppTerminating == false)
            {
                // When a user clicks on the window close control, execute the cancel event ...
                e.Cancel = true;                    // Telling the form not to close
                m_Button_Cancel.PerformClick();     // Running the cancel event
            }
        }
    }
}
