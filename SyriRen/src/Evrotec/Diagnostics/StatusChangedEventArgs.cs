/*
 * Carries a status text and a display timeout in milliseconds to event listeners; both values are
 * fixed at construction and exposed read-only.
 */
namespace SyriRen.Evrotec.Diagnostics
{
    using System;

    public class StatusChangedEventArgs : EventArgs
    {
        protected string m_status;
        protected int m_statusTimeoutMilliseconds;

        public StatusChangedEventArgs(string status)
        {
            m_status = status;
            // Without a timeout argument the timeout is -1; neither constructor checks or clamps
            // the value.
            m_statusTimeoutMilliseconds = -1;
        }

        public StatusChangedEventArgs(string status, int statusTimeoutMilliseconds)
        {
            m_status = status;
            m_statusTimeoutMilliseconds = statusTimeoutMilliseconds;
        }

        public string Status
        {
            get { return m_status; }
        }

        public int StatusTimeoutMilliseconds
        {
            get { return m_statusTimeoutMilliseconds; }
        }
    }
}
