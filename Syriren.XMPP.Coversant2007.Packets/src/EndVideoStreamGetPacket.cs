/*
 * Defines the request and reply of an IQ exchange that asks a peer to stop a video stream named by
 * URL and stream name. The get packet passes its reply type to its base constructor, so the answer
 * is parsed as EndVideoStreamResultResponse. That reply reports a StateCodes value and how long
 * the stream ran, with DurationValid saying whether the duration is meaningful. In GetProperties,
 * each class lets the base class handle the IQ envelope, then writes its payload into the
 * EndVideoStream element under the IQ element. In SetProperties, it reads the payload back from
 * the same place.
 */
using System;
using System.Xml;
using Coversant.SoapBox.Core.IQ;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Base;
using Syriren.Core.Types.XMPP;
using Syriren.Core.Types.RemoteViewing;
using Syriren.Core.Interfaces.RemoteViewing;
using Coversant.Trace;


namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	#region IQ packets

	/// <summary>
	/// This class represents the various packets associated with the "end video stream" procedure.
	/// </summary>
	[Traceable(TraceLevel.Instance)]
		[AsynchronousPacketAttribute(typeof(GenericIQGetPacket))]
	public class EndVideoStreamGetPacket : IQGetPacket, IEndVideoStream
	{
		#region EndVideoStream properties

		/// <summary>
		/// Stays null on a new packet until Url is assigned, and the setter refuses null;
		/// GetProperties calls ToString on it, so a URL must be set before the packet is written.
		/// </summary>
		private Uri _url;
		private string _streamName;
		[PacketPayload]
		public Uri Url
		{
			get { return _url; }
			set { if (value == null) throw new ArgumentNullException("Uri"); _url = value; }
		}
		[PacketPayload]
		public string StreamName
		{
			get { return _streamName; }
			set { _streamName = value; }
		}
		#endregion
		#region packet definition
		public EndVideoStreamGetPacket()
			:
			base(VideoStreamConstants.EndVideoStreamGetNamespace, VideoStreamConstants.EndVideoStreamElementName, typeof(EndVideoStreamResultResponse))
		{ }
		public EndVideoStreamGetPacket(JabberID to)
			: base(VideoStreamConstants.EndVideoStreamGetNamespace, VideoStreamConstants.EndVideoStreamElementName, typeof(EndVideoStreamResultResponse), to)
		{ }
		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			// The payload element is found by local name under the IQ element, and the cast
			// assumes it is there.
			XmlElement root = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.EndVideoStreamElementName];
			XMLNodeUtilities.SetElementText(root, "Url", this.Url.ToString(), VideoStreamConstants.EndVideoStreamGetNamespace);
			XMLNodeUtilities.SetElementText(root, "StreamName", this.StreamName, VideoStreamConstants.EndVideoStreamGetNamespace);
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement root = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.EndVideoStreamElementName];
			// The value goes through the Url setter, so text the Uri constructor cannot parse
			// throws here instead of leaving a bad value.
			Url = new Uri(XMLNodeUtilities.GetNodeText(root["Url"]));
			StreamName = XMLNodeUtilities.GetNodeText(root["StreamName"]);
		}
		public override Packet CreateInstance()
		{
			return new EndVideoStreamGetPacket();
		}
		#endregion
	}

	[Traceable(TraceLevel.Instance)]
	[AsynchronousPacketAttribute(typeof(IQResultResponse))]
	public class EndVideoStreamResultResponse : IQResultPacket, IRemoteViewingStateResult, IVideoDuration
	{
		#region ResponseVideoStreamEnded properties

		private StateCodes _resultCode;

		private bool _durationValid;
		private TimeSpan _duration;

		[PacketPayload]
		public StateCodes State
		{
			get { return _resultCode; }
			set { _resultCode = value; }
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

		public EndVideoStreamResultResponse()
			: base(VideoStreamConstants.EndVideoStreamGetNamespace, VideoStreamConstants.EndVideoStreamElementName)
		{ }
		public EndVideoStreamResultResponse(EndVideoStreamGetPacket p)
			: base(VideoStreamConstants.EndVideoStreamGetNamespace, VideoStreamConstants.EndVideoStreamElementName, p)
		{ }
		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			XmlElement root = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.EndVideoStreamElementName];
			// The enum goes out as its integer, so a state whose value is 2 is written as "2", and
			// SetProperties casts it back.
			XMLNodeUtilities.SetElementText(root, "State", ((int)this.State).ToString(), VideoStreamConstants.EndVideoStreamGetNamespace);
			// Written as "1" or "0"; XmlConvert.ToBoolean accepts these as well as "true" and
			// "false" when reading back.
			XMLNodeUtilities.SetElementText(root, "DurationValid", (this.DurationValid ? "1" : "0"), VideoStreamConstants.EndVideoStreamGetNamespace);
			// XmlConvert writes an xs:duration, so 90 seconds becomes "PT1M30S".
			XMLNodeUtilities.SetElementText(root, "Duration", XmlConvert.ToString(this.Duration), VideoStreamConstants.EndVideoStreamGetNamespace);
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement root = (XmlElement)properties[IQPacket.ElementName][VideoStreamConstants.EndVideoStreamElementName];
			// Each read supplies fallback text: state 0, DurationValid "0" (false), and a duration
			// of TimeSpan.Zero written as "PT0S".
			this.State = (StateCodes)Convert.ToInt32(XMLNodeUtilities.GetNodeText(root["State"], "0"));
			this.DurationValid = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(root["DurationValid"], "0"));
			this.Duration = XmlConvert.ToTimeSpan(XMLNodeUtilities.GetNodeText(root["Duration"], XmlConvert.ToString(TimeSpan.Zero)));

		} 
		public override Packet CreateInstance()
		{
			return new EndVideoStreamResultResponse();
		}
		#endregion
	}

	#endregion
}
