/*
 * Holds two unsigned 16-bit values together as one struct.
 */
namespace SyriRen.Evrotec
{
    public struct u16Pair
    {
        /// <summary>
        /// Each public, mutable field holds 0 to 65535.
        /// </summary>
        public ushort u16x;
        public ushort u16y;

        public u16Pair(ushort x, ushort y)
        {
            u16x = x;
            u16y = y;
        }

    }

}
