// Stand-in for Coversant.SoapBox.Core of the Coversant SoapBox XMPP library: the client session (TCP, stream,
// SASL PLAIN, resource bind, session), sending packets, matching iq results to requests, parsing incoming stanzas
// into the registered packet types and calling their handlers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core.IQ;
using Coversant.SoapBox.Core.Message;
using Coversant.SoapBox.Core.Presence;
using Coversant.Trace;

namespace Coversant.SoapBox.Core
{
	public class ConnectionOptions
	{
		/// <summary><paramref name="server"/> is both the host to connect to and the XMPP domain.</summary>
		public ConnectionOptions(string server, int port) { Server = server; Port = port; }
		public string Server { get; }
		public int Port { get; }
		public CultureInfo StreamCulture { get; set; }
	}

	public enum ConnectionCloseReason { ClientClosed, ServerClosed, StreamError, SocketError }

	public class StreamOpenEventArgs : EventArgs
	{
		public StreamOpenEventArgs(string from, string status, string features) { SessionFrom = from; Status = status; StreamFeatures = features; }
		public string SessionFrom { get; }
		public string Status { get; }
		public string StreamFeatures { get; }
	}

	public class NotAuthorizedSASLException : Exception
	{
		public NotAuthorizedSASLException(string message) : base(message) { }
	}

	/// <summary>Registers every [AsynchronousPacket] class of an assembly as a parser of incoming stanzas.</summary>
	public static class AssemblyPacketScanner
	{
		public static void BuildPriorityTrees(Assembly assembly, Session session)
		{
			Type[] types;
			try { types = assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
			foreach (Type t in types)
			{
				if (t.IsAbstract || !typeof(Packet).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null) continue;
				foreach (TraceableAttribute a in t.GetCustomAttributes(typeof(TraceableAttribute), false))
					Tracer.ClassLoaded(t, a.Level);
				foreach (AsynchronousPacketAttribute a in t.GetCustomAttributes(typeof(AsynchronousPacketAttribute), false))
					session.AddParser((Packet)Activator.CreateInstance(t), a.PacketKind);
			}
		}
	}

	public class Session : PacketFactory, IDisposable
	{
		private const string StreamNs = "http://etherx.jabber.org/streams";
		private const int LoginTimeout = 30000, RequestTimeout = 30000;
		private static long s_socketIds;

		private readonly ConnectionOptions _options;
		private readonly long _socketId = Interlocked.Increment(ref s_socketIds);
		private readonly Dictionary<string, Pending> _pending = new Dictionary<string, Pending>();
		private readonly object _writeLock = new object();
		private TcpClient _tcp;
		private NetworkStream _stream;
		private XmlReader _reader;
		private int _nextId;
		private volatile bool _connected, _closing;

		private class Pending
		{
			public IQPacket Request;
			public readonly TaskCompletionSource<Packet> Result = new TaskCompletionSource<Packet>();
		}

		public delegate void OnAsynchronousExceptionEventHandler(Exception ex);
		public delegate void OnAsynchronousExceptionWithSocketIDEventHandler(Exception ex, long socketID);
		public delegate void StreamOpenEventEventHandler(StreamOpenEventArgs eventArgs);
		public delegate void StreamCloseEventEventHandler(ConnectionCloseReason reason);

		public event OnAsynchronousExceptionEventHandler OnAsynchronousException;
		public event OnAsynchronousExceptionWithSocketIDEventHandler OnAsynchronousExceptionWithSocketID;
		public event StreamOpenEventEventHandler StreamOpenEvent;
		public event StreamCloseEventEventHandler StreamCloseEvent;

		private Session(ConnectionOptions options) { _options = options; }

		public bool IsConnected { get { return _connected; } }
		public bool IsAuthenticated { get; private set; }
		public JabberID ClientJID { get; private set; }

		#region Login

