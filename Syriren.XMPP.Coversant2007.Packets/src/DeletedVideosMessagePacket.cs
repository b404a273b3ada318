/*
 * Carries a collection of video file records inside an XMPP message stanza, as a child element in
 * its own namespace. GetProperties writes the collection into the message node through a
 * serializer, and SetProperties reads it back from there. MatchesXML picks out incoming stanzas
 * whose root is "message" and which hold that child, so that this packet type handles them.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;

using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core.Message;
using Coversant.SoapBox.Core;
using Coversant.Trace;
using Syriren.Core;
using Syriren.Core.Types.RemoteViewing;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	[AsynchronousPacketAttribute(typeof(NormalMessagePacket))]
	[Traceable(TraceLevel.MEDIUM)]
	public class DeletedVideosMessagePacket : AbstractMessagePacket
	{
		const string _childElementName = "videoFiles";
		const string _childNamespace = "urn:syriren-com:xmpp:message:video:deleted-videos";

		public DeletedVideosMessagePacket()
		{
		}

		public Collection<VideoFile> Files
		{
			get { return _files; }
			set { _files = value;}
		}
		

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties (properties);
			XmlElement messageNode = (XmlElement)properties["message"];

			this.ser.Serialize(messageNode, this.Files);

		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties (properties);
			XmlElement messageNode = (XmlElement)properties["message"];

			// A message without the child element leaves Files unchanged, so a fresh instance
			// keeps its empty collection rather than null.
			if (messageNode[_childElementName, _childNamespace] != null)
			{
				// The as cast yields null if the serializer returns anything other than a
				// Collection<VideoFile>.
				this.Files = this.ser.Deserialize(messageNode) as Collection<VideoFile>;
			}
		}

		public override Packet CreateInstance ()
		{
			return new DeletedVideosMessagePacket ();
		}

		public override bool MatchesXML(XmlDocument XML)
		{
			XmlElement rootElem = XML.DocumentElement;

			// Check if the top level element is a message.
			if (rootElem.Name.Equals("message") &&
				rootElem[_childElementName, _childNamespace] != null)
			{
				return true;
			}
			return false;
		}

		private Collection<VideoFile> _files = new Collection<VideoFile>();
		/// <summary>
		/// Both directions use this one serializer, so writing and reading agree on element name
		/// and namespace.
		/// </summary>
		SyrirenSerializer ser = new SyrirenSerializer(typeof(Collection<VideoFile>), _childElementName, _childNamespace); 
	}
}
