using System.Runtime.InteropServices;

namespace SyriRen.Evrotec
{
    /// <summary>
    /// One motion detection zone in camera pixels. The five shorts come first, in the order the
    /// camera takes them (SendMotionDetectionRects sends their first 10 bytes as hex).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MDRect
    {
        public short s16RectId;
        public short s16X1;
        public short s16Y1;
        public short s16X2;
        public short s16Y2;
        public byte bHasMotion;
        public byte bIsSelected;

        public int X { get { return s16X1; } }
        public int Y { get { return s16Y1; } }
        public int Width { get { return s16X2 - s16X1; } }
        public int Height { get { return s16Y2 - s16Y1; } }
    }
}
