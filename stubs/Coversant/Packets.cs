// Stand-in for the IQ, message and presence packet classes of the Coversant SoapBox XMPP library.
using System;
using System.Collections.Generic;
using System.Xml;
using Coversant.SoapBox.Base;

namespace Coversant.SoapBox.Core.IQ
{
	public static class IQNames
	{
		public const string IQ = "iq";
	}

	/// <summary>&lt;iq type="…"&gt;&lt;element xmlns="ns"/&gt;&lt;/iq&gt;</summary>
	public abstract class IQPacket : Packet
	{
		public const string ElementName = "iq";

		protected IQPacket(string iqType, string ns, string element)
		{
			IQType = iqType; ChildNamespace = ns; ChildElementName = element;
		}

		public string IQType { get; set; }
		/// <summary>For a request: the packet type its result is parsed into.</summary>
		public Type ResultType { get; protected set; }
		public string ChildNamespace { get; protected set; }
		public string ChildElementName { get; protected set; }

		public override XmlDocument XMLSkeleton
		{
			get
			{
				XmlDocument doc = new XmlDocument();
				XmlElement iq = doc.CreateElement(ElementName);
				iq.SetAttribute("type", IQType);
				if (ChildElementName != null) iq.AppendChild(doc.CreateElement(ChildElementName, ChildNamespace));
				doc.AppendChild(iq);
				return doc;
			}
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement root = Root(properties);
			IQType = root.GetAttribute("type");
			foreach (XmlNode n in root.ChildNodes)
				if (n is XmlElement e && e.LocalName != "error") { ChildElementName = e.LocalName; ChildNamespace = e.NamespaceURI; break; }
		}
	}

	/// <summary>A request; <see cref="ResultType"/> is the packet type its result is parsed into.</summary>
	public class IQGetPacket : IQPacket
	{
		public IQGetPacket(string ns, string element, Type resultType) : this(ns, element, resultType, null) { }
		public IQGetPacket(string ns, string element, Type resultType, JabberID to) : base("get", ns, element) { ResultType = resultType; To = to; }
	}

	public class IQSetPacket : IQPacket
	{
		public IQSetPacket(string ns, string element, Type resultType) : this(ns, element, resultType, null) { }
		public IQSetPacket(string ns, string element, Type resultType, JabberID to) : base("set", ns, element) { ResultType = resultType; To = to; }
	}

	/// <summary>The answer to a request: same id, sent back to the requester.</summary>
	public class IQResultPacket : IQPacket
	{
		public IQResultPacket(string ns, string element) : base("result", ns, element) { }
		public IQResultPacket(string ns, string element, Packet request) : base("result", ns, element)
		{
			if (request != null) { ID = request.ID; To = request.From; }
		}
	}

	/// <summary>Kind of packets that parse incoming iq get stanzas (used in [AsynchronousPacket]).</summary>
	public sealed class GenericIQGetPacket { }

	/// <summary>Kind of packets that parse incoming iq set stanzas (used in [AsynchronousPacket]).</summary>
	public sealed class GenericIQSetPacket { }

	/// <summary>An iq result that answers no pending request; also the kind of result packets.</summary>
	public class IQResultResponse : IQResultPacket
	{
		public IQResultResponse() : base(null, null) { }
	}

	/// <summary>An iq error: the reply to a request that failed (built from a <see cref="PacketException"/>) or one received.</summary>
	public class IQErrorResponse : IQPacket
	{
		public const string StanzaErrorNamespace = "urn:ietf:params:xml:ns:xmpp-stanzas";

		public IQErrorResponse() : base("error", null, null) { }

		public IQErrorResponse(Packet request, PacketException error) : base("error", null, null)
		{
			ID = request.ID; To = request.From;
			if (request is IQPacket iq) { ChildElementName = iq.ChildElementName; ChildNamespace = iq.ChildNamespace; }
			ErrorCode = error.ErrorCode; Condition = error.Condition ?? "undefined-condition"; Text = error.Message;
			ErrorType = error.ActionType == PacketExceptionActionTypeEnum.Modify ? "modify" : "cancel";
		}

		public int ErrorCode { get; set; }
		public string Condition { get; set; }
		public string ErrorType { get; set; }
		public string Text { get; set; }

		public PacketException ToException() { return PacketException.FromCondition(Condition, ErrorCode, Text, this); }

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			XmlElement iq = Root(properties);
			XmlElement error = iq.OwnerDocument.CreateElement("error");
			error.SetAttribute("type", ErrorType ?? "cancel");
			if (ErrorCode != 0) error.SetAttribute("code", ErrorCode.ToString());
			error.AppendChild(iq.OwnerDocument.CreateElement(Condition ?? "undefined-condition", StanzaErrorNamespace));
			if (!string.IsNullOrEmpty(Text)) error.SetElementText("text", Text, StanzaErrorNamespace);
			iq.AppendChild(error);
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement error = Root(properties)["error"];
			if (error == null) return;
			ErrorType = error.GetAttribute("type");
			ErrorCode = XMLNodeUtilities.GetIntegerAttribute(error, "code");
			foreach (XmlNode n in error.ChildNodes)
				if (n is XmlElement e && e.NamespaceURI == StanzaErrorNamespace)
				{
					if (e.LocalName == "text") Text = e.InnerText; else Condition = e.LocalName;
				}
		}
	}
}

