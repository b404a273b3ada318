namespace SyriRen.Evrotec
{
	/// <summary>
	/// Why the powerline network password is being set.
	/// </summary>
	public enum SetPasswordModes
	{
		NormalPasswordChange,
		BeginDefaultPasswordDeviceSearch,
		EndDefaultPasswordDeviceSearch
	}
}
