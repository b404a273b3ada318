/*
 * Callback from the UPnP control point (WiUPnP.dll): a device stopped answering and is booted out.
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void WiBootDevice(string DeviceUDN);
}
