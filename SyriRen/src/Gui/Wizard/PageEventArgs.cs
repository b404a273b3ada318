using System.Windows.Forms;

namespace Gui.Wizard
{
	public delegate void PageEventHandler(object sender, PageEventArgs e);

	/// <summary>
	/// Carries the page the wizard is about to show; a Close handler may set Page to go elsewhere
	/// (or to the current page to stay on it).
	/// </summary>
	public class PageEventArgs : System.EventArgs
	{
		public PageEventArgs(WizardPage page)
		{
			Page = page;
		}

		public WizardPage Page { get; set; }
	}
}
