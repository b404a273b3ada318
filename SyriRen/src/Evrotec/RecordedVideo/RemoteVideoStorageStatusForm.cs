/*
 * Shows how much online video storage the account has used and has left, asking the remote
 * service for fresh numbers when it opens and following G.RemoteViewing's storage changes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Syriren.Core.Types;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.XMPP;
using SyriRen.Interop;

namespace SyriRen.Evrotec.RecordedVideo
{
	/// <summary>
	/// Controls are created and placed in the constructor; there is no layout code elsewhere in
	/// this form.
	/// </summary>
	public class RemoteVideoStorageStatusForm : Form
	{
		private readonly Label m_Label_Used = new Label();
		private readonly Label m_Label_Available = new Label();
		private readonly Label m_Label_Status = new Label();
		private readonly ProgressBar m_ProgressBar_Used = new ProgressBar();
		private readonly Button m_Button_Close = new Button();
		private readonly ToolTip m_ToolTip = new ToolTip();

		public RemoteVideoStorageStatusForm()
		{
			// The title reuses the menu text with its "&" mnemonic markers and trailing dots
			// removed, so "Check &Online Storage..." would become "Check Online Storage".
			Text = Resources.Menu_RightClick_CameraImage_CheckOnlineStorage.Replace("&", string.Empty).TrimEnd('.');
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 150);

			m_ProgressBar_Used.SetBounds(12, 12, 296, 20);
			m_Label_Used.SetBounds(12, 40, 296, 18);
			m_Label_Available.SetBounds(12, 60, 296, 18);
			m_Label_Status.SetBounds(12, 80, 296, 18);
			m_Label_Status.ForeColor = Color.DarkRed;
			m_Button_Close.SetBounds(233, 115, 75, 23);
			m_Button_Close.Text = "OK";
			m_Button_Close.DialogResult = DialogResult.OK;
			m_Button_Close.Click += delegate { Close(); };
			AcceptButton = m_Button_Close;
			CancelButton = m_Button_Close;
			Controls.AddRange(new Control[] { m_ProgressBar_Used, m_Label_Used, m_Label_Available, m_Label_Status, m_Button_Close });

			// The subscription lasts only while the form is open; FormClosed removes it so the
			// remote-viewing object stops holding and calling into a closed form.
			if (G.RemoteViewing != null)
			{
				G.RemoteViewing.OnRVStorageSpaceChanged += RemoteViewing_OnRVStorageSpaceChanged;
			}
			FormClosed += delegate
			{
				if (G.RemoteViewing != null)
					G.RemoteViewing.OnRVStorageSpaceChanged -= RemoteViewing_OnRVStorageSpaceChanged;
			};
			Load += RemoteVideoStorageStatusForm_Load;
		}

		private void RemoteVideoStorageStatusForm_Load(object sender, EventArgs e)
		{
			// Cached numbers appear at once. A refresh is requested only when connected with a
			// session, and "updating" stays shown until UpdateStorageSpace runs again.
			UpdateStorageSpace();
			if (G.RemoteViewing != null && G.RemoteViewing.LoginStatus == LoginStatus.Connected && G.RemoteViewing.ClientSession != null)
			{
				m_Label_Status.Text = Resources.RemoteVideoStorageStatusForm_StorageSpace_Updating;
				G.RemoteViewing.ClientSession.GetStorageSpaceAsync();
			}
		}

		private void RemoteViewing_OnRVStorageSpaceChanged(object sender, EventArgs e)
		{
			// A change can arrive after the form is disposed, and from another thread; BeginInvoke
			// posts the update to the UI thread without blocking the raiser.
			if (IsDisposed)
				return;
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(UpdateStorageSpace));
				return;
			}
			UpdateStorageSpace();
		}

		private void UpdateStorageSpace()
		{
			StorageSpace space = G.RemoteViewing != null ? G.RemoteViewing.CurrentStorageSpace : null;
			// With no data or a zero total, "unknown" is shown, and the percent division below is
			// never reached.
			if (space == null || space.TotalBytes <= 0)
			{
				m_ProgressBar_Used.Value = 0;
				m_Label_Used.Text = string.Format(CultureInfo.CurrentCulture, Resources.RemoteVideoStorageStatusForm_StorageSpace_Used, Resources.RemoteVideoStorageStatusForm_StorageSpace_Unknown);
				m_Label_Available.Text = string.Format(CultureInfo.CurrentCulture, Resources.RemoteVideoStorageStatusForm_StorageSpace_Available, Resources.RemoteVideoStorageStatusForm_StorageSpace_Unknown);
				m_Label_Status.Text = string.Empty;
				return;
			}

			string strAvailable = Shlwapi.StrFormatByteSize(space.AvailableBytes);
			// Percent used is clamped to the bar's 0-100 range: 3 GB used of 10 GB gives 30, and
			// use above the total still gives 100.
			m_ProgressBar_Used.Value = (int)Math.Max(0, Math.Min(100, space.UsedBytes * 100 / space.TotalBytes));
			m_Label_Used.Text = string.Format(CultureInfo.CurrentCulture, Resources.RemoteVideoStorageStatusForm_StorageSpace_Used, Shlwapi.StrFormatByteSize(space.UsedBytes));
			m_Label_Available.Text = string.Format(CultureInfo.CurrentCulture, Resources.RemoteVideoStorageStatusForm_StorageSpace_Available, strAvailable);
			m_ToolTip.SetToolTip(m_ProgressBar_Used, string.Format(CultureInfo.CurrentCulture, Resources.RemoteVideoStorageStatusForm_StorageSpace_Tooltip_NameAndSize, strAvailable, Shlwapi.StrFormatByteSize(space.TotalBytes)));
			// Warns when less than a tenth is free: of 10 GB, 0.9 GB available warns, while 1 GB
			// does not.
			m_Label_Status.Text = space.AvailableBytes < space.TotalBytes / 10
				? string.Format(CultureInfo.CurrentCulture, Resources.RemoteVideoStorageStatusForm_Status_LowSpaceAvailable, strAvailable)
				: string.Empty;
		}
	}
}
