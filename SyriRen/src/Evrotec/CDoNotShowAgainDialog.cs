/*
 * Shows a modal notice with an icon, a message, an optional "do not show again" checkbox, an
 * optional cancel button and an optional auto-close countdown, and returns the checkbox state to
 * the caller. Callers use the static CreateAndShowDialog overloads. When called off the owner's UI
 * thread, each overload re-runs itself on that thread through Invoke. On the UI thread it
 * configures a fresh dialog, shows it modally and copies the checkbox back into the ref argument.
 * The static timeout flag is shared by every dialog, and the main form's watchdog timer is paused
 * for as long as a dialog is visible.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec
{
    public class CDoNotShowAgainDialog : Form
    {
        /// <summary>
        /// Shared by all dialogs: each CreateAndShowDialog call resets it before showing, and only
        /// the timer tick sets it, so after a call returns it tells whether the most recent dialog
        /// closed by countdown.
        /// </summary>
        static bool m_AutoCloseTimeout = false;
        public static bool AutoCloseTimeout
        {
            get { return m_AutoCloseTimeout; }
        }
        private Icon m_iconMessageBox;
        public Icon MessageBoxIcon
        {
            set { m_iconMessageBox = value; }
            get { return m_iconMessageBox; }
        }

        /// <summary>
        /// Seconds left. Each tick shows the current value and then decrements it, so a count of 3
        /// shows 3, 2, 1 and closes on the fourth tick, about 4 × 990 ms later.
        /// </summary>
        int m_countDown = 20;
        public int AutoCloseCountDown
        {
            set { m_countDown = value; }
            get { return m_countDown; }
        }

        /// <summary>
        /// An empty string hides the button; any other value shows it with that caption.
        /// </summary>
        public string CancelButtonText
        {
            set
            {
                if (value == "")
                {
                    m_Button_Cancel.Hide();
                }
                else
                {
                    m_Button_Cancel.Show();
                    m_Button_Cancel.Text = value;
                }
            }
        }

        bool m_bShowCountdown = false;
        /// <summary>
        /// The label's visibility is computed only here, so ShowCountdown must already be set when
        /// this runs. Clearing the text leaves the label blank until the first tick.
        /// </summary>
        public bool EnableAutoClose
        {
            set
            {
                m_Timer_AutoClose.Enabled = value;
                m_Label_AutoClose.Visible = (m_Timer_AutoClose.Enabled && m_bShowCountdown);
                m_Label_AutoClose.Text = string.Empty;
            }
            get
            {
                return m_Timer_AutoClose.Enabled;
            }
        }
        public bool ShowCountdown
        {
            set { m_bShowCountdown = value; }
        }

        /// <summary>
        /// Hiding the box also unchecks it, so BoxIsChecked must be assigned after this setter if
        /// the caller's value should survive.
        /// </summary>
        public bool EnableDoNotShowAgainCheckbox
        {
            set 
            {
                if (!value)
                    m_CheckBoxDoNotShowAgain.Checked = false;
                m_CheckBoxDoNotShowAgain.Visible = value; 
            }
            get { return m_CheckBoxDoNotShowAgain.Visible; }
        }

        /// <summary>
        /// Private, so instances come only from the static factories; the icon defaults to
        /// Information until a factory replaces it.
        /// </summary>
        CDoNotShowAgainDialog() : base()
        {
            Form x = G.MainForm;
            InitializeComponent();
            AutoScaleMode = AutoScaleMode.None;

            m_iconMessageBox = SystemIcons.Information;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public string MsgForUser
        {
            set { m_MsgForUser.Text = value; }
        }

        public bool BoxIsChecked
        {
            set { m_CheckBoxDoNotShowAgain.Checked = value; }
            get { return m_CheckBoxDoNotShowAgain.Checked; }
        }

        delegate DialogResult CreateAndShowDialog_Delegate(Control owner, Icon icon, string text, string message,
                    bool enableDoNotShowAgainCheckbox, ref bool doNotShowAgainChoice,
                    bool enableAutoClose, int autoCloseCountDown, bool bShowCountDown, string CancelButtonText);

        /// <summary>
        /// Resolves a null owner to the main form. If the owner needs marshalling, Invoke runs this
        /// same method on its thread with the arguments packed in an array. The ref choice is
        /// written back into that array, which is why args[5] is read back afterwards.
        /// </summary>
        public static DialogResult CreateAndShowDialog(Control owner, Icon icon, string text, string message,
                    bool enableDoNotShowAgainCheckbox, ref bool doNotShowAgainChoice,
                    bool enableAutoClose, int autoCloseCountDown, bool bShowCountDown, string CancelButtonText)
        {
            if (owner == null)
                owner = G.MainForm;
            if (owner != null && owner.InvokeRequired)
            {
                object[] args = new object[] {
                                            owner, icon, text, message, enableDoNotShowAgainCheckbox,
                                                doNotShowAgainChoice, enableAutoClose, autoCloseCountDown,
                                                bShowCountDown, CancelButtonText };
                DialogResult invokeResult = (DialogResult)owner.Invoke(
                                        new CreateAndShowDialog_Delegate(CreateAndShowDialog),
                                        args);
                doNotShowAgainChoice = (bool)args[5];
                return invokeResult;
            }
            using (CDoNotShowAgainDialog dlg = new CDoNotShowAgainDialog())
            {
                // Null or empty text hides the cancel button.
                if (CancelButtonText == null || CancelButtonText == "")
                {
                    dlg.m_Button_Cancel.Hide();
                }
                else
                {
                    dlg.m_Button_Cancel.Text = CancelButtonText;
                    dlg.m_Button_Cancel.Show();
                }

                // ShowCountdown comes before EnableAutoClose because that setter reads it to
                // decide whether the countdown label is visible.
                dlg.ShowCountdown = bShowCountDown;
                dlg.MessageBoxIcon = icon;
                dlg.Text = text;
                dlg.MsgForUser = message;
                dlg.EnableDoNotShowAgainCheckbox = enableDoNotShowAgainCheckbox;
                // Set after EnableDoNotShowAgainCheckbox, so a hidden box still carries the
                // caller's incoming value and returns it unchanged.
                dlg.BoxIsChecked = doNotShowAgainChoice;
                dlg.EnableAutoClose = enableAutoClose;
                dlg.AutoCloseCountDown = autoCloseCountDown;
                m_AutoCloseTimeout = false;

                // With the main window minimized, the dialog is centered on the screen instead of
                // over its owner.
                if (owner == G.MainForm && G.MainForm.bAppIsMinimized)
                {
                    dlg.StartPosition = FormStartPosition.CenterScreen;
                }

                // Blocks until a DialogResult button closes the dialog or the dialog is hidden.
                DialogResult result = dlg.ShowDialog(owner);
                // Read before the using block disposes the dialog.
                doNotShowAgainChoice = dlg.BoxIsChecked;
                return result;
            }
        }

        delegate DialogResult CreateAndShowDialog_DefaultCancelButton_Delegate(Control owner, Icon icon, string text, string message,
                                                                               bool enableDoNotShowAgainCheckbox, ref bool doNotShowAgainChoice,
                                                                               bool enableAutoClose, int autoCloseCountDown, bool bShowCountDown, bool bShowDefaultCancelButton);
        /// <summary>
        /// Same flow as the string overload, but it only shows or hides the cancel button and keeps
        /// its caption from the form's resources.
        /// </summary>
        public static DialogResult CreateAndShowDialog(Control owner, Icon icon, string text, string message,
                                                       bool enableDoNotShowAgainCheckbox, ref bool doNotShowAgainChoice,
                                                       bool enableAutoClose, int autoCloseCountDown, bool bShowCountDown, bool bShowDefaultCancelButton)
        {
            if (owner == null)
                owner = G.MainForm;
            if (owner != null && owner.InvokeRequired)
            {
                object[] args = new object[]
                                        {
                                            owner, icon, text, message, enableDoNotShowAgainCheckbox,
                                            doNotShowAgainChoice, enableAutoClose, autoCloseCountDown,
                                            bShowCountDown, bShowDefaultCancelButton
                                        };
                DialogResult invokeResult = (DialogResult)owner.Invoke(
                                        new CreateAndShowDialog_DefaultCancelButton_Delegate(CreateAndShowDialog),
                                        args
                                     );
                doNotShowAgainChoice = (bool)args[5];
                return invokeResult;
            }
            using (CDoNotShowAgainDialog dlg = new CDoNotShowAgainDialog())
            {
                if (bShowDefaultCancelButton == false)
                {
                    dlg.m_Button_Cancel.Hide();
                }
                else
                {
                    dlg.m_Button_Cancel.Show();
                }
                dlg.ShowCountdown = bShowCountDown;
                dlg.MessageBoxIcon = icon;
                dlg.Text = text;
                dlg.MsgForUser = message;
                dlg.EnableDoNotShowAgainCheckbox = enableDoNotShowAgainCheckbox;
                dlg.BoxIsChecked = doNotShowAgainChoice;
                dlg.EnableAutoClose = enableAutoClose;
                dlg.AutoCloseCountDown = autoCloseCountDown;
                m_AutoCloseTimeout = false;

                if (owner == G.MainForm && G.MainForm.bAppIsMinimized)
                {
                    dlg.StartPosition = FormStartPosition.CenterScreen;
                }

                DialogResult result = dlg.ShowDialog(owner);
                doNotShowAgainChoice = dlg.BoxIsChecked;
                return result;
            }
        }

        /// <summary>
        /// Hiding ends the modal loop. The button's DialogResult of OK is what ShowDialog reports.
        /// </summary>
        private void m_ButtonOk_Click(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Fires every 990 ms while auto-close is enabled. On reaching zero it stops itself,
        /// records the timeout in the shared flag and closes the dialog as Cancel (hiding alone
        /// ends ShowDialog under Mono but leaves the owner disabled).
        /// </summary>
        private void m_Timer_AutoClose_Tick(object sender, EventArgs e)
        {
            if (m_countDown <= 0)
            {
                m_Timer_AutoClose.Enabled = false;
                m_AutoCloseTimeout = true;
                DialogResult = DialogResult.Cancel;
                Hide();
            }
            else
            {
                m_Label_AutoClose.Text = string.Format(CultureInfo.CurrentCulture,
                                                       Resources.DoNotShowAgainDialog_AutoCloseIn0Sec, m_countDown--);
            }
        }

        /// <summary>
        /// Draws the icon at its own size in the top-left corner of the picture box.
        /// </summary>
        private void m_Picture_MessageBox_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawIconUnstretched(m_iconMessageBox,
                                    new Rectangle(0, 0, m_iconMessageBox.Width, m_iconMessageBox.Height));
        }

        /// <summary>
        /// Pauses the main form's watchdog timer while the dialog is up. On hide, it stops the
        /// countdown so no further tick can fire, resumes the watchdog and returns focus to the
        /// owner.
        /// </summary>
        private void CDoNotShowAgainDialog_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                G.MainForm.Enable_Timer_Watchdog(false);
            }
            else
            {
                EnableAutoClose = false;
                G.MainForm.Enable_Timer_Watchdog(true);
                if (Owner != null)
                    Owner.Activate();
            }
        }

        private Timer m_Timer_AutoClose;
        private Label m_Label_AutoClose;
        private PictureBox m_Picture_MessageBox;
        private Button m_ButtonOk;
        private CheckBox m_CheckBoxDoNotShowAgain;
        private Label m_MsgForUser;
        private IContainer components;
        private Button m_Button_Cancel;
        private TableLayoutPanel m_tableLayoutPanel_BottomControls;
        private TableLayoutPanel m_tableLayoutPanel_TopControls;
        private TableLayoutPanel m_tableLayoutPanel_TopLevel;

        /// <summary>
        /// Texts and layout come from the form's resources. OK and Cancel are the accept and cancel
        /// buttons, so Enter and Esc close the dialog with those results.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CDoNotShowAgainDialog));
            this.m_MsgForUser = new System.Windows.Forms.Label();
            this.m_CheckBoxDoNotShowAgain = new System.Windows.Forms.CheckBox();
            this.m_ButtonOk = new System.Windows.Forms.Button();
            this.m_Label_AutoClose = new System.Windows.Forms.Label();
            this.m_Timer_AutoClose = new System.Windows.Forms.Timer(this.components);
            this.m_Picture_MessageBox = new System.Windows.Forms.PictureBox();
            this.m_Button_Cancel = new System.Windows.Forms.Button();
            this.m_tableLayoutPanel_BottomControls = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_TopControls = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_TopLevel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_Picture_MessageBox)).BeginInit();
            this.m_tableLayoutPanel_BottomControls.SuspendLayout();
            this.m_tableLayoutPanel_TopControls.SuspendLayout();
            this.m_tableLayoutPanel_TopLevel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_MsgForUser
            // 
            resources.ApplyResources(this.m_MsgForUser, "m_MsgForUser");
            this.m_MsgForUser.MaximumSize = new System.Drawing.Size(300, 0);
            this.m_MsgForUser.Name = "m_MsgForUser";
            // 
            // m_CheckBoxDoNotShowAgain
            // 
            resources.ApplyResources(this.m_CheckBoxDoNotShowAgain, "m_CheckBoxDoNotShowAgain");
            this.m_CheckBoxDoNotShowAgain.Name = "m_CheckBoxDoNotShowAgain";
            // 
            // m_ButtonOk
            // 
            resources.ApplyResources(this.m_ButtonOk, "m_ButtonOk");
            this.m_ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_ButtonOk.Name = "m_ButtonOk";
            this.m_ButtonOk.Click += new System.EventHandler(this.m_ButtonOk_Click);
            // 
            // m_Label_AutoClose
            // 
            resources.ApplyResources(this.m_Label_AutoClose, "m_Label_AutoClose");
            this.m_Label_AutoClose.Name = "m_Label_AutoClose";
            // 
            // m_Timer_AutoClose
            // 
            this.m_Timer_AutoClose.Interval = 990;
            this.m_Timer_AutoClose.Tick += new System.EventHandler(this.m_Timer_AutoClose_Tick);
            // 
            // m_Picture_MessageBox
            // 
            resources.ApplyResources(this.m_Picture_MessageBox, "m_Picture_MessageBox");
            this.m_Picture_MessageBox.Name = "m_Picture_MessageBox";
            this.m_Picture_MessageBox.TabStop = false;
            this.m_Picture_MessageBox.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Picture_MessageBox_Paint);
            // 
            // m_Button_Cancel
            // 
            resources.ApplyResources(this.m_Button_Cancel, "m_Button_Cancel");
            this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Cancel.Name = "m_Button_Cancel";
            // 
            // m_tableLayoutPanel_BottomControls
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_BottomControls, "m_tableLayoutPanel_BottomControls");
            this.m_tableLayoutPanel_BottomControls.Controls.Add(this.m_Button_Cancel, 2, 0);
            this.m_tableLayoutPanel_BottomControls.Controls.Add(this.m_ButtonOk, 1, 0);
            this.m_tableLayoutPanel_BottomControls.Controls.Add(this.m_Label_AutoClose, 0, 0);
            this.m_tableLayoutPanel_BottomControls.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.m_tableLayoutPanel_BottomControls.Name = "m_tableLayoutPanel_BottomControls";
            // 
            // m_tableLayoutPanel_TopControls
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_TopControls, "m_tableLayoutPanel_TopControls");
            this.m_tableLayoutPanel_TopControls.Controls.Add(this.m_MsgForUser, 1, 0);
            this.m_tableLayoutPanel_TopControls.Controls.Add(this.m_Picture_MessageBox, 0, 0);
            this.m_tableLayoutPanel_TopControls.Name = "m_tableLayoutPanel_TopControls";
            // 
            // m_tableLayoutPanel_TopLevel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_TopLevel, "m_tableLayoutPanel_TopLevel");
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_tableLayoutPanel_BottomControls, 0, 2);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_CheckBoxDoNotShowAgain, 0, 1);
            this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_tableLayoutPanel_TopControls, 0, 0);
            this.m_tableLayoutPanel_TopLevel.Name = "m_tableLayoutPanel_TopLevel";
            // 
            // CDoNotShowAgainDialog
            // 
            this.AcceptButton = this.m_ButtonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_Button_Cancel;
            this.Controls.Add(this.m_tableLayoutPanel_TopLevel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CDoNotShowAgainDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.VisibleChanged += new System.EventHandler(this.CDoNotShowAgainDialog_VisibleChanged);
            this.Load += new System.EventHandler(this.CDoNotShowAgainDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_Picture_MessageBox)).EndInit();
            this.m_tableLayoutPanel_BottomControls.ResumeLayout(false);
            this.m_tableLayoutPanel_BottomControls.PerformLayout();
            this.m_tableLayoutPanel_TopControls.ResumeLayout(false);
            this.m_tableLayoutPanel_TopControls.PerformLayout();
            this.m_tableLayoutPanel_TopLevel.ResumeLayout(false);
            this.m_tableLayoutPanel_TopLevel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void CDoNotShowAgainDialog_Load(object sender, EventArgs e)
        {
        }

    }
}
