/*
 * Callback from the UPnP control point (WiUPnP.dll): the powerline adapter needs (or no longer needs) a reset.
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void WiResetIntellon(bool bResetFlag);
}
