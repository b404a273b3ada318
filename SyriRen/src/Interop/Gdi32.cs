using System;
using System.Runtime.InteropServices;

namespace SyriRen.Interop
{
	/// <summary>
	/// Declarations to interact with the Gdi32 Win32 library. Where there is no gdi32 (Mono maps it to libgdiplus,
	/// which has neither DeleteObject nor BitBlt), GDI handles are not made by anyone, so freeing them is a no-op.
	/// </summary>
	public static class Gdi32
	{
		private static readonly bool s_isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		public enum RopCode : uint
		{
			SRCCOPY = 0x00CC0020,
			SRCPAINT = 0x00EE0086,
			SRCAND = 0x008800C6,
			SRCINVERT = 0x00660046
		}

		public static bool DeleteObject(IntPtr hObject)
		{
			return !s_isWindows || NativeMethods.DeleteObject(hObject);
		}

		public static bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, RopCode rop)
		{
			return s_isWindows && NativeMethods.BitBlt(hdcDest, xDest, yDest, width, height, hdcSrc, xSrc, ySrc, rop);
		}

		/// <summary>Creates a plain font of the given face and height (in logical units).</summary>
		public static IntPtr CreateFont(string faceName, int height)
		{
			return NativeMethods.CreateFont(height, 0, 0, 0, 400, 0, 0, 0, 1, 0, 0, 0, 0, faceName);
		}

		private static class NativeMethods
		{
			[DllImport("gdi32.dll")] public static extern bool DeleteObject(IntPtr hObject);
			[DllImport("gdi32.dll")] public static extern bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, RopCode rop);
			[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
			public static extern IntPtr CreateFont(int height, int width, int escapement, int orientation, int weight, uint italic, uint underline,
				uint strikeOut, uint charSet, uint outPrecision, uint clipPrecision, uint quality, uint pitchAndFamily, string faceName);
		}
	}
}
