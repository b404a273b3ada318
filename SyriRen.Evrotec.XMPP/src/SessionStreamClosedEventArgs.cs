using System;
using System.ComponentModel;
using Syriren.Core.Types.RemoteViewing;

namespace SyriRen.Evrotec.XMPP
{
    public class SessionStreamClosedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        #region Member Variables

        private ResponseType m_closeReason;

        #endregion // Member Variables

        #region Constructors and Destructors

        /// <summary>
        /// Stream closed event args, contains an error exception if an error has occurred, a response on the reason
        /// the stream was closed, and whether the event was canceled or not.
        /// </summary>
        public SessionStreamClosedEventArgs(ResponseType response, Exception exception, bool canceled)
            : base(exception, canceled, null)
        {
            m_closeReason = response;
        }
        public SessionStreamClosedEventArgs(ResponseType response)
            : base(null, false, null)
        {
            m_closeReason = response;
        }
        public SessionStreamClosedEventArgs()
            : base(null, false, null)
        {
            m_closeReason = ResponseType.Unavailable;
        }
        #endregion //Constructors and Destructors

        #region Properties

        /// <summary>
        /// This value contains a value indicating why the a media stream closed event occured.
        /// </summary>
        public ResponseType CloseReason
        {
            get { return m_closeReason; }
        }

        #endregion; // Properties
    }
}
