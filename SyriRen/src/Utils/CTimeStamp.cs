using System;
using System.Globalization;

namespace SyriRen.Utils
{
    /// <summary>How a time line label shows its time stamp.</summary>
    public enum TimeStampFormat
    {
        HM,
        HMS,
        MD,
    }

    /// <summary>The grid interval a time line label is snapped to.</summary>
    public enum TimeStampSnapTo
    {
        Five_Seconds,
        Ten_Seconds,
        Fifteen_Seconds,
        Thirty_Seconds,
        One_Minute,
        Ten_Minutes,
        Half_Hour,
        One_Hour,
    }

    /// <summary>A local time stamp formatted for the time line's grid labels.</summary>
    public class CTimeStamp
    {
        private DateTime m_dt;

        public CTimeStamp(DateTime dt)
        {
            m_dt = dt;
        }

        /// <summary>Rounds the time to the nearest grid interval and formats it in the current culture.</summary>
        public string GetFormattedTimeString(TimeStampFormat format, TimeStampSnapTo snap)
        {
            long snapTicks = SnapSeconds(snap) * TimeSpan.TicksPerSecond;
            DateTime dt = new DateTime((m_dt.Ticks + snapTicks / 2) / snapTicks * snapTicks, m_dt.Kind);
            DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
            switch (format)
            {
                case TimeStampFormat.HM:
                    return dt.ToString(dtfi.ShortTimePattern, dtfi);
                case TimeStampFormat.HMS:
                    return dt.ToString(dtfi.LongTimePattern, dtfi);
                default:
                    return dt.ToString("ddd M/d", dtfi);
            }
        }

        private static long SnapSeconds(TimeStampSnapTo snap)
        {
            switch (snap)
            {
                case TimeStampSnapTo.Five_Seconds: return 5;
                case TimeStampSnapTo.Ten_Seconds: return 10;
                case TimeStampSnapTo.Fifteen_Seconds: return 15;
                case TimeStampSnapTo.Thirty_Seconds: return 30;
                case TimeStampSnapTo.One_Minute: return 60;
                case TimeStampSnapTo.Ten_Minutes: return 600;
                case TimeStampSnapTo.Half_Hour: return 1800;
                default: return 3600;
            }
        }
    }
}
