/*
 * Stores an hour and minute as bytes with no range check, and supports ordering, conversion to a
 * minute of the day and conversion to a date-time on a fixed calendar date.
 */
using System;

namespace SyriRen.Evrotec
{
	// this is the class to store hour and minute of time

	public class CTimeStampHourMinute
	{
		private byte m_u8Hour;
		private byte m_u8Minute;

		public CTimeStampHourMinute(byte u8Hour, byte u8Minute)
		{
			m_u8Hour = u8Hour;
			m_u8Minute = u8Minute;
		}

		public CTimeStampHourMinute(CTimeStampHourMinute ExistingTSHM)
		{
			m_u8Hour = ExistingTSHM.u8Hour;
			m_u8Minute = ExistingTSHM.u8Minute;
		}


		public byte u8Hour
		{
			get
			{
				return m_u8Hour;
			}
			set
			{
				m_u8Hour = value;
			}
		}

		public byte u8Minute
		{
			get
			{
				return m_u8Minute;
			}
			set
			{
				m_u8Minute = value;
			}
		}

		/// <summary>
		/// Orders by hour first, then by minute, giving -1, 0 or 1; for example, 9:50 against 10:05
		/// returns -1 from the hour test alone.
		/// </summary>
		public int Compare( CTimeStampHourMinute hm2 )
		{
			if( m_u8Hour < hm2.m_u8Hour )
				return -1;

			if( m_u8Hour > hm2.m_u8Hour )
				return 1;

			if( m_u8Minute < hm2.m_u8Minute )
				return -1;

			if( m_u8Minute > hm2.m_u8Minute )
				return 1;

			return 0;
		}

		/// <summary>
		/// For example, 13:05 gives 13*60+5 = 785; even the byte maxima (15555) fit in a short.
		/// </summary>
		public short MinuteOfDay()
		{
			return (short)((m_u8Hour * 60) + m_u8Minute);
		}

		public string GetFormattedTimeString()
		{
			return GetDateTime().ToString(SyriRenCultureManager.FormatCulture.DateTimeFormat.ShortTimePattern, SyriRenCultureManager.FormatCulture.DateTimeFormat);
		}

		/// <summary>
		/// An hour above 23 or a minute above 59 makes the DateTime constructor throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public DateTime GetDateTime()
		{
			DateTime date = new DateTime(2003, 12, 24, m_u8Hour, m_u8Minute, 0);
			return date;
		}


	}
}
