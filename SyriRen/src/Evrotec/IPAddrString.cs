/*
 * IP Helper's IP_ADDR_STRING (iphlpapi.h): one entry of a linked list of addresses, as CNetworkInfo copies it.
 */
using System;
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct IPAddrString
    {
        public IntPtr NextPointer;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string IPAddressString;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string IPMaskString;
        public uint Context;
    }
}
