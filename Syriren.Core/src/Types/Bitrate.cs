/*
 * Non-negative bit rate held as an int count of bits per second. It converts to decimal
 * (1000-based) and binary (1024-based) units and has a localized ToString. Equality, hashing and
 * ordering use only the stored bits per second. The per-instance format string used by the
 * parameterless ToString is excluded from all three.
 */
using System;
using System.Globalization;
using Syriren.Core.Properties;

namespace Syriren.Core.Types
{
	public class Bitrate: IEquatable<Bitrate>, IComparable
	{
		public const int Kilo = 1000;
		public const int Kibi = 1024;
		public const int Mega = 1000000;
		public const int Mebi = 1048576;

		private int bitrate;
		/// <summary>
		/// This numeric format is applied only to the kilo and mega values; F gives fixed-point
		/// text with the culture's default number of digits.
		/// </summary>
		private string defaultFormatString = "F";

		public Bitrate(int BitrateInBitsPerSecond)
		{
			// Negatives are rejected here and in the setter, so every instance holds zero or more.
			if (BitrateInBitsPerSecond < 0)
				throw new ArgumentException("Bitrates cannot be negative!");
			bitrate = BitrateInBitsPerSecond;
		}

		public int BitsPerSecond
		{
			get { return bitrate; }
			set
			{
				if (value < 0)
					throw new ArgumentException("Bitrates cannot be negative!");
				bitrate = value;
			}
		}
		public double KiloBitsPerSecond
		{
			get { return bitrate / (double)Kilo; }
		}
		public double KibiBitsPerSecond
		{
			get { return bitrate / (double)Kibi; }
		}
		public double MegaBitsPerSecond
		{
			get { return bitrate / (double)Mega; }
		}
		public double MebiBitsPerSecond
		{
			get { return bitrate / (double)Mebi; }
		}
		public string DefaultFormatString
		{
			get { return defaultFormatString; }
			set { defaultFormatString = value; }
		}

		public override string ToString()
		{
			return ToString(defaultFormatString);
		}
		/// <summary>
		/// Decimal thresholds pick the unit. For example, 999 stays in bits, 1500 becomes 1.5 in
		/// the kilo template, and 2500000 becomes 2.5 in the mega template. The bits branch ignores
		/// format.
		/// </summary>
		public string ToString(string format)
		{
			if (bitrate < Kilo)
				return String.Format(CultureInfo.CurrentCulture, Resources.BitsPerSecond, bitrate);
			else if (bitrate < Mega)
				return String.Format(CultureInfo.CurrentCulture, Resources.KileBitsPerSeconds, KiloBitsPerSecond.ToString(format, CultureInfo.CurrentCulture));
			else
				return String.Format(CultureInfo.CurrentCulture, Resources.MegaBitsPerSecond, MegaBitsPerSecond.ToString(format, CultureInfo.CurrentCulture));
		}

		/// <summary>
		/// Requires the exact same runtime type, so an instance of a derived type never equals a
		/// base instance.
		/// </summary>
		public override bool Equals(object obj)
		{
			// If parameter is null return false.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			// Return true if the fields match:
			return this == (Bitrate)obj;
		}

		public override int GetHashCode()
		{
			// The hash is the rate itself, consistent with == comparing only BitsPerSecond.
			return bitrate;
		}

		public static bool operator ==(Bitrate left, Bitrate right)
		{
			// Casting to object keeps these null checks from calling this operator recursively.
			if ((object)left == null && (object)right == null)
				return true;
			else if (((object)left != null) && ((object)right != null) && (left.BitsPerSecond == right.BitsPerSecond))
				return true;

			return false;
		}

		public static bool operator !=(Bitrate left, Bitrate right)
		{
			return !(left == right);
		}

		/* IEquatable<Bitrate> */
		public bool Equals(Bitrate other)
		{
			return this == other;
		}

		/* IComparable */
		public int CompareTo(object obj)
		{
			// Null is not a Bitrate, so CompareTo(null) throws ArgumentException rather than
			// ordering null first.
			if (!(obj is Bitrate))
				throw new ArgumentException("obj is not the same type as this instance.");

			Bitrate temp = (Bitrate)obj;
			return bitrate.CompareTo(temp.BitsPerSecond);
		}
		public static bool operator <(Bitrate lhs, Bitrate rhs)
		{
			// These operators call CompareTo on lhs, so a null left operand throws
			// NullReferenceException and a null right operand throws ArgumentException.
			return lhs.CompareTo(rhs) < 0;
		}
		public static bool operator <=(Bitrate lhs, Bitrate rhs)
		{
			return lhs.CompareTo(rhs) <= 0;
		}
		public static bool operator >(Bitrate lhs, Bitrate rhs)
		{
			return lhs.CompareTo(rhs) > 0;
		}
		public static bool operator >=(Bitrate lhs, Bitrate rhs)
		{
			return lhs.CompareTo(rhs) >= 0;
		}
	}
}
