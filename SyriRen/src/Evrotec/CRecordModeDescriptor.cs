/*
 * Holds one scheduled recording, with a day or day group, a start and stop time and a mode, and
 * writes it as five text lines that RestoreState reads back in the same fixed order. Contains,
 * CheckForOverlap and IsActiveOnThisDay let callers compare an entry against a time or against
 * another entry, and IsEqual and Copy support duplicating and matching entries. BumpDescriptor
 * shifts the entry later in place. The default constructor leaves both times null, so
 * SetToDefaultValues, RestoreState or the setters must run before any method that compares times.
 */
using System;
using System.IO;

namespace SyriRen.Evrotec
{
    public class CRecordModeDescriptor
    {
        /// <summary>
        /// A single day or a group such as WeekDays, WeekEndDays or EveryDay; IsActiveOnThisDay
        /// expands the groups.
        /// </summary>
        private Evrotec_DayOfWeek m_DayOfWeek;
        private CTimeStampHourMinute m_hmStartTime;
        private CTimeStampHourMinute m_hmStopTime;
        private OldSchedulerMode m_SchedulerMode;

        /// <summary>
        /// Set by every constructor and written as the first field of each saved line.
        /// </summary>
        private PersObj m_PersObj;

        public CRecordModeDescriptor()
        {
            m_PersObj = PersObj.RecordModeDescriptor;
        }

        /// <summary>
        /// The time objects are stored as passed, not copied, so BumpDescriptor later changes the
        /// caller's instances as well.
        /// </summary>
        public CRecordModeDescriptor(Evrotec_DayOfWeek DayOfWeek,
                                     CTimeStampHourMinute hmStartTime,
                                     CTimeStampHourMinute hmStopTime,
                                     OldSchedulerMode aSchedulerMode)
        {
            m_PersObj = PersObj.RecordModeDescriptor;

            m_DayOfWeek = DayOfWeek;
            m_hmStartTime = hmStartTime;
            m_hmStopTime = hmStopTime;
            m_SchedulerMode = aSchedulerMode;
        }

        /// <summary>
        /// Builds fresh time objects, so bumping the new entry leaves the existing one unchanged.
        /// </summary>
        public CRecordModeDescriptor(CRecordModeDescriptor ExistingDescriptor)
        {
            m_PersObj = PersObj.RecordModeDescriptor;

            m_DayOfWeek = ExistingDescriptor.DayOfWeek;
            m_hmStartTime = new CTimeStampHourMinute(ExistingDescriptor.hmStartTime);
            m_hmStopTime = new CTimeStampHourMinute(ExistingDescriptor.hmStopTime);
            m_SchedulerMode = ExistingDescriptor.SchedulerMode;
        }

        public void SetToDefaultValues()
        {
            // Defaults are weekdays, 7:00 to 7:30, Continuous.
            m_hmStartTime = new CTimeStampHourMinute(7, 0);
            m_hmStopTime = new CTimeStampHourMinute(7, 30);
            m_DayOfWeek = Evrotec_DayOfWeek.WeekDays;
            m_SchedulerMode = OldSchedulerMode.Continuous;
        }

        public Evrotec_DayOfWeek DayOfWeek
        {
            get { return m_DayOfWeek; }
            set { m_DayOfWeek = value; }
        }

        public CTimeStampHourMinute hmStartTime
        {
            get { return m_hmStartTime; }
            set { m_hmStartTime = value; }
        }

        public CTimeStampHourMinute hmStopTime
        {
            get { return m_hmStopTime; }
            set { m_hmStopTime = value; }
        }

        public OldSchedulerMode SchedulerMode
        {
            get { return m_SchedulerMode; }
            set { m_SchedulerMode = value; }
        }

