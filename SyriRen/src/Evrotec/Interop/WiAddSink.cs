/*
 * Callback from the UPnP control point (WiUPnP.dll): a device was found.
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void WiAddSink(string DeviceUDN, string DeviceFriendlyName, string DeviceIP, string DeviceType);
}
