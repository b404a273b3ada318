namespace SyriRen.Evrotec
{
	/// <summary>
	/// What playback rendering does when it cannot keep up (saved by name in the settings file).
	/// </summary>
	public enum PbRenderOverloadAction
	{
		KeyFrameOnly
	}
}
