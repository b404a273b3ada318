/*
 * Picks CUPnP_NAT's mapping call; OPEN_PORT_BY_NONE disables port opening entirely.
 */
namespace SyriRen.Evrotec.RemoteServices.UPnP
{
    public enum PortMappingMethod
    {
        OPEN_PORT_BY_DEFAULT,
        OPEN_PORT_BY_INTEL,
        OPEN_PORT_BY_MICROSOFT,
        OPEN_PORT_BY_NONE
    }
}
