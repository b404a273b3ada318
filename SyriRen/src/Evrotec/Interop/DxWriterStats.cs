/*
 * Statistics block for a video writer, laid out to be copied field by field to or from native
 * memory.
 */
using System;

namespace SyriRen.Evrotec.Interop
{
    /// <summary>
    /// Pack = 1 removes padding, so the struct is 68 bytes instead of 72. The field order and
    /// widths must match the native layout.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct DxWriterStats
    {
        public ulong u64SampleCount;
        public ulong u64DroppedSampleCount;
        public ulong u64DroppedByteCount;
        public UInt32 u32CurrentBitrate;
        public UInt32 u32AverageBitrate;
        public UInt32 u32ExpectedBitrate;
        public UInt32 u32CurrentSampleRate;
        public UInt32 u32AverageSampleRate;
        public UInt32 u32ExpectedSampleRate;
        public ulong u64BytesWritten_Cum;
        public ulong u64BytesWritten_CumPrev;
        public UInt32 u32BytesWritten_Delta;
    };
}
