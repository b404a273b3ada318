/*
 * Finds the network adapter whose hardware address matches strMacAddress and copies its DHCP flag,
 * first IP address, subnet mask and description into ai. It uses the IP Helper two-call pattern: a
 * call with a null buffer reports the needed size in s32OutBufLen, and a second call fills a
 * buffer of that size. The raw bytes are copied into FixedInfo and IPAdapterInfo through
 * MemoryCopier, and the adapter records are walked as a linked list through NextPointer. A failing
 * call is reported through G.MsgToEventLog and the method returns with ai unchanged; ai also stays
 * unchanged when no adapter matches.
 */
using System;
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec
{
    public class CNetworkInfo
    {
        public static void GetAdapterInfo(string strMacAddress, out FixedInfo PFixedInfo, ref CIntellonUtils.IntellonAdapterInfo ai)
        {
            IPAdapterInfo PIPAdapterInfo;

            PIPAdapterInfo = new IPAdapterInfo();
            // PFixedInfo is an out parameter, so it is assigned here, before any return path.
            PFixedInfo = new FixedInfo();

            int s32CallStatus;
            int s32OutBufLen = 0;

            s32CallStatus = Iphlpapi.GetNetworkParams(null, ref s32OutBufLen);

            // The first call only asks for the required buffer size
            switch (s32CallStatus)
            {
                // A null buffer makes the call report ERROR_BUFFER_OVERFLOW along with the
                // required size; success is accepted as well, and both cases go on to allocate
                // that many bytes.
                case IPConfigConst.ERROR_SUCCESS:
                case IPConfigConst.ERROR_BUFFER_OVERFLOW:
                    {
                        byte[] OutBuf = new byte[s32OutBufLen];
                        GCHandle hParamsBuf = GCHandle.Alloc(OutBuf, GCHandleType.Pinned);
                        try
                        {
                        s32CallStatus = Iphlpapi.GetNetworkParams(OutBuf, ref s32OutBufLen);
                        if (s32CallStatus != 0)
                        {
                            G.MsgToEventLog("Error invoking GetNetworkParams() (2) : " + s32CallStatus, true);
                            return;
                        }

                        // Only the fixed-size head of the buffer is copied into the structure;
                        // further entries stay in OutBuf and are reached through pointers.
                        MemoryCopier.ByteArray_To_FixedInfo(ref PFixedInfo, OutBuf, Marshal.SizeOf(PFixedInfo));

                        IPAddrString PIPAddr = new IPAddrString();

                        IntPtr pTemp;

                        pTemp = PFixedInfo.DnsServerList.NextPointer;
                        while (pTemp.ToInt32() != 0)
                        {
                            MemoryCopier.IntPtr_To_IPAddrString(ref PIPAddr, pTemp, Marshal.SizeOf(PIPAddr));

                            pTemp = PIPAddr.NextPointer;
                        }
                        }
                        finally
                        {
                            hParamsBuf.Free();
                        }

                        s32CallStatus = Iphlpapi.GetAdaptersInfo(null, ref s32OutBufLen);

                        switch (s32CallStatus)
                        {
                            case IPConfigConst.ERROR_SUCCESS:
                            case IPConfigConst.ERROR_BUFFER_OVERFLOW:
                                {
                                    OutBuf = new byte[s32OutBufLen];
                                    GCHandle hOutBuf = GCHandle.Alloc(OutBuf, GCHandleType.Pinned);
                                    try
                                    {
                                    s32CallStatus = Iphlpapi.GetAdaptersInfo(OutBuf, ref s32OutBufLen);
                                    if (s32CallStatus != 0)
                                    {
                                        G.MsgToEventLog("Error invoking GetAdaptersInfo() (2) : " + s32CallStatus, true);
                                        return;
                                    }

                                    // The first adapter record sits at the start of the buffer;
                                    // later ones are reached by following NextPointer.
                                    MemoryCopier.ByteArray_To_IPAdapterInfo(ref PIPAdapterInfo, OutBuf, Marshal.SizeOf(PIPAdapterInfo));

                                    IntPtr pNext;

                                    do
                                    {
                                        // Compare this adapter's MAC address with the one requested

                                        string strTemp = G.BinArray2String(PIPAdapterInfo.MacAddress, 6);

                                        // Exact, case-sensitive string comparison, so
                                        // strMacAddress must be in the same format that
                                        // G.BinArray2String produces for the first six address
                                        // bytes.
                                        if (strTemp == strMacAddress)
                                        {
                                            if (PIPAdapterInfo.DhcpEnabled != 0)
                                                ai.bDHCPEnabled = true;
                                            else
                                                ai.bDHCPEnabled = false;
                                            // Only the adapter's first address is taken, the one
                                            // held inline in IPAddressList; further addresses
                                            // linked from it are not read.
                                            ai.strIpAddress = PIPAdapterInfo.IPAddressList.IPAddressString;
                                            ai.strIpSubnet = PIPAdapterInfo.IPAddressList.IPMaskString;
                                            ai.strDescription = PIPAdapterInfo.Description;
                                            return;
                                        }

                                        pNext = PIPAdapterInfo.NextPointer;
                                        // The do-while examines the current record before
                                        // advancing and stops when NextPointer is zero, the end of
                                        // the list.
                                        if (pNext.ToInt32() != 0)
                                            MemoryCopier.IntPtr_To_IPAdapterInfo(ref PIPAdapterInfo, pNext, Marshal.SizeOf(PIPAdapterInfo));
                                    }
                                    while (pNext.ToInt32() != 0);
                                    }
                                    finally
                                    {
                                        hOutBuf.Free();
                                    }
                                }
                                break;
                            default:
                                G.MsgToEventLog("Error invoking GetAdaptersInfo() (1) : " + s32CallStatus, true);
                                break;
                        }
                    }
                    break;
                default:
                    G.MsgToEventLog("Error invoking GetNetworkParams() (1) : " + s32CallStatus, true);
                    break;
            }
        }
    }

    /// <summary>
    /// Length limits matching the IP Helper structure layouts, and the Win32 status codes these
    /// calls return.
    /// </summary>
    public class IPConfigConst
    {
        public const int MAX_ADAPTER_NAME = 128;
        public const int MAX_HOSTNAME_LEN = 128;
        public const int MAX_DOMAIN_NAME_LEN = 128;
        public const int MAX_SCOPE_ID_LEN = 256;

        public const int MAX_ADAPTER_DESCRIPTION_LENGTH = 128;
        public const int MAX_ADAPTER_NAME_LENGTH = 256;
        public const int MAX_ADAPTER_ADDRESS_LENGTH = 8;

        public const int DEFAULT_MINIMUM_ENTITIES = 32;
        public const int ERROR_BUFFER_OVERFLOW = 111;
        public const int ERROR_INSUFFICIENT_BUFFER = 122;
        public const int ERROR_SUCCESS = 0;
    }

    /// <summary>
    /// P/Invoke declarations for IP Helper functions; each buffer call takes its length by
    /// reference and, when the buffer is too small, writes back the size it needs.
    /// </summary>
    public class Iphlpapi
    {
        [DllImport("Iphlpapi.dll", ExactSpelling = true)]
        public static extern int GetNetworkParams(byte[] PFixedInfoBuffer,
                                                  ref int size);

        [DllImport("Iphlpapi.dll", ExactSpelling = true)]
        public static extern int GetAdaptersInfo(byte[] PAdapterInfoBuffer,
                                                 ref int size);

        [DllImport("Iphlpapi.dll", ExactSpelling = true)]
        public static extern int GetInterfaceInfo(byte[] PIfTableBuffer,
                                                  ref int size);

        [DllImport("Iphlpapi.dll", ExactSpelling = true)]
        public static extern int IpReleaseAddress(ref IPAdapterIndexMap AdapterInfo);

        [DllImport("Iphlpapi.dll", ExactSpelling = true)]
        public static extern int IpRenewAddress(ref IPAdapterIndexMap AdapterInfo);
    }

}
