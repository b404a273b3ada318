using System.ComponentModel;

namespace SyriRen.LUKSDK.AttributeDefinitions
{
    /// <summary>
    /// Protocol Options supported within the LUK Stack.
    /// </summary>
    public enum ProtocolOptions
    {
        /// <summary>
        /// Native protocol.  This is based on the RTP protocol.
        /// </summary>
        [Description("SelneVik RTP Payload.  See LUKSDK for more information.")]
        [UrlScheme("selnevik://")]
        RTP = 0,

        /// <summary>
        /// Internet Streaming Media Alliance (ISMA) protocol used for ASF streaming over HTTP.  
        /// </summary>
        [Description("HTTP streaming protocol as defined by the WMFSDK/MSFT.")]
        [UrlScheme("http://")]
        HTTP = 1
    }
}