		public static IAsyncResult BeginLogin(string userName, string password, string resource, bool autoConnect, ConnectionOptions options, AsyncCallback callback, object state)
		{
			TaskCompletionSource<Session> tcs = new TaskCompletionSource<Session>(state);
			ThreadPool.QueueUserWorkItem(_ =>
			{
				Session s = new Session(options);
				try { s.Login(userName, password, resource); tcs.SetResult(s); }
				catch (Exception e) { s.Dispose(); tcs.SetException(e); }
				callback?.Invoke(tcs.Task);
			});
			return tcs.Task;
		}

		public static Session EndLogin(IAsyncResult ar) { return ((Task<Session>)ar).GetAwaiter().GetResult(); }

		private void Login(string user, string password, string resource)
		{
			_tcp = new TcpClient();
			try
			{
				if (!_tcp.ConnectAsync(_options.Server, _options.Port).Wait(LoginTimeout))
					throw new Base.TimeoutException("Connecting to " + _options.Server + ":" + _options.Port + " timed out");
			}
			catch (AggregateException e) when (e.InnerException is SocketException) { throw e.InnerException; }
			_stream = _tcp.GetStream();
			_stream.ReadTimeout = LoginTimeout;
			_connected = true;
			try
			{
				XmlElement features = OpenStream();
				if (!features.InnerXml.Contains(">PLAIN<"))
					throw new NotAuthorizedSASLException("The server offers no SASL PLAIN");
				string auth = Convert.ToBase64String(Encoding.UTF8.GetBytes("\0" + user + "\0" + password));
				WriteRaw("<auth xmlns='urn:ietf:params:xml:ns:xmpp-sasl' mechanism='PLAIN'>" + auth + "</auth>", typeof(Session));
				XmlElement answer = ReadElement();
				if (answer == null || answer.LocalName != "success")
					throw new NotAuthorizedSASLException(answer == null ? "Stream closed" : answer.InnerXml);
				IsAuthenticated = true;
				features = OpenStream();
				XmlElement bound = LoginIQ("<bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'><resource>" + SecurityElement.Escape(resource) + "</resource></bind>");
				ClientJID = new JabberID(bound.InnerText);
				if (features["session", "urn:ietf:params:xml:ns:xmpp-session"] != null)
					LoginIQ("<session xmlns='urn:ietf:params:xml:ns:xmpp-session'/>");
			}
			catch (IOException e) when (e.InnerException is SocketException se && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock))
			{
				throw new Base.TimeoutException("The server did not answer the login in time");
			}
			_stream.ReadTimeout = Timeout.Infinite;
			new Thread(ReadLoop) { IsBackground = true, Name = "XMPP reader " + ClientJID }.Start();
		}

		private XmlElement OpenStream()
		{
			CultureInfo c = _options.StreamCulture;
			WriteRaw("<?xml version='1.0'?><stream:stream to='" + SecurityElement.Escape(_options.Server) + "' xmlns='jabber:client' xmlns:stream='" + StreamNs + "' version='1.0'"
				+ (c != null && c.Name.Length > 0 ? " xml:lang='" + c.Name + "'" : "") + ">", typeof(Session));
			_reader = XmlReader.Create(_stream, new XmlReaderSettings { IgnoreWhitespace = true, DtdProcessing = DtdProcessing.Prohibit, CloseInput = false });
			while (_reader.Read() && _reader.NodeType != XmlNodeType.Element) { }
			if (_reader.LocalName != "stream" || _reader.NamespaceURI != StreamNs)
				throw new IOException("The server did not open an XMPP stream");
			string from = _reader.GetAttribute("from");
			XmlElement features = ReadElement();
			if (features == null || features.LocalName != "features")
				throw new IOException("The server refused the stream: " + features?.OuterXml);
			StreamOpenEvent?.Invoke(new StreamOpenEventArgs(from, "open", features.OuterXml));
			return features;
		}

		private XmlElement LoginIQ(string payload)
		{
			WriteRaw("<iq type='set' id='login" + Interlocked.Increment(ref _nextId) + "'>" + payload + "</iq>", typeof(Session));
			XmlElement answer = ReadElement();
			if (answer == null || answer.GetAttribute("type") != "result")
				throw new IOException("Login step failed: " + answer?.OuterXml);
			return answer;
		}

		#endregion

		#region Sending

