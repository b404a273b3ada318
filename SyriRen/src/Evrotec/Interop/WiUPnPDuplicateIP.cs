/*
 * Callback from the UPnP control point (WiUPnP.dll): two cameras answer at the same IP address.
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void WiUPnPDuplicateIP(string ExistCamMac, string NewCamMac, string IP);
}
