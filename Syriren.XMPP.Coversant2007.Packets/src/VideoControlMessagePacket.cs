/*
 * Carries a video playback command inside an ordinary message stanza, as a VideoStreamControl
 * child element in its own namespace. That child holds the control value as an integer and the
 * name of the current item. XMLSkeleton builds the empty message with that child, and
 * GetProperties and SetProperties fill and read the child's two elements after the base class
 * handles the message. MatchesXML picks this packet type for an incoming document whose root has
 * the message element name and contains that child. CreateInstance hands back a blank packet for
 * the framework to populate.
 */
using System;
using System.Xml;
using Coversant.SoapBox.Core.IQ;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Base;
using Syriren.Core.Types.XMPP;
using Syriren.Core.Types.RemoteViewing;
using Coversant.SoapBox.Core.Message;
using Syriren.Core.Interfaces.RemoteViewing;
using Coversant.Trace;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	#region Message packets

	[Traceable(TraceLevel.Instance)]
	[AsynchronousPacketAttribute(typeof(NormalMessagePacket))]
	public class VideoControlMessagePacket : MessagePacket
	{
		private VideoControl _control;
		private string _currentItem;

		public VideoControlMessagePacket()
		: base()
		{
			// Starts as empty text rather than null, so CurrentItem is not null on a default-built
			// packet.
			this._currentItem = String.Empty;
		}
		public VideoControlMessagePacket(JabberID fromJID, JabberID toJID, string msgSubject, string msgBody, VideoControl control, string currentItem)
			: base(fromJID, toJID, msgSubject, msgBody)
		{
			this._control = control;
			this._currentItem = currentItem;
		}
		public VideoControlMessagePacket(JabberID fromJID, JabberID toJID, string msgBody, VideoControl control, string currentItem)
			: base(fromJID, toJID, msgBody)
		{
			this._control = control;
			this._currentItem = currentItem;
		}

		public VideoControl Control
		{
			get { return _control; }
			set { _control = value; }
		}

		public string CurrentItem
		{
			get { return _currentItem; }
			set { _currentItem = value; }
		}

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			XmlElement root = (XmlElement)properties[MessagePacket.ElementName];
			// Looked up by local name and namespace; the code after it assumes the child exists,
			// as XMLSkeleton puts it there.
			XmlElement el = (XmlElement)root[VideoStreamConstants.VideoStreamControlElementName, VideoStreamConstants.VideoStreamControlMsgNamespace];
			// VideoControl goes out as its integer value and is cast back in SetProperties, so
			// both ends must number the enum the same way.
			XMLNodeUtilities.SetElementText(el, "videoControl", ((int)this._control).ToString(), VideoStreamConstants.VideoStreamControlMsgNamespace);
			XMLNodeUtilities.SetElementText(el, "currentItem", this._currentItem, VideoStreamConstants.VideoStreamControlMsgNamespace);
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement root = (XmlElement)properties[MessagePacket.ElementName];
			XmlElement el = (XmlElement)root[VideoStreamConstants.VideoStreamControlElementName, VideoStreamConstants.VideoStreamControlMsgNamespace];
			this._control = (VideoControl)Convert.ToInt32(XMLNodeUtilities.GetNodeText(el["videoControl", VideoStreamConstants.VideoStreamControlMsgNamespace]));
			this._currentItem = XMLNodeUtilities.GetNodeText(el["currentItem", VideoStreamConstants.VideoStreamControlMsgNamespace]);
		}

		public override bool MatchesXML(XmlDocument XML)
		{
			XmlElement root = XML.DocumentElement;
			// Only the root's name is compared, while the child check needs both name and
			// namespace to match, so a VideoStreamControl element in another namespace is not
			// recognized.
			if (root.Name == MessagePacket.ElementName)
			{
				if (root[VideoStreamConstants.VideoStreamControlElementName, VideoStreamConstants.VideoStreamControlMsgNamespace] != null)
				{
					return true;
				}
			}
			return false;
		}

		public override XmlDocument XMLSkeleton
		{
			get
			{
				XmlDocument surf = new XmlDocument();
				XmlElement root = surf.CreateElement(MessagePacket.ElementName);
				root.AppendChild(surf.CreateElement(VideoStreamConstants.VideoStreamControlElementName, VideoStreamConstants.VideoStreamControlMsgNamespace));
				surf.AppendChild(root);
				return surf;
			}
		}
		public override Packet CreateInstance()
		{
			return new VideoControlMessagePacket();
		}
	}
	#endregion
}
