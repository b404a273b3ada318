namespace SyriRen.Evrotec
{
	/// <summary>
	/// Whether the tip of the day is shown at start-up (saved by name in the settings file).
	/// </summary>
	public enum TipOfTheDayMode
	{
		ShowAtStartup,
		DontShow
	}
}
