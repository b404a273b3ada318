using System.Windows.Forms;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// The date selector of the main window (the calendar of the playback panel). The code uses it through the
	/// MonthCalendar API only.
	/// </summary>
	public class CDateSelector : MonthCalendar
	{
	}
}
