using System;

using SyriRen.LUKSDK.AttributeDefinitions;

namespace SyriRen.LUKSDK.DeviceStack
{
	/// <summary>
	/// Delegate to define callback by SendAllCameraInformation method.
	/// </summary>
	/// <param name="IPAddress">The IP Address in which to send the camera info.</param>
	/// <returns>AllGood, CameraNotAvailable, InvalidCameraMacAddress, or GeneralFailure</returns>
	public delegate int SendAllCameraInformation(System.Int32 IPAddress);
}
