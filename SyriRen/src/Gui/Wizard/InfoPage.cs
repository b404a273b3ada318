using System.Drawing;
using System.Windows.Forms;

namespace Gui.Wizard
{
	/// <summary>
	/// An <see cref="InfoContainer"/> that shows a block of text beside its image.
	/// </summary>
	public class InfoPage : InfoContainer
	{
		private string m_pageText = string.Empty;

		public string PageText { get { return m_pageText; } set { m_pageText = value ?? string.Empty; Invalidate(); } }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int left = Padding.Left + 12;
			e.Graphics.DrawString(m_pageText, Font, SystemBrushes.WindowText, new RectangleF(left, 12, ClientSize.Width - left - 12, ClientSize.Height - 24));
		}
	}
}
