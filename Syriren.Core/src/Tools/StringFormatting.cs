/*
 * Turns byte counts and hour, minute and second parts into display strings. Byte sizes step by
 * 1024 and are filled into localized templates from the Resources class. The time formatter
 * carries seconds and minutes of 60 or more into the next field up.
 */
using System;
using System.Globalization;
using Syriren.Core.Properties;

namespace Syriren.Core.Tools
{
	public class StringFormatting
	{
		private static readonly double kilo = 1024.0;
		private static readonly double meg = kilo * kilo;
		private static readonly double gig = meg * kilo;
		private static readonly double tera = gig * kilo;

		public static string FormatByteSize(long bytes)
		{
			// Example: 1536 is not below 1024 but is below 1048576, so it is divided to 1.5 and
			// passed to the KiloBytes template. Negative counts fall into this first branch.
			if (bytes < kilo)
				return String.Format(CultureInfo.CurrentCulture, Resources.Bytes, bytes);
			else if (bytes < meg)
				return String.Format(CultureInfo.CurrentCulture, Resources.KiloBytes, (bytes / kilo));
			else if (bytes < gig)
				return String.Format(CultureInfo.CurrentCulture, Resources.MegaBytes, (bytes / meg));
			else if (bytes < tera)
				return String.Format(CultureInfo.CurrentCulture, Resources.GigaBytes, (bytes / gig));
			else
				return String.Format(CultureInfo.CurrentCulture, Resources.TeraBytes, (bytes / tera));
		}

		public static string FormatSMPTE(int hours, int minutes, int seconds, double fraction)
		{
			int iHours = 0;
			int iMins = 0;
			int iSecs = seconds;
			double dFrac = fraction;

			// Whole seconds inside fraction move into the seconds field. With seconds 59 and
			// fraction 2.25, this gives 61 seconds and 0.25.
			if (dFrac >= 1)
			{
				iSecs += (int)Math.Floor(fraction);
				dFrac = (fraction - (Math.Floor(fraction)));
			}

			// Continuing that example, 61 seconds becomes 1 minute and 1 second. Hours are only
			// summed and never wrapped, so they can exceed 24.
			if (iSecs >= 60)
			{
				iMins = iSecs / 60;
				iSecs = iSecs - (iMins * 60);
			}

			iMins += minutes;

			if (iMins >= 60)
			{
				iHours = iMins / 60;
				iMins = iMins - (iHours * 60);
			}

			iHours += hours;

			string result = String.Format("{0:00}:{1:00}:{2:00}", iHours, iMins, iSecs);
			// The leftover fraction is appended using the current culture's N pattern, so the
			// example ends as 00:01:01 plus a separator and 0.25.
			if (dFrac > 0)
				result += String.Format(":{0:N}", dFrac);

			return result;
		}
		public static string FormatSMPTE(int hours, int minutes, int seconds, int frames, double framerate)
		{
			return String.Empty;
		}
		public static string FormatSMPTE(TimeSpan ts)
		{
			return String.Empty;
		}
	}
}
