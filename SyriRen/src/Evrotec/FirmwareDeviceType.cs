namespace SyriRen.Evrotec
{
	/// <summary>
	/// The kind of device a firmware file is for (parsed by name from product IDs).
	/// </summary>
	public enum FirmwareDeviceType
	{
		UnknownDevice,
		SyriRenStandardCamera,
		SyriRenStandardPoECamera,
		SyriRenDayNightCamera,
		SyriRenDayNightPoECamera,
		SyriRenOutdoorCamera,
		SyriRenSpyCamera,
		SyriRenGoldenCamera
	}
}
