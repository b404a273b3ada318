/*
 * Dialog that shows and edits three startup settings held on G.MainForm. Load copies the current
 * values into a check box and three radio buttons and keeps a snapshot of the login flag. OK
 * writes both radio flags back every time but sets the login flag only when it differs from the
 * snapshot. Cancel closes without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// Startup options from the Advanced tab: start at login, start hidden or start full screen
	/// (CMainForm.StartAtLogin, StartUpHidden, StartUpFullscreen). OK applies what changed.
	/// </summary>
	public class SetupStartupOptionsForm : Form
	{
		private readonly CheckBox m_CheckBox_StartAtLogin;
		private readonly RadioButton m_RadioButton_Normal;
		private readonly RadioButton m_RadioButton_Hidden;
		private readonly RadioButton m_RadioButton_Fullscreen;
		/// <summary>
		/// Login setting as read at load. OK compares against it so StartAtLogin is assigned only
		/// on a real change.
		/// </summary>
		private bool m_bStartAtLogin;

		public SetupStartupOptionsForm()
		{
			Text = Properties.Resources.SetupControls_SyriRenCommandCenterSetup;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 170);

			m_CheckBox_StartAtLogin = new CheckBox { Text = "Start Command Center when I log on", Location = new Point(16, 14), AutoSize = true };
			m_RadioButton_Normal = new RadioButton { Text = "Start in a normal window", Location = new Point(16, 44), AutoSize = true };
			m_RadioButton_Hidden = new RadioButton { Text = "Start hidden (system tray only)", Location = new Point(16, 68), AutoSize = true };
			m_RadioButton_Fullscreen = new RadioButton { Text = "Start full screen", Location = new Point(16, 92), AutoSize = true };
			Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(148, 130), Size = new Size(75, 24) };
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(232, 130), Size = new Size(75, 24) };
			// The OK button's DialogResult closes the dialog after this handler has run. Cancel
			// has no handler, so nothing is written.
			okButton.Click += new EventHandler(OkButton_Click);
			Controls.AddRange(new Control[] { m_CheckBox_StartAtLogin, m_RadioButton_Normal, m_RadioButton_Hidden, m_RadioButton_Fullscreen, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Load += new EventHandler(SetupStartupOptionsForm_Load);
		}

		private void SetupStartupOptionsForm_Load(object sender, EventArgs e)
		{
			Icon = MyBitmaps.CommandCenterIcon;
			m_bStartAtLogin = G.MainForm.StartAtLogin;
			m_CheckBox_StartAtLogin.Checked = m_bStartAtLogin;
			// The three radios share one container and auto-check, so checking one clears the
			// others. If both hidden and full screen were set, full screen is checked last and
			// hidden is cleared.
			m_RadioButton_Hidden.Checked = G.MainForm.StartUpHidden;
			m_RadioButton_Fullscreen.Checked = G.MainForm.StartUpFullscreen;
			m_RadioButton_Normal.Checked = !G.MainForm.StartUpHidden && !G.MainForm.StartUpFullscreen;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			if (m_CheckBox_StartAtLogin.Checked != m_bStartAtLogin)
			{
				G.MainForm.StartAtLogin = m_CheckBox_StartAtLogin.Checked;
			}
			// Both flags come straight from the radios, so choosing Normal saves hidden and full
			// screen as false.
			G.MainForm.StartUpHidden = m_RadioButton_Hidden.Checked;
			G.MainForm.StartUpFullscreen = m_RadioButton_Fullscreen.Checked;
		}
	}
}
