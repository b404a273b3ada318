/*
 * IP Helper's FIXED_INFO (iphlpapi.h), filled by GetNetworkParams.
 */
using System;
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec
{
    /// <summary>
    /// Sequential layout marshals fields in declaration order, so order and sizes must match the
    /// native structure; with Ansi, each SizeConst is a byte count that includes the terminator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct FixedInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IPConfigConst.MAX_HOSTNAME_LEN + 4)] public string HostName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IPConfigConst.MAX_DOMAIN_NAME_LEN + 4)] public string DomainName;
        public IntPtr CurrentDnsServer;
        /// <summary>
        /// Holds the first DNS server inline; further servers are reached through its own next
        /// pointer.
        /// </summary>
        public IPAddrString DnsServerList;
        public uint NodeType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IPConfigConst.MAX_SCOPE_ID_LEN + 4)] public string ScopeId;
        public uint EnableRouting;
        public uint EnableProxy;
        public uint EnableDns;
    }
}
