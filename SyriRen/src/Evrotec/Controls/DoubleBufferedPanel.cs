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

        /// <summary>
        /// The program invalidates its panels from worker threads, as Windows allows. Under Mono the back buffer's
        /// invalid region (libgdiplus) is also used by painting on the UI thread, so it is updated on that thread.
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            if (InvokeRequired)
                BeginInvoke(new System.Action<InvalidateEventArgs>(base.OnInvalidated), e);
            else
                base.OnInvalidated(e);
        }
    }
}
