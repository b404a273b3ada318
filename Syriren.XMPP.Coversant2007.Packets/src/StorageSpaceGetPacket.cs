/*
 * Builds the IQ get request for storage space. The base class is given the storage-space
 * namespace, the element name and StorageSpaceResultPacket as the reply type. The second
 * constructor also takes the recipient. The request has no fields of its own, so the empty
 * instance that CreateInstance returns is a complete request.
 */
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Coversant.Trace;


namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	[AsynchronousPacketAttribute(typeof(GenericIQGetPacket))]
	[Traceable(TraceLevel.MEDIUM)]
	public class StorageSpaceGetPacket : IQGetPacket
	{
		public StorageSpaceGetPacket() : base(StorageSpaceConstants.StorageSpaceNamespaceUri,
			StorageSpaceConstants.StorageSpaceElementName, typeof(StorageSpaceResultPacket)
			)
		{}
		public StorageSpaceGetPacket(JabberID to) : base(StorageSpaceConstants.StorageSpaceNamespaceUri,
			StorageSpaceConstants.StorageSpaceElementName, typeof(StorageSpaceResultPacket), to
			)
		{}

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);

			XmlNode storageSpace = properties["iq"][StorageSpaceConstants.StorageSpaceElementName, StorageSpaceConstants.StorageSpaceNamespaceUri];
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);

			XmlNode storageSpace = properties["iq"][StorageSpaceConstants.StorageSpaceElementName, StorageSpaceConstants.StorageSpaceNamespaceUri];
		}

		public override Packet CreateInstance()
		{
			return new StorageSpaceGetPacket();
		}
	}
}
