using System;
using Syriren.Core.Types.RemoteViewing;

namespace SyriRen.Evrotec
{
    /// <summary>
    /// Raised when the remote viewing stream starts, changes or stops: its type and its format.
    /// </summary>
    public class StreamingStatusEventArgs : EventArgs
    {
        public StreamingStatusEventArgs(StreamType typeOfStream, StreamFunctionType formatOfStream)
        {
            TypeOfStream = typeOfStream;
            FormatOfStream = formatOfStream;
        }

        public StreamType TypeOfStream { get; private set; }

        public StreamFunctionType FormatOfStream { get; private set; }
    }
}
