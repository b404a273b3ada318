/*
 * Describes a video stream: name, the sources it draws from, URL, time limit, data and frame
 * rates, requesting address, stream type and picture size.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Syriren.Core.Types.RemoteViewing;

namespace Syriren.Core.Interfaces.RemoteViewing
{
    public interface IVideoStream
    {
        string StreamName { get; set; }
        List<IVideoSource> Sources { get; set; }
        Uri Url { get; set; }
        TimeSpan TimeLimit { get; set; }
        int DataRate { get; set; }
        short FrameRate { get; set; }
        IPAddress RequestIP { get; set; }
        StreamType Stream { get; set; }
        /// <summary>
        /// Width and Height are 16-bit values, like FrameRate.
        /// </summary>
        short Width { get; set; }
        short Height { get; set; }
    }
}
