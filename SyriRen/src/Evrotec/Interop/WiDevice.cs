/*
 * A device reported by the UPnP control point (WiUPnP.dll) through WiAddSink, kept in
 * WiUPnPInterface.WiDeviceArray. A struct, so the array's slots are filled in place.
 */
namespace SyriRen.Evrotec.Interop
{
    public struct WiDevice
    {
        public string DeviceUDN;
        public string DeviceFriendlyName;
        public string DeviceIP;
        public string DeviceType;
    }
}
