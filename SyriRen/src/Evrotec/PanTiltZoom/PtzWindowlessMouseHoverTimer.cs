/*
 * A shared one-shot hover detector for windowless controls. Start remembers one item and arms a
 * WinForms timer that ticks on the UI thread. When the system hover time elapses, OnTick disarms
 * the timer and calls OnMouseHover on the remembered item. Starting another item or cancelling
 * drops the pending hover. Only one item is tracked at a time.
 */
using System;
using System.Windows.Forms;

namespace SyriRen.Evrotec.PanTiltZoom
{
    public class PtzWindowlessMouseHoverTimer : IDisposable
    {
        #region PtzWindowlessMouseHoverTimer members

        private const int SPI_GETMOUSEHOVERTIME_WIN9X = 400; // 0.4 seconds.
        private PtzWindowlessControl m_currentItem;
        private Timer m_mouseHoverTimer;

        public PtzWindowlessMouseHoverTimer()
        {
            m_mouseHoverTimer = new Timer();
            // A system hover time of 0 falls back to the 400 ms constant.
            int costumHoverTime = SystemInformation.MouseHoverTime;
            if (costumHoverTime == 0)
                costumHoverTime = SPI_GETMOUSEHOVERTIME_WIN9X;
            m_mouseHoverTimer.Interval = costumHoverTime;
            m_mouseHoverTimer.Tick += new EventHandler(OnTick);
        }

        public void Cancel()
        {
            m_mouseHoverTimer.Enabled = false;
            m_currentItem = null;
        }

        /// <summary>
        /// This overload cancels only if the given item is still the tracked one, so a control
        /// leaving late does not cancel a newer item's hover.
        /// </summary>
        public void Cancel(PtzWindowlessControl item)
        {
            if (item == m_currentItem)
            {
                Cancel();
            }
        }

        /// <summary>
        /// The null check makes repeated calls harmless. After disposal the timer field is null, so
        /// Start with an item and Cancel must not be called.
        /// </summary>
        public void Dispose()
        {
            if (m_mouseHoverTimer != null)
            {
                Cancel();
                m_mouseHoverTimer.Dispose();
                m_mouseHoverTimer = null;
            }
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Disabling first makes the timer fire once per Start.
            m_mouseHoverTimer.Enabled = false;
            if (m_currentItem != null)
            {
                m_currentItem.OnMouseHover(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Start(null) clears the tracked item and leaves the timer off.
        /// </summary>
        public void Start(PtzWindowlessControl item)
        {
            if (item != m_currentItem)
            {
                Cancel(m_currentItem);
            }
            m_currentItem = item;
            if (m_currentItem != null)
            {
                m_mouseHoverTimer.Enabled = true;
            }
        }

        #endregion
    }

}
