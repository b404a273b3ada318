/*
 * Exposes CamMaintenance.dll to managed code as static P/Invoke declarations, all Cdecl with exact
 * entry names. They cover powerline adapter discovery and statistics, passwords, firmware logging
 * and network tests, a DHCP server, Winsock setup and network-adapter queries. Input strings go
 * out as ANSI LPStr except one UTF-16 file name; string results come back as BSTR out parameters,
 * and raw buffers pass as caller-supplied IntPtr. CInitComplete calls CamMaintenanceLocksInit and
 * then WinSockInit at startup. Two managed helpers sit on top: a locked USB-cable check, and a WMI
 * routine that enables or disables a matching USB network adapter.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;
using Syriren.Core.Attributes;
using System.Management;

namespace SyriRen.Evrotec.Interop
{
  public class CCamMaint
  {
    /// <summary>
    /// Backed by int, so it marshals as a 32-bit value in the out parameters below. Each member
    /// carries a Description with a key and a text; the texts run Error, Offline, Bad, Poor, Good,
    /// Excellent for -1 through 4. A member's text can therefore differ from its name, e.g. Fair
    /// (1) carries Bad and VeryGood (3) carries Good.
    /// </summary>
    public enum PowerlinePerformance : int
    {
      [Description("PowerlinePerformance_Description_Error", "Error")]
      Error = -1,
      [Description("PowerlinePerformance_Description_0_Offline", "Offline")]
      Offline = 0,
      [Description("PowerlinePerformance_Description_1_Bad", "Bad")]
      Fair = 1,
      [Description("PowerlinePerformance_Description_2_Poor", "Poor")]
      Good = 2,
      [Description("PowerlinePerformance_Description_3_Good", "Good")]
      VeryGood = 3,
      [Description("PowerlinePerformance_Description_4_Excellent", "Excellent")]
      Excellent = 4,
    }

    /// <summary>
    /// ExactSpelling stops the runtime from probing A/W-suffixed names. As in every declaration
    /// here, bool returns and parameters marshal by default as a 4-byte Win32 BOOL. Both strings
    /// are sent as ANSI, null-terminated copies.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling=true, EntryPoint="StartFirmwareLog", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool StartFirmwareLog([MarshalAs(UnmanagedType.LPStr)] string strMac, [MarshalAs(UnmanagedType.LPStr)] string strIpAddr);

    [DllImport("CamMaintenance.dll", ExactSpelling=true, EntryPoint="StopFirmwareLog", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool StopFirmwareLog([MarshalAs(UnmanagedType.LPStr)] string strMac, [MarshalAs(UnmanagedType.LPStr)] string strIpAddr);

    /// <summary>
    /// The test duration goes in as unsigned 32-bit milliseconds; the measured value comes back in
    /// s32ResultKbps beside the BOOL status.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling=true, EntryPoint="BwTestBandwidth", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool BwTestBandwidth([MarshalAs(UnmanagedType.LPStr)] string strIpAddr, UInt32 u32DurationMsec, out Int32 s32ResultKbps);

    /// <summary>
    /// Returns an Int32 status and reports two counts through out parameters.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling=true, EntryPoint="IntellonApi_Init", CallingConvention = CallingConvention.Cdecl)]
    public static extern Int32 IntellonApi_Init( out Int32 UsbNum, out int EthNum );

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "SendPasswordChangeCmdToCameras", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool SendPasswordChangeCmdToCameras();

    /// <summary>
    /// Only a raw pointer crosses the boundary, so the caller supplies the buffer behind it and
    /// must keep it valid for the call.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling=true, EntryPoint="SetIntellonPassword_LocalDevice", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool SetIntellonPassword_LocalDevice( IntPtr EncryptedValue );

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "ResetIntellon_LocalDevice", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ResetIntellon_LocalDevice();

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "IntellonApi_Close", CallingConvention = CallingConvention.Cdecl)]
    public static extern void IntellonApi_Close();

    /// <summary>
    /// Takes no arguments and reports only a BOOL.
    /// </summary>
    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetNetworkStats", CallingConvention = CallingConvention.Cdecl )]
    public static extern bool GetNetworkStats();

    /// <summary>
    /// For every BStr out parameter here, the marshaler converts the native BSTR to a managed
    /// string and frees it. Quality comes back as the int-backed PowerlinePerformance, and
    /// bWantQuality goes in as a BOOL.
    /// </summary>
    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetNextDeviceStats", CallingConvention = CallingConvention.Cdecl )]
    public static extern void GetNextDeviceStats( [MarshalAs( UnmanagedType.BStr )] out string strMacAddress, out double fRate, bool bWantQuality, out PowerlinePerformance s32Quality);

    /// <summary>
    /// Device type is returned as CCamera.HomePlugDeviceType, so that enum's underlying size has to
    /// match the native value written into it.
    /// </summary>
    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetNextDeviceDetailStats", CallingConvention = CallingConvention.Cdecl )]
    public static extern void GetNextDeviceDetailStats( [MarshalAs( UnmanagedType.BStr )] out string strMacAddress, out double fRate, out CCamera.HomePlugDeviceType strType, [MarshalAs( UnmanagedType.BStr )] out string strVersion, out PowerlinePerformance s32Quality );

    /// <summary>
    /// The MAC address goes in as ANSI; type and version come back the same way as in the call
    /// above.
    /// </summary>
    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetRemoteDeviceInfo", CallingConvention = CallingConvention.Cdecl )]
    public static extern bool GetRemoteDeviceInfo( [MarshalAs( UnmanagedType.LPStr )] string strMacAddress, out CCamera.HomePlugDeviceType strType, [MarshalAs( UnmanagedType.BStr )] out string strVersion );

    /// <summary>
    /// bRamCheck goes in as a BOOL flag, and NEK is a caller-provided buffer pointer.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetCurrentNEK", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool GetCurrentNEK( bool bRamCheck, IntPtr NEK );

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetNumPlcDevices", CallingConvention = CallingConvention.Cdecl)]
    public static extern int GetNumPlcDevices();

    /// <summary>
    /// Takes an adapter number plus two caller-provided buffer pointers.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetMacAddresses", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool GetMacAddresses(int s32AdapterNum, IntPtr NicMac, IntPtr PlMac);

    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetWiUsbMacAddress", CallingConvention = CallingConvention.Cdecl )]
    public static extern bool GetWiUsbMacAddress( IntPtr PlMac );

    /// <summary>
    /// Mixes both styles used here: two raw buffer pointers in, two BSTR strings out.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetActivateDeviceInfo", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool GetActivateDeviceInfo(IntPtr NicMac, IntPtr LocalMac, [MarshalAs(UnmanagedType.BStr)] out string strType, [MarshalAs(UnmanagedType.BStr)] out string strVersion);

    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetActivateTurboVersion", CallingConvention = CallingConvention.Cdecl )]
    public static extern bool GetActivateTurboVersion([MarshalAs(UnmanagedType.BStr)] out string strVersion);

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "IsActiveLocalDeviceTurbo", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool IsActiveLocalDeviceTurbo();

    /// <summary>
    /// The active local adapter can be chosen by number here or by an int type code in the next
    /// declaration.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "SetActivateLocalByNo", CallingConvention = CallingConvention.Cdecl)]
    public static extern void SetActivateLocalByNo(int AdapterNo);

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "SetActivateLocalByType", CallingConvention = CallingConvention.Cdecl)]
    public static extern void SetActivateLocalByType(int AdapterType);

    /// <summary>
    /// Returns nothing directly; both counts come back through out ints.
    /// </summary>
    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetPlcDeviceNum", CallingConvention = CallingConvention.Cdecl )]
    public static extern void GetPlcDeviceNum(out int USBNum, out int PowerBridgeNum);

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetMultiAdaptersWarningMsg", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool GetMultiAdaptersWarningMsg([MarshalAs(UnmanagedType.BStr)] out string strMsg);

    /// <summary>
    /// GetFwTestLocalIP returns nothing, while each Fw*Test that follows reports its outcome only
    /// as a BOOL.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetFwTestLocalIP", CallingConvention = CallingConvention.Cdecl)]
    public static extern void GetFwTestLocalIP();

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "FwDhcp67Test", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool FwDhcp67Test();

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "FwDhcp68Test", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool FwDhcp68Test();

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "FwUdpBTest", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool FwUdpBTest();

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "FwUdpPTest", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool FwUdpPTest();

    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "FwUpnpTest", CallingConvention = CallingConvention.Cdecl )]
    public static extern bool FwUpnpTest();

    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "FwTcpTest", CallingConvention = CallingConvention.Cdecl )]
    public static extern bool FwTcpTest();

    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "FwXmppTest", CallingConvention = CallingConvention.Cdecl )]
    public static extern bool FwXmppTest();

    /// <summary>
    /// CInitComplete calls this after CamMaintenanceLocksInit and logs a false result.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "WinSockInit", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool WinSockInit();

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "WinSockClose", CallingConvention = CallingConvention.Cdecl)]
    public static extern void WinSockClose();

    /// <summary>
    /// The adapter name goes in as an ANSI string.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "IsIntellonUSB", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool IsIntellonUSB([MarshalAs(UnmanagedType.LPStr)] string AdapterName);

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetNetAdapter169Num", CallingConvention = CallingConvention.Cdecl)]
    public static extern int GetNetAdapter169Num();

    /// <summary>
    /// Returns six BSTR strings and two int counts in a single call, with a BOOL status.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "DhcpGetNetInfo", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool DhcpGetNetInfo([MarshalAs(UnmanagedType.BStr)] out string DhcpPreIP, [MarshalAs(UnmanagedType.BStr)] out string UsbMac, [MarshalAs(UnmanagedType.BStr)] out string UsbIP172, [MarshalAs(UnmanagedType.BStr)] out string UsbIP169, [MarshalAs(UnmanagedType.BStr)] out string UsbMask172, [MarshalAs(UnmanagedType.BStr)] out string UsbMask169, out int IPNum, out int UsbNum);

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "DhcpGetManualIp", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool DhcpGetManualIp([MarshalAs(UnmanagedType.LPStr)] string strMAC, [MarshalAs(UnmanagedType.BStr)] out string ManualIP);

    /// <summary>
    /// Looks up by an ANSI MAC string and returns the address as a BSTR.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "DhcpGetIpFromLeaseTable", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool DhcpGetIpFromLeaseTable([MarshalAs(UnmanagedType.LPStr)] string strMAC, [MarshalAs(UnmanagedType.BStr)] out string IP);

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "IsDhcpServerStart", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool IsDhcpServerStart();

    /// <summary>
    /// The bind address goes in as ANSI; IsDhcpServerStart, DhcpServerStart and DhcpServerStop
    /// together query, start and stop the server.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "DhcpServerStart", CallingConvention = CallingConvention.Cdecl)]
    public static extern void DhcpServerStart([MarshalAs(UnmanagedType.LPStr)] string strBindIP);

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "DhcpServerStop", CallingConvention = CallingConvention.Cdecl)]
    public static extern void DhcpServerStop();

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "SetTestInternetServer", CallingConvention = CallingConvention.Cdecl)]
    public static extern void SetTestInternetServer([MarshalAs(UnmanagedType.LPStr)] string serverName);

    /// <summary>
    /// Called first in CInitComplete, before WinSockInit.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "CamMaintenanceLocksInit", CallingConvention = CallingConvention.Cdecl)]
    public static extern void CamMaintenanceLocksInit();

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "CamMaintenanceLocksClear", CallingConvention = CallingConvention.Cdecl)]
    public static extern void CamMaintenanceLocksClear();

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "DhcpClearLeaseDb", CallingConvention = CallingConvention.Cdecl)]
    public static extern void DhcpClearLeaseDb();

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "DhcpRenewUsb", CallingConvention = CallingConvention.Cdecl)]
    public static extern void DhcpRenewUsb();

    /// <summary>
    /// Sends an ANSI IP string and returns a MAC string as a BSTR.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "DhcpSendArp", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool DhcpSendArp([MarshalAs(UnmanagedType.LPStr)] string Ip, [MarshalAs(UnmanagedType.BStr)] out string Mac);

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetThirdNetInfo", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool GetThirdNetInfo([MarshalAs(UnmanagedType.BStr)] out string ThirdMac, [MarshalAs(UnmanagedType.BStr)] out string ThirdIP, [MarshalAs(UnmanagedType.BStr)] out string ThirdMask);

    /// <summary>
    /// Reports USB adapter state through five outputs; CheckUsbCableConnected pairs it with
    /// ReleaseDeviceInfo under a lock.
    /// </summary>
    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetWiUsbInfo", CallingConvention = CallingConvention.Cdecl )]
    public static extern bool GetWiUsbInfo( [MarshalAs( UnmanagedType.BStr )] out string strMac, out bool bAdapterEnabled, out bool bCableConnected, out Int32 s32NumEnabledAdapters, out Int32 s32IndexToEnable );

    /// <summary>
    /// Takes an adapter index and a BOOL flag.
    /// </summary>
    [DllImport( "CamMaintenance.dll", ExactSpelling = true, EntryPoint = "ManageNetApapter", CallingConvention = CallingConvention.Cdecl )]
    public static extern bool ManageNetApapter( Int32 s32IndexToEnable, bool bEnable );

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "ReleaseDeviceInfo", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ReleaseDeviceInfo();

    /// <summary>
    /// The only input string in this class marshaled as UTF-16 (LPWStr) rather than ANSI.
    /// </summary>
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetAdapterDiagInfo", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool GetAdapterDiagInfo( [MarshalAs( UnmanagedType.LPWStr )] string filename);

    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetUSBAdapterName", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool GetUSBAdapterName([MarshalAs(UnmanagedType.BStr)] out string AdapterName);
    
    [DllImport("CamMaintenance.dll", ExactSpelling = true, EntryPoint = "GetLocalIPForInternet", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool GetLocalIPForInternet([MarshalAs(UnmanagedType.BStr)] out string LocalIP);


    /// <summary>
    /// Private and static, so every caller of CheckUsbCableConnected shares it and only one thread
    /// at a time runs the query-and-release pair below.
    /// </summary>
    private static object m_Lock_UsbCableConnected = new object();

    /// <summary>
    /// The answer is the cable-connected flag that GetWiUsbInfo writes; the other outputs are
    /// filled but not passed on.
    /// </summary>
    public static bool CheckUsbCableConnected()
    {
      lock( m_Lock_UsbCableConnected )
      {
        string strMacAddr = null;
        bool bAdapterEnabled = false;
        bool bCableConnected = false;
        int s32NumEnabledAdapters = 0;
        int s32IndexToEnable = -1;
        bool bRetVal = SyriRen.Evrotec.Interop.CCamMaint.GetWiUsbInfo(
                                                                        out strMacAddr,
                                                                        out bAdapterEnabled,
                                                                        out bCableConnected,
                                                                        out s32NumEnabledAdapters,
                                                                        out s32IndexToEnable);
        // Runs inside the lock straight after the query, so one thread's release cannot land
        // between another thread's query and release.
        SyriRen.Evrotec.Interop.CCamMaint.ReleaseDeviceInfo();

        return bCableConnected;
      }
    }

    /// <summary>
    /// Walks the WMI Win32_NetworkAdapter instances and finds the first whose PNPDeviceID starts
    /// with a fixed USB device prefix. It invokes Enable or Disable on that adapter and returns
    /// true only when WMI reports returnValue 0. It returns false, with a log entry, when nothing
    /// matched, the method failed or any exception occurred.
    /// </summary>
    public static bool EnableUSB_Vista_UsingWMI(bool bEnable)
    {
      // On earlier Windows this logs an error yet returns true, so callers go on as if it had
      // succeeded. The Enable and Disable methods of Win32_NetworkAdapter are only provided from
      // Vista on.
      if( ! SyriRen.Interop.UAC.IsVistaOrLater )
      {
        G.MsgToEventLog( string.Format(CultureInfo.InvariantCulture, "Tried to run EnableUSB_Vista_UsingWMI on non-Vista system"), true );
        return true;
      }

      try
      {
        // The class, the collection and each adapter sit in using blocks, so their WMI objects are
        // disposed on every exit, including the early returns from inside the loop.
        using( ManagementClass adapter_class = new ManagementClass( "Win32_NetworkAdapter" ) )

        using( ManagementObjectCollection adapter_collection = adapter_class.GetInstances() )

        foreach( ManagementObject adapter in adapter_collection )
        using( adapter )
        {
          // Adapters with no PNPDeviceID give null here and are skipped.
          string strPnpDeviceID = (string)adapter.GetPropertyValue("PNPDeviceID");

          if( strPnpDeviceID != null )
          {
            // A case-insensitive prefix test: any ID that begins with this text matches, whatever
            // follows it.
            if( strPnpDeviceID.StartsWith( "USB\\VID_09E1&PID_5121", true, CultureInfo.InvariantCulture ) )
            {
              ManagementBaseObject result = null;
              if( bEnable)
              {
                // Both methods take no input parameters, hence the nulls.
                result = adapter.InvokeMethod("Enable", null, null);
              }
              else
              {
                result = adapter.InvokeMethod("Disable", null, null);
              }

              // A returnValue of 0 means success; any other value is logged as it is. If the
              // property is missing or not a uint, the cast throws and the catch below returns
              // false.
              uint retVal = (uint)result["returnValue"];
              if( retVal == 0 )
              {
                if( bEnable) G.MsgToEventLog( string.Format(CultureInfo.InvariantCulture, "Enable USB {0} succeeded", strPnpDeviceID), false );
                else G.MsgToEventLog( string.Format(CultureInfo.InvariantCulture, "Disable USB {0} succeeded", strPnpDeviceID), false );
                // Returns on the first matching adapter, so any later match is left untouched.
                return true;
              }
              else
              {
                if( bEnable ) G.MsgToEventLog( string.Format(CultureInfo.InvariantCulture, "Enable USB {0} failed, return value {1}", strPnpDeviceID, retVal), true );
                else G.MsgToEventLog( string.Format(CultureInfo.InvariantCulture, "Disable USB {0} failed, return value {1}", strPnpDeviceID, retVal), true );
                return false;
              }
            }
          }
        }
        
        // Reached only when no adapter's ID matched the prefix.
        G.MsgToEventLog( string.Format(CultureInfo.InvariantCulture, "EnableUSB_Vista_UsingWMI couldn't find adapter"), true );
        return false;
      }
      catch (System.Exception ex)
      {
        // An exception from WMI access, enumeration or the cast is logged with its full text and
        // reported as false.
        G.MsgToEventLog( string.Format(CultureInfo.InvariantCulture, "Enable network adapter, unexpected exception in EnableUSB_Vista_UsingWMI.  {0}", ex), true );
        return false;
      }
    }

  }
}
