/*
 * Defines the IQ exchange that reports a finished video stream, and its acknowledgement.
 * VideoStreamEndedGetPacket carries the stream name, stream type, URL and final StateCodes value,
 * plus a duration whose meaning DurationValid guards. VideoStreamEndedResultResponse answers with
 * a ResponseType code and optional exception text. Both classes let the base class handle the
 * envelope, write their fields as children of the VideoStreamEnded element under the IQ element,
 * and read them back from the same place. The get packet names its reply type in its base
 * constructor, so the answer is parsed as VideoStreamEndedResultResponse.
 */
using System;
using System.Xml;
using Coversant.SoapBox.Core.IQ;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Base;
using Syriren.Core.Types.XMPP;
using Syriren.Core.Interfaces.RemoteViewing;
using Syriren.Core.Types.RemoteViewing;
using Coversant.Trace;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	#region IQ packets

	[Traceable(TraceLevel.Instance)]
	[AsynchronousPacketAttribute(typeof(GenericIQGetPacket))]
	public class VideoStreamEndedGetPacket : IQGetPacket, IVideoStreamEnded, IRemoteViewingStateResult, IVideoDuration
	{
		#region VideoStreamEnded properties

		private string _streamName;
		private StreamType _streamType;
		/// <summary>
		/// Must be assigned before GetProperties, which calls ToString on it; the setter refuses
		/// null.
		/// </summary>
		private Uri _url;

		/// <summary>
		/// State and the duration fields let this request carry an outcome itself, through the same
		/// IRemoteViewingStateResult and IVideoDuration interfaces that
		/// EndVideoStreamResultResponse implements.
		/// </summary>
		private StateCodes _state;
		/// <summary>
		/// Tells the receiver whether Duration holds a real value; Duration is written either way.
		/// </summary>
		private bool _durationValid;
		private TimeSpan _duration;

		[PacketPayload]
		public string StreamName
		{
			get { return _streamName; }
			set { _streamName = value; }
		}
		[PacketPayload]
		public StreamType Stream
		{
			get { return _streamType; }
			set { _streamType = value; }
		}
		[PacketPayload]
		public Uri Url
		{
			get { return _url; }
			set { if (value == null) throw new ArgumentNullException("Uri"); _url = value; }
		}
		[PacketPayload]
		public StateCodes State
		{
			get { return _state; }
			set { _state = value; }
		}

		[PacketPayload]
		public bool DurationValid
		{
			get { return _durationValid; }
			set { _durationValid = value; }
		}

		[PacketPayload]
		public TimeSpan Duration
		{
			get { return _duration; }
			set { _duration = value; }
		}

		#endregion
		#region packet definition
		public VideoStreamEndedGetPacket()
			:
			base(VideoStreamConstants.VideoStreamEndedGetNamespace, VideoStreamConstants.VideoStreamEndedElementName, typeof(VideoStreamEndedResultResponse))
		{ }
		public VideoStreamEndedGetPacket(JabberID to)
			: base(VideoStreamConstants.VideoStreamEndedGetNamespace, VideoStreamConstants.VideoStreamEndedElementName, typeof(VideoStreamEndedResultResponse), to)
		{ }
		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			XmlElement root = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.VideoStreamEndedElementName];
			XMLNodeUtilities.SetElementText(root, "StreamName", this.StreamName, VideoStreamConstants.VideoStreamEndedGetNamespace);
			XMLNodeUtilities.SetElementText(root, "Stream", ((int)this.Stream).ToString(), VideoStreamConstants.VideoStreamEndedGetNamespace);
			XMLNodeUtilities.SetElementText(root, "Url", this.Url.ToString(), VideoStreamConstants.VideoStreamEndedGetNamespace);
			XMLNodeUtilities.SetElementText(root, "State", ((int)this.State).ToString(), VideoStreamConstants.VideoStreamEndedGetNamespace);
			// XmlConvert writes "true" or "false" here, while the end-stream reply writes "1" or
			// "0". XmlConvert.ToBoolean reads all four, and the "0" fallback in SetProperties
			// means false.
			XMLNodeUtilities.SetElementText(root, "DurationValid", XmlConvert.ToString(this.DurationValid), VideoStreamConstants.VideoStreamEndedGetNamespace);
			XMLNodeUtilities.SetElementText(root, "Duration", XmlConvert.ToString(this.Duration), VideoStreamConstants.VideoStreamEndedGetNamespace);

		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement root = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.VideoStreamEndedElementName];
			StreamName = XMLNodeUtilities.GetNodeText(root["StreamName"]);
			Stream = (StreamType)Convert.ToInt32(XMLNodeUtilities.GetNodeText(root["Stream"], "0"));
			// No fallback is given for Url, and the Uri constructor throws on text it cannot
			// parse, so this element must hold a valid URI.
			Url = new Uri(XMLNodeUtilities.GetNodeText(root["Url"]));
			State = (StateCodes)Convert.ToInt32(XMLNodeUtilities.GetNodeText(root["State"], "0"));
			DurationValid = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(root["DurationValid"], "0"));
			// A missing duration falls back to TimeSpan.Zero, serialized as "PT0S".
			Duration = XmlConvert.ToTimeSpan(XMLNodeUtilities.GetNodeText(root["Duration"], XmlConvert.ToString(TimeSpan.Zero)));
		}
		public override Packet CreateInstance()
		{
			return new VideoStreamEndedGetPacket();
		}
		#endregion
	}

	[Traceable(TraceLevel.Instance)]
	[AsynchronousPacketAttribute(typeof(IQResultResponse))]
	public class VideoStreamEndedResultResponse : IQResultPacket, IRemoteViewingResult
	{
		#region VideoStreamEnded properties

		private ResponseType _resultCode;
		/// <summary>
		/// Travels only as text. GetProperties writes Exception.ToString, which includes the type
		/// name and message, and SetProperties wraps that whole text as the Message of a plain
		/// Exception, so the original exception type is not restored.
		/// </summary>
		private Exception _exception;

		[PacketPayload]
		public ResponseType Result
		{
			get { return _resultCode; }
			set { _resultCode = value; }
		}
		[PacketPayload]
		public Exception ResultException
		{
			get { return _exception; }
			set { _exception = value; }
		}
		#endregion
		#region packet definition

		public VideoStreamEndedResultResponse()
			: base(VideoStreamConstants.VideoStreamEndedIQNamespace, VideoStreamConstants.VideoStreamEndedElementName)
		{ }
		public VideoStreamEndedResultResponse(VideoStreamEndedGetPacket p)
			: base(VideoStreamConstants.VideoStreamEndedIQNamespace, VideoStreamConstants.VideoStreamEndedElementName, p)
		{ }
		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			XmlElement root = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.VideoStreamEndedElementName];
			// The ResponseType travels as its integer, and a reply without resultcode reads back
			// as 0.
			XMLNodeUtilities.SetElementText(root, "resultcode", ((int)this.Result).ToString(), VideoStreamConstants.VideoStreamEndedIQNamespace);
			// The exception element is written only when an exception is set; SetProperties leaves
			// ResultException unchanged when the element is absent.
			if (this.ResultException != null)
			{
				XMLNodeUtilities.SetElementText(root, "exception", this.ResultException.ToString(), VideoStreamConstants.VideoStreamEndedIQNamespace);
			}
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement root = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.VideoStreamEndedElementName];
			Result = (ResponseType)Convert.ToInt32(XMLNodeUtilities.GetNodeText(root["resultcode"], "0"));
			if (root["exception"] != null)
			{
				ResultException = new Exception(XMLNodeUtilities.GetNodeText(root["exception"]));
			}
		}
		public override Packet CreateInstance()
		{
			return new VideoStreamEndedResultResponse();
		}
		#endregion
	}
	#endregion
}
