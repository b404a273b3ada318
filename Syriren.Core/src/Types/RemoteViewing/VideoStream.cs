/*
 * Describes one video stream request. It records who asked (UserId, RequestIP, RequestId) and for
 * which site, which sources feed it, the output shape (resolution type, width, height, frame rate
 * and data rate), its URL, time limit and state, and flags for trailer, advert and deletion.
 * Nearly every property reads and writes its own field directly. Server is the only derived value
 * and is computed from Stream and Url on each read. No property checks its value or keeps fields
 * consistent with one another.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Syriren.Core.Interfaces.RemoteViewing;

namespace Syriren.Core.Types.RemoteViewing
{
    [Serializable]
    public class VideoStream : DataModel, IVideoStream
    {
        private Guid _id;
        private string _streamName;
        private Uri _url;
        private TimeSpan _timeLimit;
        private Guid _siteGuid;
        private Guid _userId;
        /// <summary>
        /// The setter keeps the list by reference, so later changes to the list the caller passed
        /// in also change this stream's sources. Sources is null until assigned.
        /// </summary>
        private List<IVideoSource> _sources;
        private StreamResolutionType _streamResolution;
        private int _dataRate;
        /// <summary>
        /// Frame rate, width and height are Int16, so each holds at most 32767; DataRate is a full
        /// int.
        /// </summary>
        private Int16 _frameRate;
        private IPAddress _requestIp;
        private StreamType _stream;
        /// <summary>
        /// LastAccess is a non-nullable DateTime and reads as DateTime.MinValue until set.
        /// </summary>
        private DateTime _lastAccess;
        private bool _doNotDelete;
        private StateCodes _state;
        private string _reqeustId;
        private Int16 _width;
        private Int16 _height;
        private bool _trailer;
        private bool _advert;
        private string _wrapper;
        /// <summary>
        /// BusyIp and IgnoreBusy are only stored here; nothing in this class compares BusyIp with
        /// RequestIP.
        /// </summary>
        private IPAddress _busyIp;
        private bool _ignoreBusy;

        public bool IgnoreBusy
        {
            get { return _ignoreBusy; }
            set { _ignoreBusy = value; }
        }

        public IPAddress BusyIp
        {
            get { return _busyIp; }
            set { _busyIp = value; }
        }

        public bool Trailer
        {
            get { return _trailer; }
            set { _trailer = value; }
        }

        public bool Advert
        {
            get { return _advert; }
            set { _advert = value; }
        }

        public string Wrapper
        {
            get { return _wrapper; }
            set { _wrapper = value; }
        }

        #region IVideoStream Members

        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public Guid UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
            }
        }
        public DateTime LastAccess
        {
            get
            {
                return _lastAccess;
            }
            set
            {
                _lastAccess = value;
            }
        }

        public bool DoNotDelete
        {
            get
            {
                return _doNotDelete;
            }
            set
            {
                _doNotDelete = value;
            }
        }

        public string RequestId
        {
            get
            {
                return _reqeustId;
            }
            set
            {
                _reqeustId = value;
            }
        }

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

        /// <summary>
        /// TimeLimit defaults to TimeSpan.Zero. This class neither enforces it nor compares it with
        /// LastAccess.
        /// </summary>
        public TimeSpan TimeLimit
        {
            get
            {
                return _timeLimit;
            }
            set
            {
                _timeLimit = value;
            }
        }

        public Guid SiteGuid
        {
            get
            {
                return _siteGuid;
            }
            set
            {
                _siteGuid = value;
            }
        }

        public StreamResolutionType StreamResolution
        {
            get
            {
                return _streamResolution;
            }
            set
            {
                _streamResolution = value;
            }
        }

        public int DataRate
        {
            get
            {
                return _dataRate;
            }
            set
            {
                _dataRate = value;
            }
        }

        public List<IVideoSource> Sources
        {
            get
            {
                return _sources;
            }
            set
            {
                _sources = value;
            }
        }

        public Int16 FrameRate
        {
            get
            {
                return _frameRate;
            }
            set
            {
                _frameRate = value;
            }
        }

        public IPAddress RequestIP
        {
            get
            {
                return _requestIp;
            }
            set
            {
                _requestIp = value;
            }
        }

        /// <summary>
        /// Derived, not stored. For a push stream with a non-null Url it returns only Url.Host,
        /// without scheme, port or path. For any other StreamType, or a null Url, it returns null.
        /// With no setter, XmlSerializer skips it.
        /// </summary>
        public string Server
        {
            get
            {
                string result = null;
                if(_stream == StreamType.PushStream && _url != null)
                {
                    result = _url.Host;
                }
                return result;
            }
        }

        public StreamType Stream
        {
            get
            {
                return _stream;
            }
            set
            {
                _stream = value;
            }
        }

        public Int16 Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        public Int16 Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        #endregion
    }
}
