/*
 * IP Helper's IP_ADAPTER_INDEX_MAP (ipexport.h), taken by IpReleaseAddress / IpRenewAddress.
 */
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct IPAdapterIndexMap
    {
        public int Index;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IPConfigConst.MAX_ADAPTER_NAME)] public string Name;
    }
}
