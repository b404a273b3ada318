// Stand-in for the SENS interfaces of the SensEvents COM interop assembly (System Event Notification Service,
// sensevts.tlb): ISensLogon, ISensLogon2, ISensNetwork, ISensOnNow and the SENS_QOCINFO structure.
using System.Runtime.InteropServices;

namespace SensEvents
{
    [ComImport, Guid("D597BAB3-5B9F-11D1-8DD2-00AA004ABD5E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISensLogon
    {
        [DispId(1)] void Logon([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName);
        [DispId(2)] void Logoff([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName);
        [DispId(3)] void StartShell([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName);
        [DispId(4)] void DisplayLock([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName);
        [DispId(5)] void DisplayUnlock([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName);
        [DispId(6)] void StartScreenSaver([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName);
        [DispId(7)] void StopScreenSaver([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName);
    }

    [ComImport, Guid("D597BAB4-5B9F-11D1-8DD2-00AA004ABD5E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISensLogon2
    {
        [DispId(1)] void Logon([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName, [In] uint dwSessionId);
        [DispId(2)] void Logoff([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName, [In] uint dwSessionId);
        [DispId(3)] void SessionDisconnect([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName, [In] uint dwSessionId);
        [DispId(4)] void SessionReconnect([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName, [In] uint dwSessionId);
        [DispId(5)] void PostShell([In, MarshalAs(UnmanagedType.BStr)] string bstrUserName, [In] uint dwSessionId);
    }

    [ComImport, Guid("D597BAB1-5B9F-11D1-8DD2-00AA004ABD5E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISensNetwork
    {
        [DispId(1)] void ConnectionMade([In, MarshalAs(UnmanagedType.BStr)] string bstrConnection, [In] uint ulType, [In] ref SENS_QOCINFO lpQOCInfo);
        [DispId(2)] void ConnectionMadeNoQOCInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrConnection, [In] uint ulType);
        [DispId(3)] void ConnectionLost([In, MarshalAs(UnmanagedType.BStr)] string bstrConnection, [In] uint ulType);
        [DispId(4)] void DestinationReachable([In, MarshalAs(UnmanagedType.BStr)] string bstrDestination, [In, MarshalAs(UnmanagedType.BStr)] string bstrConnection, [In] uint ulType, [In] ref SENS_QOCINFO lpQOCInfo);
        [DispId(5)] void DestinationReachableNoQOCInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrDestination, [In, MarshalAs(UnmanagedType.BStr)] string bstrConnection, [In] uint ulType);
    }

    [ComImport, Guid("D597BAB2-5B9F-11D1-8DD2-00AA004ABD5E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISensOnNow
    {
        [DispId(1)] void OnACPower();
        [DispId(2)] void OnBatteryPower([In] uint dwBatteryLifePercent);
        [DispId(3)] void BatteryLow([In] uint dwBatteryLifePercent);
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct SENS_QOCINFO
    {
        public uint dwSize;
        public uint dwFlags;
        public uint dwOutSpeed;
        public uint dwInSpeed;
    }
}