        /// <summary>
        /// Each line has the form object:version:field:value, with the enum fields written as
        /// numbers and the times as formatted strings, followed by a lone "/" line; RestoreState
        /// depends on this line order.
        /// </summary>
        public void SaveState(StreamWriter sw)
        {
            // "Version number" 
            byte u8Version = 1;

            // Day of Week
            String sLine = String.Format("{0}:{1}:{2}:{3}", 
                                    m_PersObj, 
                                    u8Version, 
                                    PersSubObj.DayOfWeek, 
                                    Convert.ToByte(m_DayOfWeek));            
            sw.WriteLine(sLine);

            // SchedulerMode
            sLine = String.Format("{0}:{1}:{2}:{3}",
                                    m_PersObj,
                                    u8Version,
                                    PersSubObj.SchedulerMode,
                                    Convert.ToByte(SchedulerMode));
            sw.WriteLine(sLine);

            // StartTime
            sLine = String.Format("{0}:{1}:{2}:{3}",
                                    m_PersObj,
                                    u8Version,
                                    PersSubObj.StartTime,
                                    hmStartTime.GetFormattedTimeString());
            sw.WriteLine(sLine);

            // StopTime
            sLine = String.Format("{0}:{1}:{2}:{3}",
                                    m_PersObj,
                                    u8Version,
                                    PersSubObj.StopTime,
                                    hmStopTime.GetFormattedTimeString());
            sw.WriteLine(sLine);

            sw.WriteLine("/");
        }

        /// <summary>
        /// Reads four lines by position, DayOfWeek, SchedulerMode, StartTime then StopTime; the
        /// version and field tags are read but not checked, so the order alone decides which field
        /// each line fills. A line that is missing or fails to parse leaves that field at its
        /// previous value.
        /// </summary>
        public void RestoreState(StreamReader sr)
        {
            string sPersObj;
            string sVersion;
            string sPersSubObj;
            string sParam;

            // DayOfWeek 
            if (CPers.GetParamsFromNextLine(sr, out sPersObj, out sVersion, out sPersSubObj, out sParam) == true)
            {
                try
                {
                    m_DayOfWeek = (Evrotec_DayOfWeek)(Convert.ToByte(sParam));
                }
                catch (Exception)
                {
                }
            }

            // SchedulerMode
            if (CPers.GetParamsFromNextLine(sr, out sPersObj, out sVersion, out sPersSubObj, out sParam) == true)
            {
                try
                {
                    SchedulerMode = (OldSchedulerMode)(Convert.ToByte(sParam));
                }
                catch (Exception)
                {
                }
            }

            // StartTime
            if (CPers.GetParamsFromNextLine(sr, out sPersObj, out sVersion, out sPersSubObj, out sParam) == true)
            {
                try
                {
                    m_hmStartTime = GetHourMinuteFromLine(sParam);
                }
                catch (Exception)
                {
                }
            }

            // StopTime
            if (CPers.GetParamsFromNextLine(sr, out sPersObj, out sVersion, out sPersSubObj, out sParam) == true)
            {
                try
                {
                    m_hmStopTime = GetHourMinuteFromLine(sParam);
                }
                catch (Exception)
                {
                }
            }

        }

        /// <summary>
        /// Expects hour, a colon, minutes, a space and a two-letter AM or PM marker: "7:30 PM"
        /// gives hour 7, minute 30, then PM raises the hour to 19. A 12 PM hour stays 12. Text
        /// without a colon or space makes Substring throw, which RestoreState catches.
        /// </summary>
        private CTimeStampHourMinute GetHourMinuteFromLine(string P4)
        {
            // Parse hour
            int iIndex = P4.IndexOf(':');
            byte u8Hour = Convert.ToByte(P4.Substring(0,iIndex));

            // Parse minute
            int iIndex2 = P4.IndexOf(' ');
            int count = iIndex2 - iIndex - 1;
            byte u8Minute = Convert.ToByte(P4.Substring(iIndex+1, count));

            // AM vs PM
            string sAmPm = P4.Substring(iIndex2+1, 2);
            if ((sAmPm == "PM") && (u8Hour != 12))
            {
                u8Hour += 12;
            }
            else if ((sAmPm == "AM") && (u8Hour == 12))
            {
                u8Hour = 0;
            }

            return new CTimeStampHourMinute(u8Hour, u8Minute);
        }

