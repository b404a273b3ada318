using System.Drawing;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// The date selector of the main window (the calendar of the playback panel). The code uses it through the
	/// MonthCalendar API only.
	/// </summary>
	public class CDateSelector : MonthCalendar
	{
		/// <summary>
		/// Mono's MonthCalendar makes each day cell Font.Height tall and draws no day name or day whose (bold) text
		/// line is taller than its cell: at the main window's 9-pixel font it showed no days at all. The calendar
		/// takes the nearest larger size of the font whose lines fit its cells (where they fit, the font as given).
		/// </summary>
		public override Font Font
		{
			get { return base.Font; }
			set
			{
				Font font = value;
				while (font != null && font.Size < value.Size * 2
					&& TextRenderer.MeasureText("00", new Font(font, FontStyle.Bold)).Height > font.Height)
				{
					font = new Font(font.FontFamily, font.Size + 0.25f, font.Style, font.Unit);
				}
				base.Font = font;
			}
		}
	}
}
