// Stand-in for Coversant.SoapBox.Base of the Coversant SoapBox XMPP library: packets, addresses, XML helpers, errors.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Coversant.SoapBox.Base
{
	/// <summary>A stanza: its XML comes from <see cref="XMLSkeleton"/> filled by <see cref="GetProperties"/> and is read back by <see cref="SetProperties"/>.</summary>
	public abstract class Packet
	{
		public JabberID To { get; set; }
		public JabberID From { get; set; }
		public string ID { get; set; }
		public CultureInfo Culture { get; set; }
		public bool HideCultureInfo { get; set; } = true;

		public abstract XmlDocument XMLSkeleton { get; }

		public virtual Packet CreateInstance() { return (Packet)Activator.CreateInstance(GetType()); }

		public virtual bool MatchesXML(XmlDocument XML) { return false; }

		protected static XmlElement Root(XmlNode properties) { return properties is XmlDocument d ? d.DocumentElement : (XmlElement)properties; }

		public virtual void GetProperties(XmlNode properties)
		{
			XmlElement root = Root(properties);
			if (To != null) root.SetAttribute("to", To.ToString());
			if (From != null) root.SetAttribute("from", From.ToString());
			if (ID != null) root.SetAttribute("id", ID);
			if (!HideCultureInfo && Culture != null && Culture.Name.Length > 0)
			{
				XmlAttribute lang = root.OwnerDocument.CreateAttribute("xml", "lang", "http://www.w3.org/XML/1998/namespace");
				lang.Value = Culture.Name;
				root.Attributes.Append(lang);
			}
		}

		public virtual void SetProperties(XmlNode properties)
		{
			XmlElement root = Root(properties);
			To = root.HasAttribute("to") ? new JabberID(root.GetAttribute("to")) : null;
			From = root.HasAttribute("from") ? new JabberID(root.GetAttribute("from")) : null;
			ID = root.HasAttribute("id") ? root.GetAttribute("id") : null;
			string lang = root.GetAttribute("lang", "http://www.w3.org/XML/1998/namespace");
			Culture = CultureInfo.InvariantCulture;
			try { if (lang.Length > 0) Culture = CultureInfo.GetCultureInfo(lang); } catch (ArgumentException) { }
		}

		public string GetXML()
		{
			XmlDocument doc = XMLSkeleton;
			GetProperties(doc);
			return doc.DocumentElement.OuterXml;
		}

		public override string ToString() { return GetXML(); }
	}

	/// <summary>Keeps the parsers (packet types by their wire form) and the handlers registered per packet type.</summary>
	public class PacketFactory
	{
		public delegate void PacketReceivedDelegate(Packet p);

		internal readonly object Sync = new object();
		private readonly Dictionary<Type, PacketReceivedDelegate> _handlers = new Dictionary<Type, PacketReceivedDelegate>();
		internal readonly Dictionary<string, Packet> IQParsers = new Dictionary<string, Packet>();
		internal readonly List<Packet> MessageParsers = new List<Packet>();

		public void AddHandler(Type packetType, PacketReceivedDelegate handler)
		{
			lock (Sync)
			{
				_handlers.TryGetValue(packetType, out PacketReceivedDelegate d);
				_handlers[packetType] = d + handler;
			}
		}

		public void RemoveHandler(Type packetType, PacketReceivedDelegate handler)
		{
			lock (Sync)
			{
				if (_handlers.TryGetValue(packetType, out PacketReceivedDelegate d))
					_handlers[packetType] = d - handler;
			}
		}

		internal PacketReceivedDelegate HandlersFor(Type packetType)
		{
			lock (Sync)
				return _handlers.TryGetValue(packetType, out PacketReceivedDelegate d) ? d : null;
		}

		internal static string IQKey(string type, string element, string ns) { return type + "|" + element + "|" + ns; }

		internal void AddParser(Packet prototype, Type kind)
		{
			lock (Sync)
			{
				if (prototype is Core.IQ.IQPacket iq && (kind == typeof(Core.IQ.GenericIQGetPacket) || kind == typeof(Core.IQ.GenericIQSetPacket)))
					IQParsers[IQKey(kind == typeof(Core.IQ.GenericIQGetPacket) ? "get" : "set", iq.ChildElementName, iq.ChildNamespace)] = prototype;
				else if (kind == typeof(Core.Message.NormalMessagePacket) && !MessageParsers.Exists(p => p.GetType() == prototype.GetType()))
					MessageParsers.Add(prototype);
			}
		}
	}

	/// <summary>Marks a packet class as a parser for incoming stanzas of the given kind.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class AsynchronousPacketAttribute : Attribute
	{
		public AsynchronousPacketAttribute(Type packetKind) { PacketKind = packetKind; }
		public Type PacketKind { get; }
	}

	/// <summary>An XMPP address node@domain/resource.</summary>
	public class JabberID
	{
		public JabberID(string jid)
		{
			string s = jid ?? "";
			int slash = s.IndexOf('/');
			if (slash >= 0) { Resource = s.Substring(slash + 1); s = s.Substring(0, slash); }
			int at = s.IndexOf('@');
			if (at >= 0) { User = s.Substring(0, at); s = s.Substring(at + 1); }
			Server = s;
		}

		public string User { get; }
		public string Server { get; }
		public string Resource { get; }
		public string BareJID { get { return User == null ? Server : User + "@" + Server; } }

		/// <summary>XEP-0106 escaping of a node (e.g. an e-mail address: '@' becomes \40).</summary>
		public static string EscapeNode(string node)
		{
			if (node == null) return null;
			StringBuilder sb = new StringBuilder();
			foreach (char c in node.Trim())
			{
				int i = " \"&'/:<>@".IndexOf(c);
				if (i >= 0) sb.Append('\\').Append(((int)c).ToString("x2")); else sb.Append(c);
			}
			return sb.ToString();
		}

		public override string ToString() { return Resource == null ? BareJID : BareJID + "/" + Resource; }
		public override bool Equals(object obj) { return obj is JabberID j && string.Equals(j.ToString(), ToString(), StringComparison.OrdinalIgnoreCase); }
		public override int GetHashCode() { return ToString().ToLowerInvariant().GetHashCode(); }
	}

	/// <summary>Helpers for reading and filling packet XML.</summary>
	public static class XMLNodeUtilities
	{
		public static XmlElement GetElement(this XmlElement parent, string name, string ns) { return parent?[name, ns]; }

		public static XmlElement GetCreateElement(this XmlElement parent, string name, string ns, bool create) { return GetCreateElement(parent, name, ns, create, true); }

		public static XmlElement GetCreateElement(this XmlElement parent, string name, string ns, bool create, bool append)
		{
			XmlElement e = parent[name, ns];
			if (e == null && create)
			{
				e = parent.OwnerDocument.CreateElement(name, ns);
				if (append) parent.AppendChild(e); else parent.PrependChild(e);
			}
			return e;
		}

		public static void SetElementText(this XmlElement parent, string name, string text, string ns)
		{
			GetCreateElement(parent, name, ns, true).InnerText = text ?? "";
		}

		public static string GetNodeText(XmlNode node) { return GetNodeText(node, null); }
		public static string GetNodeText(XmlNode node, string dflt) { return node == null ? dflt : node.InnerText; }

		public static int GetIntegerAttribute(XmlNode node, string name)
		{
			string v = (node as XmlElement)?.GetAttribute(name);
			return string.IsNullOrEmpty(v) ? 0 : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static bool GetBooleanAttribute(XmlNode node, string name)
		{
			string v = (node as XmlElement)?.GetAttribute(name);
			return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
		}

		public static void SetAttribute(XmlElement element, string name, string value) { element.SetAttribute(name, value ?? ""); }

		public static void SetAttribute(XmlElement element, string name, int value, int dflt)
		{
			if (value != dflt) element.SetAttribute(name, value.ToString(CultureInfo.InvariantCulture));
			else element.RemoveAttribute(name);
		}
	}

	public enum PacketExceptionActionTypeEnum { Cancel, Modify, report, terminateConnection, Error, NotifyUser, DisconnectAndLog }

	/// <summary>An XMPP stanza error: sent as an error reply, or thrown when a request is answered with one.</summary>
	public class PacketException : Exception
	{
		public PacketException(string message, Packet packet, Exception inner, PacketExceptionActionTypeEnum action, int errorCode, string condition)
			: base(message, inner)
		{
			Packet = packet; ActionType = action; ErrorCode = errorCode; Condition = condition;
		}

		public int ErrorCode { get; }
		public string Condition { get; }
		public Packet Packet { get; }
		public PacketExceptionActionTypeEnum ActionType { get; }

		/// <summary>The exception that matches a received error condition.</summary>
		internal static PacketException FromCondition(string condition, int code, string text, Packet p)
		{
			string msg = string.IsNullOrEmpty(text) ? condition : text;
			switch (condition)
			{
				case "feature-not-implemented": return new FeatureNotImplementedPacketException(msg, p, PacketExceptionActionTypeEnum.Cancel);
				case "internal-server-error": return new InternalServerErrorPacketException(msg, p, PacketExceptionActionTypeEnum.Cancel);
				case "item-not-found": return new ItemNotFoundPacketException(msg, p, PacketExceptionActionTypeEnum.Cancel);
				case "not-acceptable": return new NotAcceptablePacketException(msg, p, PacketExceptionActionTypeEnum.Modify);
				default: return new PacketException(msg, p, null, PacketExceptionActionTypeEnum.Cancel, code, condition);
			}
		}
	}

	public class FeatureNotImplementedPacketException : PacketException
	{
		public FeatureNotImplementedPacketException(Packet p, string message) : this(message, p, null, PacketExceptionActionTypeEnum.Cancel) { }
		public FeatureNotImplementedPacketException(string message, Packet p, PacketExceptionActionTypeEnum action) : this(message, p, null, action) { }
		public FeatureNotImplementedPacketException(string message, Packet p, Exception inner, PacketExceptionActionTypeEnum action)
			: base(message, p, inner, action, 501, "feature-not-implemented") { }
	}

	public class InternalServerErrorPacketException : PacketException
	{
		public InternalServerErrorPacketException(Packet p, string message) : this(message, p, null, PacketExceptionActionTypeEnum.Cancel) { }
		public InternalServerErrorPacketException(string message, Packet p, PacketExceptionActionTypeEnum action) : this(message, p, null, action) { }
		public InternalServerErrorPacketException(string message, Packet p, Exception inner) : this(message, p, inner, PacketExceptionActionTypeEnum.Cancel) { }
		public InternalServerErrorPacketException(string message, Packet p, Exception inner, PacketExceptionActionTypeEnum action)
			: base(message, p, inner, action, 500, "internal-server-error") { }
	}

	public class ItemNotFoundPacketException : PacketException
	{
		public ItemNotFoundPacketException(Packet p, string message) : this(message, p, null, PacketExceptionActionTypeEnum.Cancel) { }
		public ItemNotFoundPacketException(string message, Packet p, PacketExceptionActionTypeEnum action) : this(message, p, null, action) { }
		public ItemNotFoundPacketException(string message, Packet p, Exception inner, PacketExceptionActionTypeEnum action)
			: base(message, p, inner, action, 404, "item-not-found") { }
	}

	public class NotAcceptablePacketException : PacketException
	{
		public NotAcceptablePacketException(Packet p, string message) : this(message, p, null, PacketExceptionActionTypeEnum.Modify) { }
		public NotAcceptablePacketException(string message, Packet p, PacketExceptionActionTypeEnum action) : this(message, p, null, action) { }
		public NotAcceptablePacketException(string message, Packet p, Exception inner, PacketExceptionActionTypeEnum action)
			: base(message, p, inner, action, 406, "not-acceptable") { }
	}

	/// <summary>Thrown by a packet whose XML lacks the element it expects.</summary>
	public class UnexpectedRequestPacketException : Exception
	{
		public UnexpectedRequestPacketException(string message) : base(message) { }
	}

	/// <summary>A login or a request got no answer in time.</summary>
	public class TimeoutException : Exception
	{
		public TimeoutException(string message) : base(message) { }
	}
}
