/*
 * Reports that a stream ended, naming it by stream name, stream type and URL.
 */
using System;
using Syriren.Core.Types.RemoteViewing;

namespace Syriren.Core.Interfaces.RemoteViewing
{
    public interface IVideoStreamEnded
    {
        string StreamName { get; set; }
        StreamType Stream { get; set; }
        Uri Url { get; set; }
    }
}
