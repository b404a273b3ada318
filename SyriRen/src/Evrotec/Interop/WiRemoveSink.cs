/*
 * Callback from the UPnP control point (WiUPnP.dll): a device left.
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void WiRemoveSink(string DeviceUDN);
}
