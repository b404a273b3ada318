/*
 * Builds the IQ get request for the list of stored videos. Both constructors name
 * StoredVideosResultResponse as the expected reply type, and the second also takes the recipient.
 * The request has no fields of its own, so the empty instance from CreateInstance is a complete
 * request. It shares its namespace and element name with the reply through StoredVideosConstants.
 */
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	[AsynchronousPacketAttribute(typeof(GenericIQGetPacket))]
	public class StoredVideosGetPacket : IQGetPacket
	{
		public StoredVideosGetPacket() : base(StoredVideosConstants.StoredVideosNamespaceUri,
			StoredVideosConstants.StoredVideosElementName, typeof(StoredVideosResultResponse)
			)
		{}

		public StoredVideosGetPacket(JabberID to) : base(StoredVideosConstants.StoredVideosNamespaceUri,
			StoredVideosConstants.StoredVideosElementName, typeof(StoredVideosResultResponse),to
			)
		{}

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);

			XmlNode searchVideos = properties["iq"][StoredVideosConstants.StoredVideosElementName, StoredVideosConstants.StoredVideosNamespaceUri];
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);

			XmlNode storedVideos = properties["iq"][StoredVideosConstants.StoredVideosElementName, StoredVideosConstants.StoredVideosNamespaceUri];
		}

		public override Packet CreateInstance()
		{
			return new StoredVideosGetPacket();
		}
	}
}
