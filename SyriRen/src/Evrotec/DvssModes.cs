namespace SyriRen.Evrotec
{
	/// <summary>
	/// The display mode of the main window: live video or searching (playback of) recorded video.
	/// </summary>
	public enum DvssModes
	{
		Undefined,
		LiveView,
		Search,
		Live = LiveView,
		Main = LiveView,
		Playback = Search
	}
}
