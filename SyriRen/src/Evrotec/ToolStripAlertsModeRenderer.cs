using System.Windows.Forms;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// Renders the main window's alerts tool strip in the professional style, without the strip's border line,
	/// so that it blends into the skin.
	/// </summary>
	public class ToolStripAlertsModeRenderer : ToolStripProfessionalRenderer
	{
		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
		}
	}
}
