/*
 * Declares Kernel32 RtlMoveMemory imports that copy raw bytes from a byte array, a pointer or a
 * single byte reference into a struct or int passed by reference, with one typed overload for each
 * pair of types.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;


#endregion

namespace SyriRen.Evrotec
{
	public class MemoryCopier
	{
		#region Methods for copying unmanaged memory into managed memory

		/// <summary>
		/// Each call copies exactly size bytes into dst, so size must not exceed the destination's
		/// marshalled size or the length of the byte source.
		/// </summary>
		[DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")] public static extern void ByteArray_To_FixedInfo(ref FixedInfo dst, Byte[] src, int size);
		[DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")] public static extern void IntPtr_To_IPAddrString(ref IPAddrString dst, IntPtr src, int size);
		[DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")] public static extern void ByteArray_To_IPAdapterInfo(ref IPAdapterInfo dst, Byte[] src, int size);
		[DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")] public static extern void IntPtr_To_IPAdapterInfo(ref IPAdapterInfo dst, IntPtr src, int size);
		[DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")] public static extern void ByteRef_To_Int(ref int dst, ref Byte src, int size);
		[DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")] public static extern void ByteRef_To_IPAdapterIndexMap(ref IPAdapterIndexMap dst, ref Byte src, int size);

		#endregion
		// =========================================================================

	} // End: public class MemoryCopier
}
