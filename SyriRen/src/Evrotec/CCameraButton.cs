/*
 * A custom-drawn control whose constructor turns on double-buffered, user-painted drawing with
 * support for a transparent background.
 */
namespace SyriRen.Evrotec
{
    /// <summary>
    /// Summary description for CCameraButton.
    /// </summary>
    public class CCameraButton : System.Windows.Forms.Control
    {
        /// <summary>
        /// UserPaint is set in the same call as DoubleBuffer and AllPaintingInWmPaint, which depend
        /// on it.
        /// </summary>
        public CCameraButton()
        {
            // turn on custom painting to eliminate flicker
            SetStyle(  System.Windows.Forms.ControlStyles.UserPaint
                     | System.Windows.Forms.ControlStyles.SupportsTransparentBackColor
                     | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint
                     | System.Windows.Forms.ControlStyles.DoubleBuffer
                     , true);
        }

        /// <summary>
        /// Invalidated from worker threads too: the back buffer's invalid region is updated on the UI thread (see
        /// Controls.DoubleBufferedPanel).
        /// </summary>
        protected override void OnInvalidated(System.Windows.Forms.InvalidateEventArgs e)
        {
            if (InvokeRequired)
                BeginInvoke(new System.Action<System.Windows.Forms.InvalidateEventArgs>(base.OnInvalidated), e);
            else
                base.OnInvalidated(e);
        }
    }
}
