using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Xml;

namespace SyriRen.Evrotec.Utilities
{
	/// <summary>
	/// Exchanges whole XML documents over a connected socket: each document is sent as UTF-8 text followed by a
	/// NUL byte, which ends it.
	/// </summary>
	public sealed class XmlDocumentNetworkStream : IDisposable
	{
		private const byte DocumentTerminator = 0;

		private readonly NetworkStream m_stream;

		/// <param name="receiveTimeout">milliseconds to wait for a document, -1 for no limit</param>
		/// <param name="sendTimeout">milliseconds to wait for a document to be sent, -1 for no limit</param>
		public XmlDocumentNetworkStream(Socket connection, int receiveTimeout, int sendTimeout)
		{
			connection.ReceiveTimeout = receiveTimeout < 0 ? 0 : receiveTimeout;
			connection.SendTimeout = sendTimeout < 0 ? 0 : sendTimeout;
			m_stream = new NetworkStream(connection, false);
		}

		/// <summary>Waits for the next document; null when the other side closed the connection.</summary>
		public XmlDocument Receive()
		{
			MemoryStream buffer = new MemoryStream();
			int value;
			while ((value = m_stream.ReadByte()) != DocumentTerminator)
			{
				if (value < 0)
				{
					return null;
				}
				buffer.WriteByte((byte)value);
			}
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(Encoding.UTF8.GetString(buffer.ToArray()));
			return document;
		}

		public void Send(XmlDocument document)
		{
			byte[] data = Encoding.UTF8.GetBytes(document.OuterXml);
			m_stream.Write(data, 0, data.Length);
			m_stream.WriteByte(DocumentTerminator);
			m_stream.Flush();
		}

		public void Dispose()
		{
			m_stream.Dispose();
		}
	}
}
