/*
 * Day values run from Monday as 1 to Sunday as 7. In System.DayOfWeek Sunday is 0, so a direct
 * cast turns Sunday into NoDay.
 */
using Syriren.Core.Attributes;

namespace SyriRen.Evrotec
{
    public enum Evrotec_DayOfWeek
    {
        NoDay     = 0,
        Monday    = 1,
        Tuesday   = 2,
        Wednesday = 3,
        Thursday  = 4,
        Friday    = 5,
        Saturday  = 6,
        Sunday    = 7,
        WeekDays  = 8,
        WeekEndDays = 9,
        EveryDay  = 10,
    }
}
