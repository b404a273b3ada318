/*
 * A video length, with DurationValid telling whether Duration holds a usable value.
 */
using System;

namespace Syriren.Core.Interfaces.RemoteViewing
{
    public interface IVideoDuration
    {
        bool DurationValid { get; set; }
        TimeSpan Duration { get; set; }
    }
}
