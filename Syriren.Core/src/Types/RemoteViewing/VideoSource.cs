/*
 * Describes one input to a video stream: the stream function it serves, a camera MAC address, a
 * file name and an interval. Each is a plain settable value with no checks. Unlike most types
 * here, it neither derives from DataModel nor is marked Serializable.
 */
using Syriren.Core.Interfaces.RemoteViewing;

namespace Syriren.Core.Types.RemoteViewing
{
    public class VideoSource : IVideoSource
    {
        public VideoSource()
        {
            
        }

        #region Fields

        private StreamFunctionType _streamFunction;
        private MacAddress _cameraMac;
        private string _file;
        /// <summary>
        /// Interval is a bare int with no unit given in this class, and it is 0 until set.
        /// </summary>
        private int _interval;

        #endregion

        #region IVideoSource Members

        public StreamFunctionType StreamFunction
        {
            get
            {
                return _streamFunction;
            }
            set
            {
                _streamFunction = value;
            }
        }

        public MacAddress CameraMac
        {
            get
            {
                return _cameraMac;
            }
            set
            {
                _cameraMac = value;
            }
        }

        public string File
        {
            get
            {
                return _file;
            }
            set
            {
                _file = value;
            }
        }

        public int Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                _interval = value;
            }
        }

        #endregion
    }
}
