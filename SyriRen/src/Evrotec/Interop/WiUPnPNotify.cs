/*
 * Callback from the UPnP control point (WiUPnP.dll): a camera announced itself (MAC without dashes).
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void WiUPnPNotify(string CamMac, string Location, string UDN);
}