namespace Coversant.SoapBox.Core.Message
{
	/// <summary>Base of message stanzas: &lt;message/&gt; with to/from/id.</summary>
	public abstract class AbstractMessagePacket : Packet
	{
		public override XmlDocument XMLSkeleton
		{
			get
			{
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateElement(MessagePacket.ElementName));
				return doc;
			}
		}
	}

	public class MessagePacket : AbstractMessagePacket
	{
		public const string ElementName = "message";

		public MessagePacket() { }
		public MessagePacket(JabberID from, JabberID to, string subject, string body) { From = from; To = to; Subject = subject; Body = body; }
		public MessagePacket(JabberID from, JabberID to, string body) : this(from, to, null, body) { }

		public string Subject { get; set; }
		public string Body { get; set; }
		public string MessageType { get; set; }

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			XmlElement m = Root(properties);
			if (MessageType != null) m.SetAttribute("type", MessageType);
			if (Subject != null) m.SetElementText("subject", Subject, "");
			if (Body != null) m.SetElementText("body", Body, "");
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement m = Root(properties);
			MessageType = m.HasAttribute("type") ? m.GetAttribute("type") : null;
			foreach (XmlNode n in m.ChildNodes)
				if (n is XmlElement e && e.NamespaceURI == m.NamespaceURI)
				{
					if (e.LocalName == "subject") Subject = e.InnerText;
					else if (e.LocalName == "body") Body = e.InnerText;
				}
		}
	}

	/// <summary>A message no registered packet type claimed; also the kind of message packets.</summary>
	public class NormalMessagePacket : MessagePacket { }

	/// <summary>A message of type error.</summary>
	public class MessageErrorPacket : MessagePacket { }
}

namespace Coversant.SoapBox.Core.Presence
{
	/// <summary>&lt;presence type="…"&gt; with an optional status.</summary>
	public abstract class PresencePacket : Packet
	{
		private readonly string _type;
		protected PresencePacket(string type) { _type = type; }

		public string Status { get; set; }

		public override XmlDocument XMLSkeleton
		{
			get
			{
				XmlDocument doc = new XmlDocument();
				XmlElement p = doc.CreateElement("presence");
				if (_type != null) p.SetAttribute("type", _type);
				doc.AppendChild(p);
				return doc;
			}
		}

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			if (Status != null) Root(properties).SetElementText("status", Status, "");
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement root = Root(properties);
			Status = XMLNodeUtilities.GetNodeText(root["status", root.NamespaceURI]);
		}
	}

	public class AvailableRequest : PresencePacket
	{
		public enum ShowValuesEnum { None, Away, Chat, DND, XA }

		public AvailableRequest() : base(null) { }
		public AvailableRequest(ShowValuesEnum show, string status) : base(null) { Show = show; Status = status; }

		public ShowValuesEnum Show { get; set; }
		public string EntityCapabilitiesNode { get; set; }
		public string EntityCapabilitiesVersion { get; set; }
		public List<string> EntityCapabilitiesExtensions { get; } = new List<string>();

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			XmlElement p = Root(properties);
			if (Show != ShowValuesEnum.None) p.SetElementText("show", Show.ToString().ToLowerInvariant(), "");
			if (EntityCapabilitiesNode != null)
			{
				XmlElement c = p.GetCreateElement("c", "http://jabber.org/protocol/caps", true);
				c.SetAttribute("node", EntityCapabilitiesNode);
				c.SetAttribute("ver", EntityCapabilitiesVersion ?? "");
				if (EntityCapabilitiesExtensions.Count > 0) c.SetAttribute("ext", string.Join(" ", EntityCapabilitiesExtensions));
			}
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement c = Root(properties)["c", "http://jabber.org/protocol/caps"];
			if (c == null) return;
			EntityCapabilitiesNode = c.GetAttribute("node");
			EntityCapabilitiesVersion = c.GetAttribute("ver");
			EntityCapabilitiesExtensions.AddRange(c.GetAttribute("ext").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		}
	}

	public class UnavailableRequest : PresencePacket
	{
		public UnavailableRequest() : base("unavailable") { }
		public UnavailableRequest(string status) : base("unavailable") { Status = status; }
	}

	public class ProbeRequest : PresencePacket { public ProbeRequest() : base("probe") { } }
	public class SubscribeRequest : PresencePacket { public SubscribeRequest() : base("subscribe") { } }
	public class SubscribedResponse : PresencePacket { public SubscribedResponse() : base("subscribed") { } }
	public class UnsubscribeRequest : PresencePacket { public UnsubscribeRequest() : base("unsubscribe") { } }
	public class UnsubscribedResponse : PresencePacket { public UnsubscribedResponse() : base("unsubscribed") { } }
	public class ErrorResponse : PresencePacket { public ErrorResponse() : base("error") { } }
}