		/// <summary>Sends the packet. An iq get/set waits for its result and returns it (type=error throws the matching PacketException); other packets return null.</summary>
		public Packet Send(Packet p)
		{
			if (!(p is IQPacket iq) || (iq.IQType != "get" && iq.IQType != "set"))
			{
				Write(p);
				return null;
			}
			if (iq.ID == null) iq.ID = "c" + Interlocked.Increment(ref _nextId);
			Pending pending = new Pending { Request = iq };
			lock (_pending) _pending[iq.ID] = pending;
			try
			{
				Write(p);
				if (!((IAsyncResult)pending.Result.Task).AsyncWaitHandle.WaitOne(RequestTimeout))
					throw new Base.TimeoutException("No answer to " + iq.ChildElementName + " (" + iq.ChildNamespace + ") from " + iq.To);
				return pending.Result.Task.GetAwaiter().GetResult();
			}
			finally
			{
				lock (_pending) _pending.Remove(iq.ID);
			}
		}

		public IAsyncResult BeginSend(Packet p, AsyncCallback callback)
		{
			Task<Packet> t = Task.Run(() => Send(p));
			if (callback != null) t.ContinueWith(done => callback(done));
			return t;
		}

		public Packet EndSend(IAsyncResult ar) { return ((Task<Packet>)ar).GetAwaiter().GetResult(); }

		public void SendAndForget(Packet p) { Write(p); }

		private void Write(Packet p) { WriteRaw(p.GetXML(), p.GetType()); }

		private void WriteRaw(string xml, Type source)
		{
			if (!_connected) throw new InvalidOperationException("The XMPP session is not connected");
			byte[] data = Encoding.UTF8.GetBytes(xml);
			lock (_writeLock) _stream.Write(data, 0, data.Length);
			Tracer.Write(source, TraceLevel.Verbose, "SENT " + xml);
		}

		public void CloseStream()
		{
			if (!_connected) return;
			_closing = true;
			WriteRaw("</stream:stream>", typeof(Session));
		}

		public void Dispose()
		{
			_closing = true;
			_connected = false;
			_tcp?.Close();
		}

		#endregion

		#region Receiving

		private XmlElement ReadElement()
		{
			while (_reader.Read())
			{
				if (_reader.NodeType == XmlNodeType.EndElement) return null;
				if (_reader.NodeType != XmlNodeType.Element) continue;
				XmlDocument doc = new XmlDocument();
				using (XmlReader sub = _reader.ReadSubtree()) doc.Load(sub);
				Tracer.Write(typeof(Session), TraceLevel.Verbose, "RECV " + doc.DocumentElement.OuterXml);
				return doc.DocumentElement;
			}
			return null;
		}

		private void ReadLoop()
		{
			ConnectionCloseReason reason = ConnectionCloseReason.ServerClosed;
			try
			{
				XmlElement e;
				while ((e = ReadElement()) != null)
				{
					if (e.LocalName == "error" && e.NamespaceURI == StreamNs)
					{
						reason = ConnectionCloseReason.StreamError;
						RaiseAsyncException(new IOException("XMPP stream error: " + e.InnerXml));
						break;
					}
					try { Dispatch(e.OwnerDocument); }
					catch (Exception ex) { RaiseAsyncException(ex); }
				}
			}
			catch (Exception ex)
			{
				reason = ConnectionCloseReason.SocketError;
				if (!_closing) RaiseAsyncException(ex);
			}
			if (_closing) reason = ConnectionCloseReason.ClientClosed;
			_connected = false;
			_tcp.Close();
			lock (_pending)
				foreach (Pending p in _pending.Values)
					p.Result.TrySetException(new IOException("The XMPP stream was closed (" + reason + ")"));
			StreamCloseEvent?.Invoke(reason);
		}

		private void RaiseAsyncException(Exception ex)
		{
			OnAsynchronousException?.Invoke(ex);
			OnAsynchronousExceptionWithSocketID?.Invoke(ex, _socketId);
		}