        /// <summary>
        /// The start counts as inside and the stop does not: for 7:00 to 7:30, a time of 7:00 is
        /// contained and 7:30 is not.
        /// </summary>
        public bool Contains(CTimeStampHourMinute aTimeStamp)
        {
            if (m_hmStartTime.Compare(aTimeStamp) > 0)
            {
                return false;
            }
            if (m_hmStopTime.Compare(aTimeStamp) <= 0)
            {
                return false;
            }            

            return true;
        }

        /// <summary>
        /// Classifies how the other entry lies relative to this one on this entry's day. It returns
        /// None first when the days differ or the ranges only touch. It then tests containment of
        /// endpoints, and the first matching case wins.
        /// </summary>
        public OverlapType CheckForOverlap(CRecordModeDescriptor OtherDescriptor)
        {
            // Asks the other entry whether it covers this entry's day value, so a Monday entry
            // passes when this entry is Monday but not when this entry is the WeekDays group.
            if (OtherDescriptor.IsActiveOnThisDay(DayOfWeek) == false)
            {
                return OverlapType.None;
            }

            // Touching ranges do not overlap: this 8:00 to 9:00 against the other 7:00 to 8:00
            // returns None here.
            if (hmStartTime.Compare(OtherDescriptor.hmStopTime) >= 0)
            {
                return OverlapType.None;
            }

            if (hmStopTime.Compare(OtherDescriptor.hmStartTime) <= 0)
            {
                return OverlapType.None;
            }

            // This 7:00 to 8:00 against the other 7:15 to 7:45 holds both of the other's ends,
            // giving SubSet.
            if ((Contains(OtherDescriptor.m_hmStartTime) == true) &&
                (Contains(OtherDescriptor.m_hmStopTime) == true))
            {
                return OverlapType.SubSet;
            }
            if ((OtherDescriptor.Contains(m_hmStartTime) == true) &&
                (OtherDescriptor.Contains(m_hmStopTime) == true))
            {
                return OverlapType.SuperSet;
            }
            // This 7:30 to 8:30 against the other 7:00 to 8:00 starts inside the other, giving
            // FrontEnd.
            if (OtherDescriptor.Contains(m_hmStartTime) == true)
            {
                return OverlapType.FrontEnd;
            }
            // This 6:30 to 7:30 against the other 7:00 to 8:00 ends inside the other, giving
            // TailEnd.
            if (OtherDescriptor.Contains(m_hmStopTime) == true)
            {
                return OverlapType.TailEnd;
            }
            return OverlapType.None;
        }

