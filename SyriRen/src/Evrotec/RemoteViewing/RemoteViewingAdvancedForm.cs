/*
 * Edits the remote-viewing port settings held in the shared G.RemoteViewing object and reports
 * which local address reaches the internet. Load first takes a snapshot of the mapping flag and
 * the three port values into the old* fields, then fills the controls. OK checks the text boxes
 * and writes them back. It then compares against that snapshot, logs any change and refreshes
 * remote viewing when logged in. The checkbox handler and Restore switch the port boxes between a
 * start/end range (mapping on) and a single manual port (mapping off). The KeyDown/KeyPress pair
 * cooperates through nonNumberEntered to drop keys that are not digits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using SyriRen.Evrotec.RemoteServices.UPnPNATInterface;

namespace SyriRen.Evrotec.RemoteViewing
{
    public partial class RemoteViewingAdvancedForm : Form
    {
        /// <summary>
        /// Snapshot of the stored values taken in Load. IsUPnPNATParamChanged compares against it
        /// after OK has overwritten G.RemoteViewing.
        /// </summary>
        private int oldRemoteViewingVideoPortAutoStart;
        private int oldRemoteViewingVideoPortAutoEnd;
        private int oldRemoteViewingVideoPortManual;

        /// <summary>
        /// The initial true is overwritten in Load before any comparison reads it.
        /// </summary>
        private bool oldEnableUPnPNAT = true;

        /// <summary>
        /// Set by KeyDown and read by the KeyPress that follows for the same key, so its value only
        /// lives across one keystroke.
        /// </summary>
        private bool nonNumberEntered = false;

        /// <summary>
        /// Static, so it is shared by every instance of the dialog. LocalIPForInternet returns
        /// whatever the most recent Load wrote here, or empty if no dialog has loaded yet.
        /// </summary>
        private static string m_localIPForInternet = string.Empty;
        public static string LocalIPForInternet
        {
            get { return RemoteViewingAdvancedForm.m_localIPForInternet; }
        }

        public RemoteViewingAdvancedForm()
        {
            InitializeComponent();
            Icon = MyBitmaps.CommandCenterIcon;
        }

        private void RemoteViewingAdvancedForm_Load(object sender, EventArgs e)
        {
            // With a client session, the test target is that session's server. Otherwise a fixed
            // public host is used.
            if (G.RemoteViewing.ClientSession != null)
            {
                Interop.CCamMaint.SetTestInternetServer(G.RemoteViewing.ClientSession.ServerName);    
            }
            else
            {
                Interop.CCamMaint.SetTestInternetServer("google.com");    
            }

            // The out argument writes the static field directly, whether or not the call reports
            // success.
            bool internetOK = Interop.CCamMaint.GetLocalIPForInternet(out m_localIPForInternet);

            // show LocalIPForInternet by static m_localIPForInternet
            if (internetOK)
            {
                // Both branches format the same address into a resource string; only the colour
                // and the text template differ.
                m_Label_LocalIPForInternet.ForeColor = Color.Green;
                m_Label_LocalIPForInternet.Text = String.Format(CultureInfo.CurrentCulture,
                                                                Properties.Resources.RVAdvanced_LocalIPForIntenet,
                                                                m_localIPForInternet);
            }
            else
            {
                m_Label_LocalIPForInternet.ForeColor = Color.Red;

                m_Label_LocalIPForInternet.Text = String.Format(CultureInfo.CurrentCulture,
                                                                Properties.Resources.RVAdvanced_NoInternet,
                                                                m_localIPForInternet);
            }

            // resize the form so that m_GroupBox_DirectMode ends just below m_Label_Note:
            // shrink m_TableLayoutPanel1 and m_GroupBox_DirectMode, move m_TableLayoutPanel2 up and shrink the form by the same amount
            
            int some = m_TableLayoutPanel1.Bottom - m_Label_Note.Bottom-10;
            // Trims the space below the note. Example: panel bottom 300 and note bottom 250 give
            // 300 - 250 - 10 = 40. The panel and group box each lose 40, the button panel moves up
            // 40 and the form becomes 40 shorter. This runs before the note is hidden in auto
            // mode, so the space is sized for the note either way.
            m_TableLayoutPanel1.Height -= some;
            m_GroupBox_DirectMode.Height -= some;
            m_TableLayoutPanel2.Top -= some;
            Height -= some;

            // backup=G.RemoteViewing (old) value, init=G.RemoteViewing (new) value
            
            oldEnableUPnPNAT = G.RemoteViewing.EnableUPnPNAT;
            // The snapshot is read before the checkbox is set, so it holds the stored values, not
            // anything the controls produce.
            oldRemoteViewingVideoPortAutoStart = G.RemoteViewing.RemoteViewingVideoPortAutoStart;
            oldRemoteViewingVideoPortAutoEnd = G.RemoteViewing.RemoteViewingVideoPortAutoEnd;
            oldRemoteViewingVideoPortManual = G.RemoteViewing.RemoteViewingVideoPortManual;

            // update GUI controls based on current value
            m_CheckBox_EnableUPnPNAT.Checked = G.RemoteViewing.EnableUPnPNAT;

            // Same layout switch as the CheckedChanged handler. Setting Checked above also raises
            // that handler when the value differs from the designer state, which fills the same
            // controls twice with identical values.
            if (m_CheckBox_EnableUPnPNAT.Checked == true)
            {
                m_Label_VideoPortStart.Text = Properties.Resources.RVAdv_VideoPortStart;
                m_TextBox_VideoPortStart.Text = Convert.ToString(G.RemoteViewing.RemoteViewingVideoPortAutoStart, CultureInfo.InvariantCulture);
                m_Label_VideoPortEnd.Show();
                m_TextBox_VideoPortEnd.Text = Convert.ToString(G.RemoteViewing.RemoteViewingVideoPortAutoEnd, CultureInfo.InvariantCulture);
                m_TextBox_VideoPortEnd.Show();
                m_Label_Note.Hide();

            }
            else
            {
                m_Label_VideoPortStart.Text = Properties.Resources.RVAdv_VideoPort;
                m_TextBox_VideoPortStart.Text = Convert.ToString(G.RemoteViewing.RemoteViewingVideoPortManual, CultureInfo.InvariantCulture);
                m_Label_VideoPortEnd.Hide();
                m_TextBox_VideoPortEnd.Hide();
                m_Label_Note.Show();
            }
        }

        /// <summary>
        /// Only the ports of the active mode count. Example: with mapping on before and after,
        /// changing the auto end from 20599 to 20600 returns true, while a different manual port
        /// would be ignored. Toggling the mode returns true whatever the ports are. It must run
        /// after OK has written the new values into G.RemoteViewing.
        /// </summary>
        private bool IsUPnPNATParamChanged()
        {
            // Notice, do not change here even A may equal undestandably to B, because it starts with "Is A changed?"

            if (G.RemoteViewing.EnableUPnPNAT != oldEnableUPnPNAT)
            {
                return true;
            }
            // from here on the EnableUPnPNAT is No changed

            if (G.RemoteViewing.EnableUPnPNAT)
            {
                //EnableUPnPNAT == true, EnableUPnPNAT is no changed

                // ok, so now if PortAutoStart/End is Yes changed, we consider things are Yes changed. otherwise,it's No changed
                if (G.RemoteViewing.RemoteViewingVideoPortAutoStart != oldRemoteViewingVideoPortAutoStart 
                    || G.RemoteViewing.RemoteViewingVideoPortAutoEnd != oldRemoteViewingVideoPortAutoEnd)
                {
                    return true;
                }

                // ok, so here PortAutoStart/End is No changed
                // from here on it's No changed
            }
            else
            {
                // EnableUPnPNAT == false, EnableUPnPNAT is no changed

                // ok, so now if PortManual is Yes changed, we consider things are Yes changed. otherwise,it's No changed             
                if (G.RemoteViewing.RemoteViewingVideoPortManual != oldRemoteViewingVideoPortManual)
                {
                    return true;
                }

                // ok, so here PortManual is No changed
                // from here on it's No changed
            }

            // Same mode, and the active mode's ports are unchanged.
            return false;
        }


        /// <summary>
        /// Validation failures set DialogResult to None and return. Because the designer gives this
        /// button DialogResult.OK, that keeps the dialog open instead of closing it.
        /// </summary>
        private void FormOKButton_Click(object sender, EventArgs e)
        {
            // write edit result to G.RemoteViewing, but $post run check first. if check failed, return (either to change G.RemoteViewing)

            bool isParamChanged = false;


            if (m_CheckBox_EnableUPnPNAT.Checked)
            {
                // for Automatic mode, check control value and (backup) G.RemoteViewing.Port, write result to G.RemoteViewing.port.
                Int32 startPort;
                Int32 endPort;
                // Keys are filtered, but text can still arrive by other routes, so both boxes are
                // parsed here. NumberStyles.Integer accepts surrounding whitespace and a leading
                // sign. Anything outside 1024–65535 fails.
                if (!Int32.TryParse(m_TextBox_VideoPortStart.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out startPort)
                    || !Int32.TryParse(m_TextBox_VideoPortEnd.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out endPort)
                    || (startPort < 1024) || (startPort > 65535)
                    || (endPort < 1024) || (endPort > 65535))
                {
                    G.MainForm.ShowModalMessageBox(Properties.Resources.RVAdv_VideoPortRange,
                                                    Properties.Resources.RVAdv_VideoPortError,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.None;
                    return;
                }
                // Equal start and end pass, giving a one-port range. Example: 20599–20570 fails
                // here, and 20570–20570 passes.
                if (endPort < startPort)
                {
                    G.MainForm.ShowModalMessageBox(Properties.Resources.RVAdv_EndLessThanStart,
                                                    Properties.Resources.RVAdv_VideoPortError,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.None;
                    return;
                }
                // Only the auto range is written in this mode, so the stored manual port stays as
                // it was.
                G.RemoteViewing.RemoteViewingVideoPortAutoStart = startPort;
                G.RemoteViewing.RemoteViewingVideoPortAutoEnd = endPort;
            }
            else
            {

                // In manual mode the single port lives in the start box, and the end box is hidden
                // and ignored.
                Int32 Port;
                if (!Int32.TryParse(m_TextBox_VideoPortStart.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out Port)
                    || (Port < 1024) || (Port > 65535))

                {
                    G.MainForm.ShowModalMessageBox(Properties.Resources.RVAdv_VideoPortRange,
                                                    Properties.Resources.RVAdv_VideoPortError,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.None;
                    return;
                }

                G.RemoteViewing.RemoteViewingVideoPortManual = Port;
            }

            // backup & set m_CheckBox_EnableUPnPNAT to G.RemoteViewing
            G.RemoteViewing.EnableUPnPNAT = m_CheckBox_EnableUPnPNAT.Checked;

            // compare EnableUPnPNAT/PortAuto/PortManaul BEFORE and NOW, if changed, refresh remote viewing.
            isParamChanged = IsUPnPNATParamChanged();

            // The log lists old→new for all four values, including the ones of the inactive mode
            // that were not compared.
            if (isParamChanged)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "RV: some UPnPNAT parameters are changed, EnableUPnPNAT({0}->{1}) , PortAutoStart({2}->{3}), PortAutoEnd({4}->{5}), PortManual({6}->{7})",
                oldEnableUPnPNAT,
                G.RemoteViewing.EnableUPnPNAT,
                oldRemoteViewingVideoPortAutoStart,
                G.RemoteViewing.RemoteViewingVideoPortAutoStart,
                oldRemoteViewingVideoPortAutoEnd,
                G.RemoteViewing.RemoteViewingVideoPortAutoEnd,
                oldRemoteViewingVideoPortManual,
                G.RemoteViewing.RemoteViewingVideoPortManual), false);
            }

            // The refresh happens only in these two login states. In any other state the new
            // values are stored without a refresh.
            if (G.RemoteViewing.LoginStatus == XMPP.LoginStatus.LOGIN || G.RemoteViewing.LoginStatus == XMPP.LoginStatus.ACCOUNT_ONLY)
            {
                if (isParamChanged)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                           "RV: Refresh remote viewing because remote viewing is activated and some UPnPNAT parameters are changed"), false);

                    // The static interface flag is copied only here, when a refresh follows a
                    // change.
                    WiUPnPNATInterface.bEnableUPnPNAT = G.RemoteViewing.EnableUPnPNAT;
                    G.RemoteViewing.RefreshRemoteViewing();

                }
            }

        }

        /// <summary>
        /// Toggling reloads the boxes from the stored values, so unsaved edits are discarded.
        /// Example: typing 30000 as the auto start, then unchecking and rechecking, shows the
        /// stored start again.
        /// </summary>
        private void m_CheckBox_EnableUPnPNAT_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CheckBox_EnableUPnPNAT.Checked == true)
            {
                m_Label_VideoPortStart.Text = Properties.Resources.RVAdv_VideoPortStart;
                m_TextBox_VideoPortStart.Text = Convert.ToString(G.RemoteViewing.RemoteViewingVideoPortAutoStart, CultureInfo.InvariantCulture);
                m_Label_VideoPortEnd.Show();
                m_TextBox_VideoPortEnd.Text = Convert.ToString(G.RemoteViewing.RemoteViewingVideoPortAutoEnd, CultureInfo.InvariantCulture);
                m_TextBox_VideoPortEnd.Show();
                m_Label_Note.Hide();

            }
            else
            {
                m_Label_VideoPortStart.Text = Properties.Resources.RVAdv_VideoPort;
                m_TextBox_VideoPortStart.Text = Convert.ToString(G.RemoteViewing.RemoteViewingVideoPortManual, CultureInfo.InvariantCulture);
                m_Label_VideoPortEnd.Hide();
                m_TextBox_VideoPortEnd.Hide();
                m_Label_Note.Show();
            }
        }

        /// <summary>
        /// Only the controls are reset, and nothing is stored until OK. Setting Checked may raise
        /// CheckedChanged, which fills the boxes with stored ports. The assignments below must
        /// follow it so that the defaults win.
        /// </summary>
        private void FormRestoreButton_Click(object sender, EventArgs e)
        {
            m_CheckBox_EnableUPnPNAT.Checked = true;

            m_Label_VideoPortStart.Text = Properties.Resources.RVAdv_VideoPortStart;
            m_TextBox_VideoPortStart.Text = Convert.ToString(20570, CultureInfo.InvariantCulture);
            m_Label_VideoPortEnd.Show();
            m_TextBox_VideoPortEnd.Text = Convert.ToString(20599, CultureInfo.InvariantCulture);
            m_TextBox_VideoPortEnd.Show();
            m_Label_Note.Hide();
        }

        private void m_TextBox_VideoPort_KeyDown(object sender, KeyEventArgs e)
        {
            // Only allow numbers in textbox
            nonNumberEntered = false;
            // Top-row digits, keypad digits and Backspace are allowed; any other key code sets the
            // flag.
            if (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
            {
                if (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                {
                    if (e.KeyCode != Keys.Back)
                    {
                        nonNumberEntered = true;
                    }
                }
            }
        }

        private void m_TextBox_VideoPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (nonNumberEntered == true)
            {
                // Marking the press as handled stops the character from reaching the text box.
                e.Handled = true;
            }
        }

        private void FormTestRouterButton_Click(object sender, EventArgs e)
        {
            // The router-info dialog is modal over this form and is disposed when it closes.
            using (RemoteViewingRouterInfoForm form = new RemoteViewingRouterInfoForm())
            {
                form.ShowDialog(this);
            }
        }

    }

}
