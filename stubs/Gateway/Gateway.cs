// Stand-in for the company's XMPP gateway that sites log in to: an XMPP external component (XEP-0114) that
// registers sites and their cameras in memory and answers register site, register/update cameras, storage space,
// stored videos and stream ended. It answers unpaid: a site gets no registered product unless code among the
// tests hands one in with SetRegisteredProducts.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core.IQ;
using Syriren.Core.Types;
using Syriren.Core.Types.Products;
using Syriren.Core.Types.RemoteViewing;
using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;

namespace Syriren.Stubs.Gateway
{
	public class Gateway : IDisposable
	{
		/// <summary>A site as registered by RegisterSite, keyed by the full JID it logged in with.</summary>
		public class Site
		{
			public string Account;
			public Guid SiteGuid;
			public string Name;
			public bool Online;
			public Version Version;
			public readonly Dictionary<MacAddress, RegisterCamera> Cameras = new Dictionary<MacAddress, RegisterCamera>();
			public readonly List<string> EndedStreams = new List<string>();
		}

		private readonly string _host, _secret;
		private readonly int _port;
		private readonly object _lock = new object();
		private readonly Dictionary<string, Site> _sites = new Dictionary<string, Site>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, ProductCollection<RegisteredProduct>> _products = new Dictionary<string, ProductCollection<RegisteredProduct>>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, Func<Packet>> _requests = new Dictionary<string, Func<Packet>>();
		private TcpClient _tcp;
		private Stream _stream;
		private XmlReader _reader;

		public Gateway(string domain, string host, int port, string secret)
		{
			Domain = domain; _host = host; _port = port; _secret = secret;
			foreach (Func<Packet> make in new Func<Packet>[] { () => new RegisterSiteSetPacket(), () => new RegisterCamerasSetPacket(),
				() => new UpdateCamerasSetPacket(), () => new StorageSpaceGetPacket(), () => new StoredVideosGetPacket(), () => new VideoStreamEndedGetPacket() })
			{
				IQPacket p = (IQPacket)make();
				_requests[p.IQType + "|" + p.ChildElementName + "|" + p.ChildNamespace] = make;
			}
		}

		public string Domain { get; }

		/// <summary>The sites registered so far, by full JID.</summary>
		public Site FindSite(string fullJid)
		{
			lock (_lock) return _sites.TryGetValue(fullJid, out Site s) ? s : null;
		}

		/// <summary>Hands an account (bare JID) its registered products and pushes them to its online sites.</summary>
		public void SetRegisteredProducts(string account, ProductCollection<RegisteredProduct> products)
		{
			List<string> online = new List<string>();
			lock (_lock)
			{
				_products[account] = products;
				foreach (KeyValuePair<string, Site> s in _sites)
					if (s.Value.Online && string.Equals(s.Value.Account, account, StringComparison.OrdinalIgnoreCase)) online.Add(s.Key);
			}
			foreach (string jid in online)
				Send(new RegisteredProductMessagePacket { To = new JabberID(jid), RegisteredProducts = products });
		}

