/*
 * Carries the answer to a storage-space query: three sizes and an authentication challenge.
 * GetProperties writes each value as a text child of the storage-space element, with the sizes as
 * long.ToString() text and the challenge as Base64. SetProperties parses the same four children
 * back into the fields. The second constructor ties the result to the StorageSpaceGetPacket it
 * answers, and the parameterless one is what CreateInstance uses for incoming packets.
 */
using System;
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Coversant.Trace;
using Syriren.Core.Types.XMPP;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	[AsynchronousPacketAttribute(typeof(IQResultResponse))]
	public class StorageSpaceResultPacket : IQResultPacket
	{
		public StorageSpaceResultPacket() : base(StorageSpaceConstants.StorageSpaceNamespaceUri,
			StorageSpaceConstants.StorageSpaceElementName)
		{}

		public StorageSpaceResultPacket(StorageSpaceGetPacket p) : base(StorageSpaceConstants.StorageSpaceNamespaceUri,
			StorageSpaceConstants.StorageSpaceElementName,p)
		{}

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);

			XmlNode storageSpace = properties["iq"][StorageSpaceConstants.StorageSpaceElementName, StorageSpaceConstants.StorageSpaceNamespaceUri];

			// Each value goes into a child element in the storage-space namespace, and
			// SetProperties reads the same four names back, so a name changed here must be changed
			// there too.
			XMLNodeUtilities.SetElementText( (XmlElement)storageSpace, "total", _total.ToString(),
				StorageSpaceConstants.StorageSpaceNamespaceUri);

			XMLNodeUtilities.SetElementText( (XmlElement)storageSpace, "protected", _protected.ToString(),
				StorageSpaceConstants.StorageSpaceNamespaceUri);

			XMLNodeUtilities.SetElementText( (XmlElement)storageSpace, "unprotected", _unprotected.ToString(),
				StorageSpaceConstants.StorageSpaceNamespaceUri);

			// A null challenge is written as an empty element. On reading,
			// Convert.FromBase64String of an empty string gives a zero-length array, so a null
			// challenge comes back as an empty array, not as null.
			string authChallengeString = _authChallenge == null ? string.Empty : Convert.ToBase64String(_authChallenge);

			XMLNodeUtilities.SetElementText( (XmlElement)storageSpace, "authChallenge", authChallengeString,
				StorageSpaceConstants.StorageSpaceNamespaceUri);
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);

			XmlNode storageSpace = properties["iq"][StorageSpaceConstants.StorageSpaceElementName, StorageSpaceConstants.StorageSpaceNamespaceUri];

			// Convert.ToInt64 throws FormatException on text that is not an integer, for example
			// "12.5", and OverflowException on a value beyond the long range.
			_total = Convert.ToInt64( XMLNodeUtilities.GetNodeText((XmlNode)storageSpace["total"]) );

			_protected = Convert.ToInt64( XMLNodeUtilities.GetNodeText((XmlNode)storageSpace["protected"]) );

			_unprotected = Convert.ToInt64( XMLNodeUtilities.GetNodeText((XmlNode)storageSpace["unprotected"]) );

			_authChallenge = Convert.FromBase64String( XMLNodeUtilities.GetNodeText( (XmlNode)storageSpace["authChallenge"] ));
		}

		public override Packet CreateInstance()
		{
			return new StorageSpaceResultPacket();
		}

		[PacketPayloadAttribute]
		public long Total
		{
			get { return _total; }
			set { _total = value; }
		}

		[PacketPayloadAttribute]
		public long Protected
		{
			get { return _protected; }
			set { _protected = value; }
		}

		[PacketPayloadAttribute]
		public long Unprotected
		{
			get { return _unprotected; }
			set { _unprotected = value; }
		}
		[PacketPayloadAttribute]
		public byte[] AuthChallenge
		{
			get { return _authChallenge; }
			set { _authChallenge = value; }
		}

		private long _total;
		private long _protected;
		private long _unprotected;
		private byte[] _authChallenge;
	}
}
