#region Using Directives

using System;
using System.Text;
using System.Runtime.InteropServices;

#endregion

namespace SyriRen.Interop
{
	/// <summary>
	/// Contains declarations to interact with the Shlwapi Win32 library.
	/// </summary>
	public class Shlwapi
	{
		/// <summary>
		/// Formats a byte size into a displayable string
		/// </summary>
		/// <param name="fileSize">the size to format</param>
		/// <param name="buffer">the place to store the formatted string</param>
		/// <param name="bufferSize">the amount of space to formatted string will take</param>
		/// <returns>the buffer passed in to the function</returns>
		[DllImportAttribute("Shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern long StrFormatByteSize(long fileSize,
			[MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer, int bufferSize);

		/// <summary>
		/// hides this constructor so no instance is ever produced since this only exposes static methods
		/// </summary>
		private Shlwapi() { }

		/// <summary>
		/// converts a long type variable to a file size string
		/// </summary>
		/// <param name="fileSize">the long variable representing a file size</param>
		/// <returns>a string representing the formatted file size</returns>
		public static string StrFormatByteSize(long fileSize)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				return FormatByteSizeManaged(fileSize);
			}
			StringBuilder sb = new StringBuilder(32);
			Shlwapi.StrFormatByteSize(fileSize, sb, 32);
			return sb.ToString();
		}

		/// <summary>
		/// converts a long type variable to a file size string
		/// </summary>
		/// <param name="fileSize">the long variable representing a file size</param>
		/// <returns>a string representing the formatted file size</returns>
		public static string StrFormatByteSize(UInt64 fileSize)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				return FormatByteSizeManaged((long)fileSize);
			}
			StringBuilder sb = new StringBuilder(32);
			Shlwapi.StrFormatByteSize((long)fileSize, sb, 32);
			return sb.ToString();
		}

		/// <summary>
		/// The shell's format where shlwapi is missing: bytes below 1 KB, else three significant
		/// digits in KB, MB, GB, TB or PB (e.g. "1.20 KB", "12.3 MB", "532 MB").
		/// </summary>
		private static string FormatByteSizeManaged(long fileSize)
		{
			if (fileSize < 1024)
			{
				return fileSize.ToString(System.Globalization.CultureInfo.CurrentCulture) + " bytes";
			}
			string[] units = { "KB", "MB", "GB", "TB", "PB", "EB" };
			double value = fileSize;
			int unit = -1;
			while (value >= 1024 && unit < units.Length - 1)
			{
				value /= 1024;
				unit++;
			}
			string format = value < 10 ? "0.00" : value < 100 ? "0.0" : "0";
			double truncated = Math.Floor(value * (value < 10 ? 100 : value < 100 ? 10 : 1)) / (value < 10 ? 100 : value < 100 ? 10 : 1);
			return truncated.ToString(format, System.Globalization.CultureInfo.CurrentCulture) + " " + units[unit];
		}
	}
}
