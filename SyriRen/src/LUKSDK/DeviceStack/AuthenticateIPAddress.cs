using System;

namespace SyriRen.LUKSDK.DeviceStack
{
	/// <summary>
	/// Delegate to define callback by single-parameter authentication method.
	/// </summary>
	/// <param name="IPAddress">The IPAddress requesting authentication</param>
	/// <returns>AllGood, AuthenticationFailed, or GeneralError</returns>
	public delegate int AuthenticateIPAddress(System.Int32 IPAddress);
}
