/*
 * One source of a video stream: stream function, camera MAC, file name and interval.
 */
using Syriren.Core.Types;
using Syriren.Core.Types.RemoteViewing;

namespace Syriren.Core.Interfaces.RemoteViewing
{
    public interface IVideoSource
    {
        StreamFunctionType StreamFunction { get; set; }
        MacAddress CameraMac { get; set; }
        string File { get; set; }
        int Interval { get; set; }
    }
}
