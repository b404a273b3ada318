/*
 * Reports that a stream has ended: its name, stream type, URL and final state, plus how long it
 * ran. Duration is a non-nullable TimeSpan that reads as zero until set, so a zero value alone
 * cannot tell an unset duration from one of no length. The separate DurationValid flag, false by
 * default, is the only field that marks it as set. The two are assigned independently, and nothing
 * here keeps them in step or checks any other value.
 */
using System;
using Syriren.Core.Interfaces.RemoteViewing;

namespace Syriren.Core.Types.RemoteViewing
{
    [Serializable]
    public class VideoStreamEnded : DataModel, IVideoStreamEnded, IRemoteViewingStateResult, IVideoDuration
    {
        private string _streamName;
        private StreamType _streamType;
        private Uri _url;
        private StateCodes _state;
        private bool _durationValid;
        private TimeSpan _duration;

        public VideoStreamEnded()
        {
            
        }

        #region IVideoStreamEnded Members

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

        public StreamType Stream
        {
            get
            {
                return _streamType;
            }
            set
            {
                _streamType = value;
            }
        }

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

        #endregion

        #region IRemoteViewingStateResult Members

        public StateCodes State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        #endregion

        #region IVideoDuration Members

        /// <summary>
        /// Stays false unless set, even after Duration has been assigned.
        /// </summary>
        public bool DurationValid
        {
            get
            {
                return _durationValid;
            }
            set
            {
                _durationValid = value;
            }
        }

        public TimeSpan Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                _duration = value;
            }
        }

        #endregion
    }    
}
