/*
 * Carries the settings and outcome of one stream request as event data: target server, stream and
 * function kind, camera MAC, timing and size values, requester IP, a cancel flag, a push URL and a
 * response result. The constructor fills every field in one call. Each property then reads or
 * replaces its field with no check, so handlers may change values such as Canceled or Result after
 * construction.
 */
using System;
using SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService;

namespace SyriRen.Evrotec.RemoteServices
{
    /// <summary>
    /// Derives from EventArgs, so it can serve as the argument type of a standard .NET event
    /// handler.
    /// </summary>
    public class StreamEventArgs : EventArgs
    {
        #region "Public Accessors"
        private string _server;
        private StreamFunctionType _func;
        private string _cameraMac;
        private int _cycleInterval;
        private int _width;
        private int _height;
        private int _dataRate;
        private int _frameRate;
        private string _requestIP;
        private StreamType _stream;
        /// <summary>
        /// Held and returned as given; this class takes no action of its own when it is true.
        /// </summary>
        private bool _canceled;
        private string _pushUrl;
        private ResponseType _result;

        public ResponseType Result
        {
            get { return _result; }
            set { _result = value; }
        }

        public string PushUrl
        {
            get { return _pushUrl; }
            set { _pushUrl = value; }
        }

        public bool Canceled
        {
            get { return _canceled; }
            set { _canceled = value; }
        }

        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }

        public StreamFunctionType Func
        {
            get { return _func; }
            set { _func = value; }
        }

        public StreamType Stream
        {
            get { return _stream; }
            set { _stream = value; }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public string CameraMAC
        {
            get { return _cameraMac; }
            set { _cameraMac = value; }
        }

        public int CycleInterval
        {
            get { return _cycleInterval; }
            set { _cycleInterval = value; }
        }

        public int DataRate
        {
            get { return _dataRate; }
            set { _dataRate = value; }
        }


        public int FrameRate
        {
            get { return _frameRate; }
            set { _frameRate = value; }
        }

        public string RequestIP
        {
            get { return _requestIP; }
            set { _requestIP = value; }
        }
        #endregion



        #region "Public Functions"
        /// <summary>
        /// The four int parameters after cycleInterval come in the order dataRate, frameRate,
        /// width, height, which differs from the property order. All share type int, so a swapped
        /// positional argument still compiles and, for example, stores a width of 640 as the data
        /// rate.
        /// </summary>
        public StreamEventArgs(
                ResponseType result,
                string server,
                StreamType streamType,
                StreamFunctionType func,
                string cameraMac,
                int cycleInterval,
                int dataRate,
                int frameRate,
                int width,
                int height,
                string requestIP,
                bool canceled,
                string pushUrl)
        {
            // Each argument is stored exactly as passed; null strings and zero or negative ints
            // are accepted without checks.
            _result = result;
            _server = server;
            _stream = streamType;
            _func = func;
            _cameraMac = cameraMac;
            _cycleInterval = cycleInterval;
            _dataRate = dataRate;
            _frameRate = frameRate;
            _width = width;
            _height = height;
            _requestIP = requestIP;
            _canceled = canceled;
            _pushUrl = pushUrl;
        }
        #endregion
    }
}
