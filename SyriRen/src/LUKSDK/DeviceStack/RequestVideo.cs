using System;
using System.Runtime.InteropServices;

using SyriRen.LUKSDK.AttributeDefinitions;

namespace SyriRen.LUKSDK.DeviceStack
{
	/// <summary>
	/// Delegate to define callback by RequestVideo method.
	/// </summary>
	/// <param name="CameraMacAddress">The hexadecimal MAC address of the camera to stream.</param>
	/// <param name="PortNumber">The port to use to transmit the RTP frames.</param>
	/// <param name="StreamingProtocol">LUKSDK protocol in which to stream the RTP frames.</param>
	/// <param name="IPAddress">The IPAddress to stream the frames to.</param>
	/// <returns>Any of the ReturnValueCodes defined in LUKSDK.AttributeDefinitions</returns>
	public delegate int RequestVideo(
		[In][MarshalAs(UnmanagedType.LPStr)]string CameraMacAddress,
		System.UInt16 PortNumber,
		System.Byte StreamingProtocol,
		System.Int32 IPAddress);
}