        // Is this day (as an enum [Monday, Tuesday, WeekDays, WeekEndDays, etc]) 
        // contained in the member descriptor's m_DayOfWeek member
        public bool IsActiveOnThisDay(Evrotec_DayOfWeek Day)
        {
            // Check for exact match
            if (DayOfWeek == Day)
            {
                return true;
            }

            // Check for WeekDay members
            if (DayOfWeek == Evrotec_DayOfWeek.WeekDays)
            {
                // Relies on the enum declaring Monday through Friday in order, so a range check
                // covers the five days.
                if ((Day >= Evrotec_DayOfWeek.Monday) && 
                    (Day <= Evrotec_DayOfWeek.Friday))
                {
                    return true;
                }
            }

            // Check for WeekEnnd members
            else if (DayOfWeek == Evrotec_DayOfWeek.WeekEndDays)
            {
                // Likewise relies on Saturday being declared before Sunday with nothing between
                // them.
                if ((Day >= Evrotec_DayOfWeek.Saturday) && 
                    (Day <= Evrotec_DayOfWeek.Sunday))
                {
                    return true;
                }
            }

            // Check for EveryDay member
            else if (DayOfWeek == Evrotec_DayOfWeek.EveryDay)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares both times, the day and the mode; m_PersObj takes no part.
        /// </summary>
        public bool IsEqual(CRecordModeDescriptor OtherDescriptor)
        {
            if (m_hmStartTime.Compare(OtherDescriptor.hmStartTime) != 0)
            {
                return false;
            }

            if (m_hmStopTime.Compare(OtherDescriptor.hmStopTime) != 0)
            {
                return false;
            }

            if (m_DayOfWeek != OtherDescriptor.DayOfWeek)
            {
                return false;
            }

            if (m_SchedulerMode != OtherDescriptor.SchedulerMode)
            {
                return false;
            }

            return true;
        }

        public void Copy(CRecordModeDescriptor OtherDescriptor)
        {
            m_DayOfWeek = OtherDescriptor.DayOfWeek;
            // Rebuilds each time from its hour and minute, so the two entries never share time
            // objects.
            m_hmStartTime = new CTimeStampHourMinute(OtherDescriptor.hmStartTime.u8Hour, OtherDescriptor.hmStartTime.u8Minute);
            m_hmStopTime = new CTimeStampHourMinute(OtherDescriptor.hmStopTime.u8Hour, OtherDescriptor.hmStopTime.u8Minute);
            m_SchedulerMode = OtherDescriptor.SchedulerMode;
        }

        /// <summary>
        /// Moves the start later by u8Mins in place and then moves the stop later by the same
        /// amount. It returns false only when the start hour passes 23 on Sunday or on a group day,
        /// and by then the start has already changed.
        /// </summary>
        public bool BumpDescriptor(byte u8Mins)
        {
            m_hmStartTime.u8Minute += u8Mins;
            // A minute past 59 carries into the hour: 7:50 bumped by 15
            // becomes 8:05.
            if (m_hmStartTime.u8Minute > 59)
            {
                m_hmStartTime.u8Minute -= 60;
                m_hmStartTime.u8Hour += 1;
                // Rolling past hour 23 wraps the hour to 0 and advances a single day, Monday
                // through Saturday, to the next day.
                if (m_hmStartTime.u8Hour > 23)
                {
                    m_hmStartTime.u8Hour = 0;
                    if (m_DayOfWeek == Evrotec_DayOfWeek.Monday)
                    {
                        m_DayOfWeek = Evrotec_DayOfWeek.Tuesday;
                    }
                    else if (m_DayOfWeek == Evrotec_DayOfWeek.Tuesday)
                    {
                        m_DayOfWeek = Evrotec_DayOfWeek.Wednesday;
                    }
                    else if (m_DayOfWeek == Evrotec_DayOfWeek.Wednesday)
                    {
                        m_DayOfWeek = Evrotec_DayOfWeek.Thursday;
                    }
                    else if (m_DayOfWeek == Evrotec_DayOfWeek.Thursday)
                    {
                        m_DayOfWeek = Evrotec_DayOfWeek.Friday;
                    }
                    else if (m_DayOfWeek == Evrotec_DayOfWeek.Friday)
                    {
                        m_DayOfWeek = Evrotec_DayOfWeek.Saturday;
                    }
                    else if (m_DayOfWeek == Evrotec_DayOfWeek.Saturday)
                    {
                        m_DayOfWeek = Evrotec_DayOfWeek.Sunday;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // The stop moves later by u8Mins as well, carrying into its hour. For example,
            // 7:00 to 7:30 bumped by 15 gives a start of 7:15 and a stop of 7:45.
            m_hmStopTime.u8Minute = (byte)(m_hmStopTime.u8Minute + u8Mins);
            if (m_hmStopTime.u8Minute > 59)
            {
                m_hmStopTime.u8Minute -= 60;
                m_hmStopTime.u8Hour += 1;
            }

            return true;
        }

        /// <summary>
        /// Names the second-to-last field of each saved line; the declaration order differs from
        /// the order SaveState writes.
        /// </summary>
        private enum PersSubObj
        {
            DayOfWeek,
            StartTime,
            StopTime,
            SchedulerMode
        };
    }
}
