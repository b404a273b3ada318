/*
 * IP Helper's IP_ADAPTER_INFO (iphlpapi.h), one record of the list GetAdaptersInfo fills.
 */
using System;
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec
{
    /// <summary>
    /// Field order and sizes must match the native record, because Sequential layout marshals in
    /// declaration order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct IPAdapterInfo
    {
        /// <summary>
        /// Points to the next adapter record in the buffer GetAdaptersInfo filled, or is zero on
        /// the last one, so that buffer must stay allocated while the list is walked.
        /// </summary>
        public IntPtr NextPointer;
        public uint ComboIndex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IPConfigConst.MAX_ADAPTER_NAME_LENGTH + 4)] public string AdapterName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IPConfigConst.MAX_ADAPTER_DESCRIPTION_LENGTH + 4)] public string Description;
        public uint AddressLength;
        /// <summary>
        /// Only the first AddressLength bytes are meaningful.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = IPConfigConst.MAX_ADAPTER_ADDRESS_LENGTH)] public byte[] MacAddress;
        public uint Index;
        public uint Type;
        public uint DhcpEnabled;
        public IntPtr CurrentIPAddress;
        /// <summary>
        /// Each list keeps its first entry inline and links the rest through that entry's next
        /// pointer.
        /// </summary>
        public IPAddrString IPAddressList;
        public IPAddrString GatewayList;
        public IPAddrString DhcpServer;
        public int HaveWins;
        public IPAddrString PrimaryWinsServer;
        public IPAddrString SecondaryWinsServer;
        public int LeaseObtained;
        public int LeaseExpires;
    }
}
