using System;
using System.ComponentModel;
using Syriren.Core.Types.RemoteViewing;

namespace SyriRen.Evrotec.XMPP
{
    /// <summary>
    /// Class used to populate event arguments upon return from an event.
    /// </summary>
    public class ResponseTypeEventArgs : AsyncCompletedEventArgs
    {
        #region Member Variables

        private ResponseType m_result;

        #endregion // Member Variables

        #region Constructors and Destructors

        /// <summary>
        /// Creates event args that hold the result of a successful operation.
        /// </summary>
        public ResponseTypeEventArgs(ResponseType response)
            : base(null, false, null)
        {
            m_result = response;
        }

        /// <summary>
        /// Creates event args that hold the result of an operation and any error that occurred.
        /// </summary>
        /// <param name="result">Contains the result of the operation</param>
        /// <param name="exception">The exception that occurred, if any.</param>
        /// <param name="canceled">whether the operation was canceled or not</param>
        public ResponseTypeEventArgs(ResponseType result, Exception exception, bool canceled)
            : base(exception, canceled, null)
        {
            m_result = result;
        }
        #endregion  //Constructors and Destructors

        #region Properties

        /// <summary>
        /// Contains the result of the operation.
        /// </summary>
        public ResponseType Result
        {
            get { return m_result; }
        }

        #endregion //Properties
    }
}
