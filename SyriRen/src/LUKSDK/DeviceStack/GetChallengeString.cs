using System;
using System.Runtime.InteropServices;

namespace SyriRen.LUKSDK.DeviceStack
{
	/// <summary>
	/// Delegate for defining the GetChallenge delegate used in presentation-controlled authentication.
	/// </summary>
	/// <param name="ChallengeString">Out Parameter of the challenge string.</param>
	/// <returns>Return values from SyriRen.LUKSDK.AttributeDefinitions.LUKSDKReturnValue</returns>
	public delegate int GetChallengeString([MarshalAs(UnmanagedType.BStr)]out string ChallengeString);
}
