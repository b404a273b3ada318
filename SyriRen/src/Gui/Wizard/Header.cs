using System.Drawing;
using System.Windows.Forms;

namespace Gui.Wizard
{
	/// <summary>
	/// The band at the top of a wizard page: a bold title, a description below it and an image on the right.
	/// </summary>
	public class Header : Control
	{
		private Image m_image;
		private string m_title = string.Empty;
		private string m_description = string.Empty;

		public Header()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			Dock = DockStyle.Top;
			Height = 64;
			BackColor = SystemColors.Window;
		}

		public Image Image { get { return m_image; } set { m_image = value; Invalidate(); } }

		public string Title { get { return m_title; } set { m_title = value ?? string.Empty; Invalidate(); } }

		public string Description { get { return m_description; } set { m_description = value ?? string.Empty; Invalidate(); } }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			int right = Width;
			if (m_image != null)
			{
				right = Width - m_image.Width - 8;
				g.DrawImage(m_image, right + 4, (Height - m_image.Height) / 2, m_image.Width, m_image.Height);
			}
			using (Font bold = new Font(Font, FontStyle.Bold))
			{
				g.DrawString(m_title, bold, SystemBrushes.WindowText, new RectangleF(8, 8, right - 16, bold.Height + 2));
				g.DrawString(m_description, Font, SystemBrushes.WindowText, new RectangleF(24, 12 + bold.Height, right - 32, Height - bold.Height - 14));
			}
			ControlPaint.DrawBorder3D(g, 0, Height - 2, Width, 2, Border3DStyle.Etched, Border3DSide.Top);
		}
	}
}
