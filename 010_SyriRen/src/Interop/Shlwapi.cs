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
			StringBuilder sb = new StringBuilder(32);
			Shlwapi.StrFormatByteSize((long)fileSize, sb, 32);
			return sb.ToString();
		}
	}
}
