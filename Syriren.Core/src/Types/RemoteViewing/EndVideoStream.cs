/*
 * Identifies a video stream to end by its URL and stream name, and adds DataModel's flag and
 * timestamps. Both values start null, are set after construction and are not checked against each
 * other.
 */
using System;
using Syriren.Core.Interfaces.RemoteViewing;

namespace Syriren.Core.Types.RemoteViewing
{
    [Serializable]
    public class EndVideoStream : DataModel, IEndVideoStream
    {
        public EndVideoStream()
        {
            
        }

        #region Fields

        private Uri _url;
        private string _streamName;

        #endregion

        #region IEndVideoStream Members

        public Uri Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        public string StreamName
        {
            get
            {
                return _streamName;
            }
            set
            {
                _streamName = value;
            }
        }

        #endregion
    }    
}
