using System.Windows.Forms;

namespace Gui.Wizard
{
	public delegate void PageEventHandler(object sender, PageEventArgs e);
}