		/// <summary>Connects to the server's component port and completes the handshake; then answers on a reader thread.</summary>
		public void Start()
		{
			_tcp = new TcpClient(_host, _port);
			_stream = _tcp.GetStream();
			WriteRaw("<stream:stream xmlns='jabber:component:accept' xmlns:stream='http://etherx.jabber.org/streams' to='" + SecurityElement.Escape(Domain) + "'>");
			_reader = XmlReader.Create(_stream, new XmlReaderSettings { IgnoreWhitespace = true, CloseInput = false });
			while (_reader.Read() && _reader.NodeType != XmlNodeType.Element) { }
			string id = _reader.GetAttribute("id");
			using (SHA1 sha = SHA1.Create())
				WriteRaw("<handshake>" + BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(id + _secret))).Replace("-", "").ToLowerInvariant() + "</handshake>");
			XmlElement answer = ReadElement();
			if (answer == null || answer.LocalName != "handshake")
				throw new IOException("The server refused the gateway component: " + answer?.OuterXml);
			new Thread(ReadLoop) { IsBackground = true, Name = "Gateway " + Domain }.Start();
		}

		public void Dispose()
		{
			try { if (_tcp != null && _tcp.Connected) WriteRaw("</stream:stream>"); } catch (IOException) { }
			_tcp?.Close();
		}

		private XmlElement ReadElement()
		{
			while (_reader.Read())
			{
				if (_reader.NodeType == XmlNodeType.EndElement) return null;
				if (_reader.NodeType != XmlNodeType.Element) continue;
				XmlDocument doc = new XmlDocument();
				using (XmlReader sub = _reader.ReadSubtree()) doc.Load(sub);
				return doc.DocumentElement;
			}
			return null;
		}

		private void ReadLoop()
		{
			try
			{
				XmlElement e;
				while ((e = ReadElement()) != null)
					if (e.LocalName == "iq") Answer(e.OwnerDocument);
			}
			catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is XmlException) { }
		}

		private void Answer(XmlDocument doc)
		{
			XmlElement root = doc.DocumentElement, child = null;
			string type = root.GetAttribute("type");
			if (type != "get" && type != "set") return;
			foreach (XmlNode n in root.ChildNodes)
				if ((child = n as XmlElement) != null) break;
			_requests.TryGetValue(type + "|" + child?.LocalName + "|" + child?.NamespaceURI, out Func<Packet> make);
			Packet request = make == null ? new IQGetPacket(child?.NamespaceURI, child?.LocalName, null) : make();
			try
			{
				request.SetProperties(doc);
				if (make == null) throw new FeatureNotImplementedPacketException(request, "The gateway does not serve " + child?.LocalName + " (" + child?.NamespaceURI + ")");
				Send(Result(request));
			}
			catch (PacketException e) { Send(new IQErrorResponse(request, e)); }
			catch (Exception e) { Send(new IQErrorResponse(request, new NotAcceptablePacketException(request, e.Message))); }
		}

		private Packet Result(Packet request)
		{
			string from = request.From.ToString();
			lock (_lock)
			{
				_sites.TryGetValue(from, out Site site);
				switch (request)
				{
					case RegisterSiteSetPacket rs:
						site = new Site { Account = request.From.BareJID, SiteGuid = rs.SiteGuid, Name = rs.SiteName, Online = rs.Online, Version = new Version(rs.Major, rs.Minor, rs.Build, rs.Revision) };
						_sites[from] = site;
						_products.TryGetValue(site.Account, out ProductCollection<RegisteredProduct> products);
						return new RegisterSiteResultResponse(rs) { Result = ResponseType.Success, MaxReconnectDelay = TimeSpan.FromMinutes(30), RegisteredProducts = products ?? new ProductCollection<RegisteredProduct>() };
					case RegisterCamerasSetPacket rc:
						return new RegisterCamerasResultResponse(rc) { Result = Store(site, rc.Cameras) };
					case UpdateCamerasSetPacket uc:
						return new UpdateCamerasResultResponse(uc) { Result = Store(site, uc.Cameras) };
					case StorageSpaceGetPacket ss:
						long total = 0;
						if (site != null && _products.TryGetValue(site.Account, out ProductCollection<RegisteredProduct> paid))
							foreach (RegisteredProduct p in paid)
								if (p.DateExpires >= DateTime.Now) total += p.Sum(ProductLimitType.Storage);
						return new StorageSpaceResultPacket(ss) { Total = total, Protected = 0, Unprotected = 0 };
					case StoredVideosGetPacket sv:
						return new StoredVideosResultResponse(sv) { Files = new Collection<VideoFile>() };
					case VideoStreamEndedGetPacket se:
						if (site != null) site.EndedStreams.Add(se.StreamName);
						return new VideoStreamEndedResultResponse(se) { Result = site == null ? ResponseType.Failed_UnregisteredSite : ResponseType.Success };
				}
			}
			return null;
		}

		private static ResponseType Store(Site site, RegisterCameraCollection cameras)
		{
			if (site == null) return ResponseType.Failed_UnregisteredSite;
			foreach (RegisterCamera c in cameras)
				site.Cameras[c.Mac] = c;
			return ResponseType.Success;
		}

		private void Send(Packet p)
		{
			p.From = new JabberID(Domain);
			WriteRaw(p.GetXML());
		}

		private void WriteRaw(string xml)
		{
			byte[] data = Encoding.UTF8.GetBytes(xml);
			lock (_stream) _stream.Write(data, 0, data.Length);
		}
	}
}
