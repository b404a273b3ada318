/*
 * Identifies a video stream to end by its URL and stream name.
 */
using System;

namespace Syriren.Core.Interfaces.RemoteViewing
{
    public interface IEndVideoStream
    {
        Uri Url { get; set; }
        string StreamName { get; set; }
    }
}
