using System;
using System.Runtime.InteropServices;

using SyriRen.LUKSDK.AttributeDefinitions;

namespace SyriRen.LUKSDK.DeviceStack
{
	/// <summary>
	/// Delegate to define callback by two-value authentication method.
	/// </summary>
	/// <param name="Authentication">The authentication challenge.</param>
	/// <param name="IPAddress">The IP Address of the system requesting authentication.</param>
	/// <returns>AllGood, AuthenticationFailed, or GeneralError</returns>
	public delegate int Authenticate([In][MarshalAs(UnmanagedType.LPStr)]string Authentication, System.Int32 IPAddress);
}
