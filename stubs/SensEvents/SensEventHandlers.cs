// Stand-in for the event delegates of the SensEvents COM interop assembly (tlbimp: one per method of
// ISensLogon, ISensNetwork and ISensOnNow) and the ISensLogon_Event / ISensOnNow_Event source interfaces,
// whose add_/remove_ methods the event providers implement.
using System.Runtime.InteropServices;

namespace SensEvents
{
    public delegate void ISensLogon_LogonEventHandler(string bstrUserName);
    public delegate void ISensLogon_LogoffEventHandler(string bstrUserName);
    public delegate void ISensLogon_StartShellEventHandler(string bstrUserName);
    public delegate void ISensLogon_DisplayLockEventHandler(string bstrUserName);
    public delegate void ISensLogon_DisplayUnlockEventHandler(string bstrUserName);
    public delegate void ISensLogon_StartScreenSaverEventHandler(string bstrUserName);
    public delegate void ISensLogon_StopScreenSaverEventHandler(string bstrUserName);

    public delegate void ISensNetwork_ConnectionMadeEventHandler(string bstrConnection, uint ulType, ref SENS_QOCINFO lpQOCInfo);
    public delegate void ISensNetwork_ConnectionMadeNoQOCInfoEventHandler(string bstrConnection, uint ulType);
    public delegate void ISensNetwork_ConnectionLostEventHandler(string bstrConnection, uint ulType);
    public delegate void ISensNetwork_DestinationReachableEventHandler(string bstrDestination, string bstrConnection, uint ulType, ref SENS_QOCINFO lpQOCInfo);
    public delegate void ISensNetwork_DestinationReachableNoQOCInfoEventHandler(string bstrDestination, string bstrConnection, uint ulType);

    public delegate void ISensOnNow_OnACPowerEventHandler();
    public delegate void ISensOnNow_OnBatteryPowerEventHandler(uint dwBatteryLifePercent);
    public delegate void ISensOnNow_BatteryLowEventHandler(uint dwBatteryLifePercent);

    [ComVisible(false), ComEventInterface(typeof(ISensLogon), typeof(ISensLogon_EventProvider))]
    public interface ISensLogon_Event
    {
        void add_Logon(ISensLogon_LogonEventHandler handler);
        void remove_Logon(ISensLogon_LogonEventHandler handler);
        void add_Logoff(ISensLogon_LogoffEventHandler handler);
        void remove_Logoff(ISensLogon_LogoffEventHandler handler);
        void add_StartShell(ISensLogon_StartShellEventHandler handler);
        void remove_StartShell(ISensLogon_StartShellEventHandler handler);
        void add_DisplayLock(ISensLogon_DisplayLockEventHandler handler);
        void remove_DisplayLock(ISensLogon_DisplayLockEventHandler handler);
        void add_DisplayUnlock(ISensLogon_DisplayUnlockEventHandler handler);
        void remove_DisplayUnlock(ISensLogon_DisplayUnlockEventHandler handler);
        void add_StartScreenSaver(ISensLogon_StartScreenSaverEventHandler handler);
        void remove_StartScreenSaver(ISensLogon_StartScreenSaverEventHandler handler);
        void add_StopScreenSaver(ISensLogon_StopScreenSaverEventHandler handler);
        void remove_StopScreenSaver(ISensLogon_StopScreenSaverEventHandler handler);
    }

    [ComVisible(false), ComEventInterface(typeof(ISensOnNow), typeof(ISensOnNow_EventProvider))]
    public interface ISensOnNow_Event
    {
        void add_OnACPower(ISensOnNow_OnACPowerEventHandler handler);
        void remove_OnACPower(ISensOnNow_OnACPowerEventHandler handler);
        void add_OnBatteryPower(ISensOnNow_OnBatteryPowerEventHandler handler);
        void remove_OnBatteryPower(ISensOnNow_OnBatteryPowerEventHandler handler);
        void add_BatteryLow(ISensOnNow_BatteryLowEventHandler handler);
        void remove_BatteryLow(ISensOnNow_BatteryLowEventHandler handler);
    }
}
