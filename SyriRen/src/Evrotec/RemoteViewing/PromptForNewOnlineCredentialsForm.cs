/*
 * Asks the user to re-enter the remote-viewing email and password, checks them locally, then hands
 * them to G.RemoteViewing and starts a connection attempt. The outcome arrives later through two
 * events that are subscribed on Load and removed on FormClosed. A LoggedIn status closes the
 * dialog and shows the main window, while a non-success response shows its description and
 * re-enables the button. These handlers may run off the UI thread, so both outcome methods re-post
 * themselves with BeginInvoke.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SyriRen.Evrotec;
using SyriRen.Evrotec.XMPP;
using SyriRen.Evrotec.Properties;
using SyriRen.Controls;
using Syriren.Core;
using Syriren.Core.Attributes;
using Syriren.Core.Types.RemoteViewing;


namespace SyriRen.Evrotec.RemoteViewing
{
	public partial class PromptForNewOnlineCredentialsForm : Form
	{
		/// <summary>
		/// Incremented in the constructor and decremented in FormClosed with Interlocked, so it
		/// counts forms that have been built but not yet closed.
		/// </summary>
		private static int s_instances = 0;
		public static int FormInstancesActive { get { return s_instances; } }

		Icon m_dialogIcon, m_errorIcon;

		public PromptForNewOnlineCredentialsForm(string defaultUsername)
		{
			System.Threading.Interlocked.Increment(ref s_instances);

			// Owner is set here so the centering below can use it; if G.MainForm is not a Form,
			// Owner stays null and the default position is kept.
			Owner = G.MainForm as Form;
			InitializeComponent();

            Icon = MyBitmaps.CommandCenterIcon;
            m_dialogIcon = new Icon(SystemIcons.Question, DialogIconPictureBox.Size);
            m_errorIcon = new Icon(SystemIcons.Error, ErrorIconPictureBox.Size);

            ErrorIconPictureBox.Visible = false;
            ErrorLabel.Visible = false;

			UsernameTextBox.Text = defaultUsername;

			// Centers the dialog over its owner: an owner 800 wide at Left 100 and a dialog 400
			// wide give Left 100 + (800 - 400) / 2 = 300.
			if (Owner != null)
				Location = new Point(Owner.Left + ((Owner.Width - this.Bounds.Width) / 2), Owner.Top + ((Owner.Height - this.Bounds.Height) / 2));
		}

		#region Form Load, Close, and Remoting Events

		private void PromptForNewOnlineCredentialsForm_Load(object sender, System.EventArgs e)
		{
			PasswordTextBox.Focus();

            G.RemoteViewing.OnRVLoginStatusChanged += new EventHandler(RemoteViewing_OnRVLoginStatusChanged);
			G.RemoteViewing.OnRVLastResultTypeChanged += new EventHandler(RemoteViewing_OnRVLastResultTypeChanged);
		}

		private void PromptForNewOnlineCredentialsForm_FormClosed(object sender, FormClosedEventArgs e)
		{
            System.Threading.Interlocked.Decrement(ref s_instances);

            // Removing a new delegate for the same method and target detaches the one added in
            // Load, so the closed form stops receiving remoting events.
            G.RemoteViewing.OnRVLoginStatusChanged -= new EventHandler(RemoteViewing_OnRVLoginStatusChanged);
			G.RemoteViewing.OnRVLastResultTypeChanged -= new EventHandler(RemoteViewing_OnRVLastResultTypeChanged);
		}

		private void ReconnectButton_Click(object sender, EventArgs e)
		{
            ErrorIconPictureBox.Visible = false;
            ErrorLabel.Visible = false;
			// Disabled so a second click cannot start another attempt; it is enabled again on a
			// validation error below or when OnReconnectFailure runs.
			ReconnectButton.Enabled = false;

            string newEmail = UsernameTextBox.Text;
            string newPassword = PasswordTextBox.Text;

			bool validEmailAndPassword = true;

			// The checks run in order and only the first failure sets the message, so an invalid
			// email hides any password problem.
			if (validEmailAndPassword && !G.RemoteViewing.ValidateEmailUsername(newEmail))
			{
				validEmailAndPassword = false;
				ErrorLabel.Text = Resources.PromptForNewOnlineCredentialsForm_EnterValidUserName;
			}

			if (validEmailAndPassword && !G.RemoteViewing.ValidatePassword(newPassword))
			{
				validEmailAndPassword = false;
                ErrorLabel.Text = Resources.PromptForNewOnlineCredentialsForm_EnterValidPassword;
			}

			if (validEmailAndPassword)
			{
				G.RemoteViewing.UserName = newEmail;
				G.RemoteViewing.Password = newPassword;
				G.RemoteViewing.Enabled = true;
                G.RemoteViewing.StartRemoteViewing(0);
			}
			else
			{
                ErrorIconPictureBox.Visible = true;
                ErrorLabel.Visible = true;
				ReconnectButton.Enabled = true;
			}
		}

		private void FormCancelButton_Click(object sender, EventArgs e)
		{
			Close();
		}

        private void DialogIconPictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Draws the icon at its own size from the top-left corner, while the error icon below
            // is scaled to fill its box.
            e.Graphics.DrawIconUnstretched(m_dialogIcon, new Rectangle(0, 0, m_dialogIcon.Width, m_dialogIcon.Height));
        }

        private void ErrorIconPictureBox_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawIcon(m_errorIcon, ErrorIconPictureBox.ClientRectangle);
        }

		private void RemoteViewing_OnRVLoginStatusChanged(object sender, EventArgs e)
		{
			if (G.RemoteViewing != null)
			{
                if (G.RemoteViewing.LoginStatus == LoginStatus.LoggedIn)
                {
                    OnReconnectSuccess();
                }
			}
		}

		private void RemoteViewing_OnRVLastResultTypeChanged(object sender, EventArgs e)
		{
			// if we have a failure...
			if (G.RemoteViewing != null && G.RemoteViewing.LastResponseType != ResponseType.Success)
			{
				OnReconnectFailure();
			}
		}

		private void OnReconnectSuccess()
		{
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(OnReconnectSuccess));
                return;
            }

			Close();

			if (G.MainForm != null)
				G.MainForm.UserRequestedShow();
		}

		private void OnReconnectFailure()
		{
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(OnReconnectFailure));
                return;
            }

            ErrorLabel.Text = G.RemoteViewing.LastResponseType.GetShortDescription(Resources.ResourceManager);
            ErrorIconPictureBox.Visible = true;
            ErrorLabel.Visible = true;
            ReconnectButton.Enabled = true;
		}

		#endregion
	}
}
