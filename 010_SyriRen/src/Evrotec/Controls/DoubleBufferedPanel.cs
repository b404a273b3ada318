using System.Windows.Forms;

namespace SyriRen.Evrotec.Controls
{
    public class DoubleBufferedPanel : System.Windows.Forms.Panel
    {
        public DoubleBufferedPanel()
        {
            // Enable double buffering. Ideally we would used Control.DoublebuffIngEnabled
            // but this is not public so we can do exactly the same thing manually instead.
            SetStyle(ControlStyles.UserPaint | 
                     ControlStyles.AllPaintingInWmPaint | 
                     ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
