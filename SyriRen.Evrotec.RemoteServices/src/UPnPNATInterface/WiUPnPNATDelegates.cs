/*
 * Callback signatures that each pass one value: a UDN string, debug text with an abnormality flag,
 * connection types or status text, a ushort port-mapping count, or an external IP string. There is
 * also a parameterless refresh, plus a lookup that returns UPnPRouterInfo for a manufacturer and
 * model name.
 */
using SyriRen.Evrotec.RemoteServices.UPnP;

namespace SyriRen.Evrotec.RemoteServices.UPnPNATInterface
{
	public delegate void WiUPnPNATAddSink(string UDN);
	public delegate void WiUPnPNATRemoveSink(string UDN);
	public delegate void WiUPnPNATDebugInfo(string DebugInfo, bool bAbnormal);
	public delegate void WiUPnPNATConnectionTypesEvent(string ConnectionTypes);
	public delegate void WiUPnPNATConnectionStatusEvent(string ConnectionStatus);
	public delegate void WiUPnPNATPortMappingNumberEvent(ushort PortMappingNumber);
	public delegate void WiUPnPNATExternalIPAddressEvent(string ExternalIP);
	public delegate void RefreshRemoteViewCallback();
	public delegate UPnPRouterInfo FindRouterInfoCallback(string Manufacturer, string ModelName);
}
