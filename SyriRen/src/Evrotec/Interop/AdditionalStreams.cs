/*
 * Packed sequential layout of bitrate, width and height as three unsigned 32-bit fields, 12 bytes
 * with no padding, for extra stream settings passed through interop.
 */
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AdditionalStreams
    {
        public uint u32Bitrate;
        public uint u32Width;
        public uint u32Height;

        public AdditionalStreams(uint Bitrate, uint Width, uint Height)
        {
            u32Bitrate = Bitrate;
            u32Width = Width;
            u32Height = Height;
        }
    }
}
