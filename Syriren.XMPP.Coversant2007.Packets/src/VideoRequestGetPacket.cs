/*
 * Defines the IQ request that asks for a video stream, and its reply. VideoRequestGetPacket
 * carries the stream name, URL, time limit, data rate, frame rate, requesting IP address, stream
 * type, frame size and a list of video sources. GetProperties writes each field as a child of the
 * VideoRequest element and each source as an attributed source element under a sources element.
 * SetProperties reads them back, supplying fallback values for most fields. The reply,
 * VideoRequestResultResponse, carries only a StateCodes value; the get packet names that type in
 * its base constructor, so the answer is parsed as that class.
 */
using System;
using System.Xml;
using System.Net;
using Coversant.SoapBox.Core.IQ;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Base;
using Syriren.Core.Types;
using Syriren.Core.Types.XMPP;
using Syriren.Core.Types.RemoteViewing;
using Syriren.Core.Interfaces.RemoteViewing;
using System.Collections.Generic;
using Coversant.Trace;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	#region IQ packets

	[Traceable(TraceLevel.Instance)]
	[AsynchronousPacketAttribute(typeof(GenericIQGetPacket))]
	public class VideoRequestGetPacket : IQGetPacket, IVideoStream
	{
		#region VideoRequest properties

		private string _streamName;
		/// <summary>
		/// When writing, null and empty lists are treated alike: no source elements are emitted.
		/// SetProperties replaces the list only when the sources element has children, so a parsed
		/// packet without sources keeps null.
		/// </summary>
		private List<IVideoSource> _sources;
		private Uri _url;
		/// <summary>
		/// Serialized as an xs:duration, so five minutes is written as "PT5M".
		/// </summary>
		private TimeSpan _timeLimit;
		private int _dataRate;
		private short _frameRate;
		private IPAddress _requestIP;
		private StreamType _stream;
		private short _width;
		private short _height;

		[PacketPayload]
		public string StreamName
		{
			get { return _streamName; }
			set { _streamName = value; }
		}
		[PacketPayload]
		public List<IVideoSource> Sources
		{
			get { return _sources; }
			set { _sources = value; }
		}
		[PacketPayload]
		public Uri Url
		{
			get { return _url; }
			set { if (value == null) throw new ArgumentNullException("Uri"); _url = value; }
		}
		[PacketPayload]
		public TimeSpan TimeLimit
		{
			get { return _timeLimit; }
			set { _timeLimit = value; }
		}
		[PacketPayload]
		public int DataRate
		{
			get { return _dataRate; }
			set { _dataRate = value; }
		}
		[PacketPayload]
		public short FrameRate
		{
			get { return _frameRate; }
			set { _frameRate = value; }
		}
		[PacketPayload]
		public IPAddress RequestIP
		{
			get { return _requestIP; }
			set { _requestIP = value; }
		}
		[PacketPayload]
		public StreamType Stream
		{
			get { return _stream; }
			set { _stream = value; }
		}
		[PacketPayload]
		public short Width
		{
			get { return _width; }
			set { _width = value; }
		}
		[PacketPayload]
		public short Height
		{
			get { return _height; }
			set { _height = value; }
		}
		#endregion
		#region packet definition
		public VideoRequestGetPacket()
			:
			base(VideoStreamConstants.VideoRequestGetNamespace, VideoStreamConstants.VideoRequestElementName, typeof(VideoRequestResultResponse))
		{ }
		public VideoRequestGetPacket(JabberID to)
			: base(VideoStreamConstants.VideoRequestGetNamespace, VideoStreamConstants.VideoRequestElementName, typeof(VideoRequestResultResponse), to)
		{ }
		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			XmlElement request = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.VideoRequestElementName];
			XMLNodeUtilities.SetElementText(request, "StreamName", this.StreamName, VideoStreamConstants.VideoRequestIQNamespace);
			// Url and RequestIP must be set before this runs, because ToString is called on both.
			XMLNodeUtilities.SetElementText(request, "Url", this.Url.ToString(), VideoStreamConstants.VideoRequestIQNamespace);
			XMLNodeUtilities.SetElementText(request, "TimeLimit", XmlConvert.ToString(this.TimeLimit), VideoStreamConstants.VideoRequestIQNamespace);
			XMLNodeUtilities.SetElementText(request, "DataRate", this.DataRate.ToString(), VideoStreamConstants.VideoRequestIQNamespace);
			XMLNodeUtilities.SetElementText(request, "FrameRate", this.FrameRate.ToString(), VideoStreamConstants.VideoRequestIQNamespace);
			XMLNodeUtilities.SetElementText(request, "RequestIP", this.RequestIP.ToString(), VideoStreamConstants.VideoRequestIQNamespace);
			// StreamType travels as its integer value and is cast back when read.
			XMLNodeUtilities.SetElementText(request, "Stream", ((int)this.Stream).ToString(), VideoStreamConstants.VideoRequestIQNamespace);
			XMLNodeUtilities.SetElementText(request, "Width", this.Width.ToString(), VideoStreamConstants.VideoRequestIQNamespace);
			XMLNodeUtilities.SetElementText(request, "Height", this.Height.ToString(), VideoStreamConstants.VideoRequestIQNamespace);
						
			XmlElement sources = XMLNodeUtilities.GetCreateElement(request, VideoStreamConstants.VideoRequestSourcesElementName, VideoStreamConstants.VideoRequestIQNamespace, true);
			if (this._sources != null && this._sources.Count > 0)
			{
				foreach (IVideoSource s in this._sources)
				{
					// Each entry is cast to VideoSource to reach its fields, so a list holding any
					// other IVideoSource implementation throws InvalidCastException here.
					VideoSource vs = (VideoSource)s;
					// This literal equals VideoStreamConstants.VideoRequestGetSourcesNamespace.
					XmlElement xmlsource = sources.OwnerDocument.CreateElement("source", "urn:syriren-com:xmpp:video:source");
					XMLNodeUtilities.SetAttribute(xmlsource, "StreamFunction", ((int)vs.StreamFunction).ToString());
					// CameraMac becomes text through an explicit conversion on its type;
					// SetProperties uses the reverse conversion from string.
					XMLNodeUtilities.SetAttribute(xmlsource, "CameraMac", (string)(vs.CameraMac));
					XMLNodeUtilities.SetAttribute(xmlsource, "File", (string)(vs.File));
					XMLNodeUtilities.SetAttribute(xmlsource, "Interval", vs.Interval, 0);
					sources.AppendChild(xmlsource);
				}
			}
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement request = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.VideoRequestElementName];
			
			StreamName = XMLNodeUtilities.GetNodeText(request["StreamName"]);
			// The empty fallback is not a valid URI, so empty text makes the Uri constructor
			// throw; the Url setter also refuses null.
			Url = new Uri(XMLNodeUtilities.GetNodeText(request["Url"], ""));
			// Fallbacks are no time limit ("PT0S"), a data rate of 144000, 15 frames, stream type
			// 0 and a 320 by 240 frame. Frame rate, width and height go through Convert.ToInt16,
			// so text such as "40000", above 32767, throws OverflowException.
			TimeLimit = XmlConvert.ToTimeSpan(XMLNodeUtilities.GetNodeText(request["TimeLimit"], "PT0S"));
			DataRate = Convert.ToInt32(XMLNodeUtilities.GetNodeText(request["DataRate"], "144000"));
			FrameRate = Convert.ToInt16(XMLNodeUtilities.GetNodeText(request["FrameRate"], "15"));
			// Empty text, including the empty fallback, makes IPAddress.Parse throw
			// FormatException.
			RequestIP = IPAddress.Parse(XMLNodeUtilities.GetNodeText(request["RequestIP"], ""));	//use parser
			Stream = (StreamType)Convert.ToInt32(XMLNodeUtilities.GetNodeText(request["Stream"], "0"));
			Width = Convert.ToInt16(XMLNodeUtilities.GetNodeText(request["Width"], "320"));
			Height = Convert.ToInt16(XMLNodeUtilities.GetNodeText(request["Height"], "240"));

			XmlElement sources = request[VideoStreamConstants.VideoRequestSourcesElementName];
			if (sources.HasChildNodes)
			{
				// A fresh list replaces any earlier one. Every child node is cast to XmlElement,
				// so the sources element is expected to hold only elements.
				this._sources = new List<IVideoSource>();
				foreach (XmlNode n in sources)
				{
					XmlElement el = (XmlElement)n;
					VideoSource source = new VideoSource();
					source.Interval = XMLNodeUtilities.GetIntegerAttribute(el, "Interval");
					// GetAttribute returns an empty string for an absent attribute, so an absent
					// CameraMac and an empty one both become null; File is handled the same way
					// below.
					if (String.IsNullOrEmpty(el.GetAttribute("CameraMac")))
					{
						source.CameraMac = null;
					}
					else
					{
						source.CameraMac = (MacAddress)(el.GetAttribute("CameraMac"));
					}
					if (String.IsNullOrEmpty(el.GetAttribute("File")))
					{
						source.File = null;
					}
					else
					{
						source.File = (el.GetAttribute("File"));
					}
					source.StreamFunction = (StreamFunctionType)(XMLNodeUtilities.GetIntegerAttribute(el, "StreamFunction"));
					this._sources.Add(source);
				}
			}

		} 
		public override Packet CreateInstance()
		{
			return new VideoRequestGetPacket();
		}
		#endregion
	}

	[Traceable(TraceLevel.Instance)]
	[AsynchronousPacketAttribute(typeof(IQResultResponse))]
	public class VideoRequestResultResponse : IQResultPacket, IRemoteViewingStateResult
	{
		#region RequestVideoStream properties

		private StateCodes _resultCode;

		public StateCodes State
		{
			get { return _resultCode; }
			set { _resultCode = value; }
		}

		#endregion

		/// <summary>
		/// Always reports no exception and discards any value assigned, so only State reaches the
		/// XML.
		/// </summary>
		public Exception ResultException
		{
			get
			{
				return null;
			}
			set
			{
				return;
			}
		}


		#region packet definition

		public VideoRequestResultResponse()
			: base(VideoStreamConstants.VideoRequestIQNamespace, VideoStreamConstants.VideoRequestElementName)
		{ }
		public VideoRequestResultResponse(VideoRequestGetPacket p)
			: base(VideoStreamConstants.VideoRequestIQNamespace, VideoStreamConstants.VideoRequestElementName, p)
		{ }

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			XmlElement root = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.VideoRequestElementName];
			// The element name is lowercase "state", unlike the capitalized names in the request;
			// SetProperties reads the same name with 0 as the fallback.
			XMLNodeUtilities.SetElementText(root, "state", ((int)this.State).ToString(), VideoStreamConstants.VideoRequestIQNamespace);
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement root = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.VideoRequestElementName];
			State = (StateCodes)Convert.ToInt32(XMLNodeUtilities.GetNodeText(root["state"], "0"));
		
		} 
		public override Packet CreateInstance()
		{
			return new VideoRequestResultResponse();
		}
		#endregion
	}

	#endregion
}
