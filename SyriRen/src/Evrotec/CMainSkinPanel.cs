namespace SyriRen.Evrotec
{
	/// <summary>
	/// The panel that paints the main window's skin bitmap behind its controls (double buffered, so it doesn't flicker).
	/// </summary>
	public class CMainSkinPanel : Controls.DoubleBufferedPanel
	{
	}
}
