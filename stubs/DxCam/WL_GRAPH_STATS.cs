/*
 * Stand-in for the native video engine's graph statistics structure (DxCam.dll's WL_GRAPH_STATS),
 * filled by the CDxCam stand-in.
 */
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WL_GRAPH_STATS
    {
        public uint u32TickCount;
        public uint u32FrameCount;
        public uint u32KeyFrameCount;
        public uint u32MissedFrameCount;
        public uint u32MaxFrameSize;
        public uint u32FramesInCameraQueue;
        public uint u32TicksAtFirstConnect;
        public uint u32TicksAtCurrentConnect;
        public long s64ByteCount;
    }
}
