using Syriren.Core.Attributes;

namespace SyriRen.Evrotec.RemoteViewing
{
    /// <summary>
    /// How remote viewers reach the site's video: directly on its open video port, or relayed through the
    /// online service when the port is firewalled.
    /// </summary>
    public enum ConnectionMode
    {
        [ShortDescription("ConnectionMode_Direct_ShortDescription", "Direct")]
        [Description("ConnectionMode_Direct_Description", "Viewers connect directly to the site's video port.")]
        Direct = 0,

        [ShortDescription("ConnectionMode_Relay_ShortDescription", "Relay")]
        [Description("ConnectionMode_Relay_Description", "Video is relayed through the online service.")]
        Relay = 1,

        [ShortDescription("ConnectionMode_Direct_ShortDescription", "Direct")]
        HighBandwidth = Direct,

        [ShortDescription("ConnectionMode_Relay_ShortDescription", "Relay")]
        HighBandwidthFirewalled = Relay,

        [ShortDescription("ConnectionMode_Relay_ShortDescription", "Relay")]
        SyriRenOnline = Relay
    }
}
