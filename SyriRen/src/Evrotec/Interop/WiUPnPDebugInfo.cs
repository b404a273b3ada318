/*
 * Callback from the UPnP control point (WiUPnP.dll): a line for the event log.
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void WiUPnPDebugInfo(string DebugInfo, bool bAbnormal);
}
