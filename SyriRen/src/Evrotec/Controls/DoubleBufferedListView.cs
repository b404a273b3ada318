using System.Windows.Forms;

namespace SyriRen.Evrotec.Controls
{
    /// <summary>A list view drawn double buffered, flicker free.</summary>
    public class DoubleBufferedListView : ListView
    {
        public DoubleBufferedListView()
        {
            DoubleBuffered = true;
        }
    }
}
