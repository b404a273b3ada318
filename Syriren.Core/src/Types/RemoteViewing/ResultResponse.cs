/*
 * Carries the outcome of an operation as a ResponseType value plus an optional exception. The two
 * are set independently, and ResultException stays null unless it is assigned.
 */
using System;
using Syriren.Core.Interfaces.RemoteViewing;

namespace Syriren.Core.Types.RemoteViewing
{
    public class ResultResponse : IRemoteViewingResult
    {
        #region Fields

        private ResponseType _result;
        private Exception _exception;

        #endregion

        #region Properties

        public ResponseType Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }

        public Exception ResultException
        {
            get
            {
                return _exception;
            }
            set
            {
                _exception = value;
            }
        }

        #endregion
    }
}
