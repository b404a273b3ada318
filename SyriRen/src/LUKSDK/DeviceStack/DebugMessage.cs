using System;
using System.Runtime.InteropServices;

namespace SyriRen.LUKSDK.DeviceStack
{
	/// <summary>
	/// Delegate for defining the Debug Message inside the IDeviceStack.
	/// </summary>
	/// <param name="DebugMessage">ASCII version of debug message.</param>
	/// <param name="IsError">True if this is an error debug message.</param>
	public delegate void DebugMessage(
        [In][MarshalAs(UnmanagedType.LPStr)]string DebugMessage,
		System.Int32 IsError);
}
