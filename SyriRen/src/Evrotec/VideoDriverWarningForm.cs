/*
 * Builds a fixed-size dialog that names the graphics adapter and its driver version and asks the
 * user to install an updated driver. The single OK button closes it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// Warns that the graphics adapter runs a driver version known to cause problems with video display.
	/// </summary>
	public class VideoDriverWarningForm : Form
	{
		public VideoDriverWarningForm(string graphicsAdapterDescription, Version driverVersion)
		{
			Label message = new Label();
			message.Dock = DockStyle.Fill;
			message.Padding = new Padding(12);
			// A null description or version is formatted as an empty string, so the message still
			// shows.
			message.Text = String.Format(CultureInfo.CurrentCulture,
				"The video driver of your graphics adapter is known to cause problems with the display of video:\r\n\r\n{0}\r\nDriver version {1}\r\n\r\nPlease install an updated driver from the maker of the graphics adapter.",
				graphicsAdapterDescription, driverVersion);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;

			Text = Application.ProductName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 200);
			AcceptButton = ok;
			// Adding the Fill label first puts it ahead of the button in z-order, so it fills only
			// the space the bottom-docked button leaves. Reversing the order can put the label
			// under the button.
			Controls.Add(message);
			Controls.Add(ok);
		}
	}
}