		private void Dispatch(XmlDocument doc)
		{
			XmlElement root = doc.DocumentElement;
			string type = root.GetAttribute("type");
			if (root.LocalName == "iq") DispatchIQ(doc, root, type);
			else if (root.LocalName == "message") DispatchMessage(doc, type);
			else if (root.LocalName == "presence") DispatchPresence(doc, type);
		}

		private void DispatchIQ(XmlDocument doc, XmlElement root, string type)
		{
			if (type == "result" || type == "error")
			{
				Pending pending;
				lock (_pending) _pending.TryGetValue(root.GetAttribute("id"), out pending);
				if (type == "error")
				{
					IQErrorResponse error = new IQErrorResponse();
					error.SetProperties(doc);
					if (pending != null) pending.Result.TrySetException(error.ToException());
					else Deliver(error);
					return;
				}
				if (pending == null)
				{
					IQResultResponse unsolicited = new IQResultResponse();
					unsolicited.SetProperties(doc);
					Deliver(unsolicited);
					return;
				}
				try
				{
					Type resultType = pending.Request.ResultType ?? typeof(IQResultResponse);
					Packet result = ((Packet)Activator.CreateInstance(resultType)).CreateInstance();
					result.SetProperties(doc);
					pending.Result.TrySetResult(result);
				}
				catch (Exception ex) { pending.Result.TrySetException(ex); }
				return;
			}

			XmlElement child = null;
			foreach (XmlNode n in root.ChildNodes)
				if ((child = n as XmlElement) != null) break;
			Packet proto = null;
			if (child != null)
				lock (Sync) IQParsers.TryGetValue(IQKey(type, child.LocalName, child.NamespaceURI), out proto);
			Packet p = proto != null ? proto.CreateInstance()
				: type == "set" ? new IQSetPacket(child?.NamespaceURI, child?.LocalName, null) : (Packet)new IQGetPacket(child?.NamespaceURI, child?.LocalName, null);
			try { p.SetProperties(doc); }
			catch (Exception ex)
			{
				SendError(p, new NotAcceptablePacketException(p, "The request could not be read: " + ex.Message));
				return;
			}
			bool handled = Deliver(p);
			if (proto == null || !handled)
				SendError(p, new FeatureNotImplementedPacketException(p, (proto == null ? "No packet type is registered for " : "No handler is registered for ") + child?.LocalName + " (" + child?.NamespaceURI + ")"));
		}

		private void SendError(Packet request, PacketException error)
		{
			try { SendAndForget(new IQErrorResponse(request, error)); }
			catch (Exception ex) { RaiseAsyncException(ex); }
		}

		private void DispatchMessage(XmlDocument doc, string type)
		{
			Packet p = null;
			lock (Sync)
				foreach (Packet proto in MessageParsers)
					if (proto.MatchesXML(doc)) { p = proto.CreateInstance(); break; }
			if (p == null) p = type == "error" ? new MessageErrorPacket() : new NormalMessagePacket();
			p.SetProperties(doc);
			Deliver(p);
		}

		private void DispatchPresence(XmlDocument doc, string type)
		{
			PresencePacket p;
			switch (type)
			{
				case "unavailable": p = new UnavailableRequest(); break;
				case "probe": p = new ProbeRequest(); break;
				case "subscribe": p = new SubscribeRequest(); break;
				case "subscribed": p = new SubscribedResponse(); break;
				case "unsubscribe": p = new UnsubscribeRequest(); break;
				case "unsubscribed": p = new UnsubscribedResponse(); break;
				case "error": p = new ErrorResponse(); break;
				default: p = new AvailableRequest(); break;
			}
			p.SetProperties(doc);
			Deliver(p);
		}

		/// <summary>Calls the handlers registered for the packet's exact type on a pool thread; false when there are none.</summary>
		private bool Deliver(Packet p)
		{
			PacketReceivedDelegate handlers = HandlersFor(p.GetType());
			if (handlers == null) return false;
			ThreadPool.QueueUserWorkItem(_ =>
			{
				foreach (PacketReceivedDelegate h in handlers.GetInvocationList())
				{
					try { h(p); }
					catch (Exception ex) { RaiseAsyncException(ex); }
				}
			});
			return true;
		}

		#endregion
	}
}
