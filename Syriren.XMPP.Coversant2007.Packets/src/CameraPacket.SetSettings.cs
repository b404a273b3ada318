/*
 * Defines an XMPP IQ set packet that carries a camera's settings, and its empty result reply.
 * GetProperties writes each property into a camera element under the constants' namespace, and
 * SetProperties reads that same element back into the properties, so the two must agree on element
 * names. Nullable settings are written only when they have a value. The result packet adds nothing
 * to its base beyond naming the same element. The request packet implements the camera,
 * registration and device interfaces, so it can stand in for those objects.
 */
using System;
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Syriren.Core.Interfaces;
using Syriren.Core.Interfaces.Device;
using Syriren.Core.Types;
using Syriren.Core.Types.XMPP;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	[AsynchronousPacket(typeof(GenericIQSetPacket))]
	public class CameraSetSettingsPacket : IQSetPacket, ICamera, IRegisterCamera, IDevice
	{
		/// <summary>
		/// The base constructor receives the namespace, the element name and the reply packet type,
		/// CameraSetSettingsResultResponse.
		/// </summary>
		public CameraSetSettingsPacket() : base(CameraSettingsConstants.CameraSettingsNamespaceUri, CameraSettingsConstants.CameraSettingsElementName, typeof(CameraSetSettingsResultResponse))
		{ }

		/// <summary>
		/// Same as the default constructor, but addressed to the given JabberID.
		/// </summary>
		public CameraSetSettingsPacket(JabberID to) : base(CameraSettingsConstants.CameraSettingsNamespaceUri, CameraSettingsConstants.CameraSettingsElementName, typeof(CameraSetSettingsResultResponse), to)
		{ }

		/// <summary>
		/// Runs the base first. The lookup that follows relies on the IQ and its camera element
		/// being present after that call.
		/// </summary>
		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			
			XmlElement camera = properties[IQNames.IQ][CameraSettingsConstants.CameraSettingsElementName, CameraSettingsConstants.CameraSettingsNamespaceUri];

			XMLNodeUtilities.SetElementText(camera, "siteguid", SiteGuid.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			// The MAC is written in the form ToEvrotecString gives, and SetProperties parses it
			// back with the MacAddress constructor.
			XMLNodeUtilities.SetElementText(camera, "mac", Mac.ToEvrotecString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			// Booleans and numbers are written with ToString, e.g. True and 15; Convert.ToBoolean
			// reads True back.
			XMLNodeUtilities.SetElementText(camera, "isonline", Online.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			XMLNodeUtilities.SetElementText(camera, "firmwareVersion", Firmware, CameraSettingsConstants.CameraSettingsNamespaceUri);
			XMLNodeUtilities.SetElementText(camera, "name", Name, CameraSettingsConstants.CameraSettingsNamespaceUri);
			XMLNodeUtilities.SetElementText(camera, "productId", ProductId.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			// Mirror and Invert are written as attributes of one imageOrientation element, with
			// Invert written as the flip attribute.
			System.Xml.XmlElement imgOrientation = XMLNodeUtilities.GetCreateElement(camera, "imageOrientation", CameraSettingsConstants.CameraSettingsNamespaceUri, true, true);
			XMLNodeUtilities.SetAttribute(imgOrientation, "mirror", Mirror.ToString());
			XMLNodeUtilities.SetAttribute(imgOrientation, "flip", Invert.ToString());
			XMLNodeUtilities.SetElementText(camera, "resolution", Resolution, CameraSettingsConstants.CameraSettingsNamespaceUri);
			XMLNodeUtilities.SetElementText(camera, "frameRate", FrameRate.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			XMLNodeUtilities.SetElementText(camera, "bitRate", BitRate.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			// The nullable LED and backlight settings are left out when unset, and SetProperties
			// turns a missing element back into null.
			if (EnableStatusLed.HasValue)
				XMLNodeUtilities.SetElementText(camera, "enableStatusLed", EnableStatusLed.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			if (EnableMotionLed.HasValue)
				XMLNodeUtilities.SetElementText(camera, "enableMotionLed", EnableMotionLed.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			if (EnableBacklight.HasValue)
				XMLNodeUtilities.SetElementText(camera, "enableBacklight", EnableBacklight.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			XMLNodeUtilities.SetElementText(camera, "enableMotionDetection", EnableMotionDetection.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			XMLNodeUtilities.SetElementText(camera, "motionSensitivity", MotionSensitivity.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
			// The alerts element and its four children are written only when AlertsEnabled has a
			// value. Otherwise MinAlertMotion, MaxAlertFrequency and AlertAction are not sent.
			if (AlertsEnabled.HasValue)
			{
				System.Xml.XmlElement alerts = XMLNodeUtilities.GetCreateElement(camera, "alerts", CameraSettingsConstants.CameraSettingsNamespaceUri, true, true);
				XMLNodeUtilities.SetElementText(alerts, "enabled", AlertsEnabled.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
				XMLNodeUtilities.SetElementText(alerts, "minAlertMotion", MinAlertMotion.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
				XMLNodeUtilities.SetElementText(alerts, "maxAlertFrequency", MaxAlertFrequency.ToString(), CameraSettingsConstants.CameraSettingsNamespaceUri);
				XMLNodeUtilities.SetElementText(alerts, "action", AlertAction, CameraSettingsConstants.CameraSettingsNamespaceUri);
			}
		}

		/// <summary>
		/// Reads the values back from the same element names GetProperties writes. Malformed text,
		/// e.g. a non-numeric frameRate, makes the Convert calls throw FormatException.
		/// </summary>
		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			
			XmlElement camera = properties[IQNames.IQ][CameraSettingsConstants.CameraSettingsElementName, CameraSettingsConstants.CameraSettingsNamespaceUri];

			// A siteguid that is not a valid GUID throws here, before any other value is set.
			SiteGuid = new Guid(XMLNodeUtilities.GetNodeText(camera["siteguid"]));
			Mac = new MacAddress(XMLNodeUtilities.GetNodeText(camera["mac"]));
			// isonline and the other booleans go through Convert.ToBoolean, which accepts True or
			// False in any case.
			Online = Convert.ToBoolean(XMLNodeUtilities.GetNodeText(camera["isonline"]));
			Firmware = XMLNodeUtilities.GetNodeText(camera["firmwareVersion"]);
			Name = XMLNodeUtilities.GetNodeText(camera["name"]);
			// productId and the other integers go through Convert.ToInt32, so text outside the int
			// range throws OverflowException.
			ProductId = Convert.ToInt32(XMLNodeUtilities.GetNodeText(camera["productId"]));
			// Both orientation flags are read as attributes of the one imageOrientation element.
			Mirror = XMLNodeUtilities.GetBooleanAttribute(camera["imageOrientation"], "mirror");
			Invert = XMLNodeUtilities.GetBooleanAttribute(camera["imageOrientation"], "flip");
			// Resolution is kept as plain text and is not parsed.
			Resolution = XMLNodeUtilities.GetNodeText(camera["resolution"]);
			FrameRate = Convert.ToInt32(XMLNodeUtilities.GetNodeText(camera["frameRate"]));
			BitRate = Convert.ToInt32(XMLNodeUtilities.GetNodeText(camera["bitRate"]));
			// Each optional flag becomes null when its element is absent, and is parsed only when
			// the element is present.
			EnableStatusLed = (camera["enableStatusLed"] != null ? new Nullable<bool>(Convert.ToBoolean(XMLNodeUtilities.GetNodeText(camera["enableStatusLed"]))) : new Nullable<bool>());
			EnableMotionLed = (camera["enableMotionLed"] != null ? new Nullable<bool>(Convert.ToBoolean(XMLNodeUtilities.GetNodeText(camera["enableMotionLed"]))) : new Nullable<bool>());
			EnableBacklight = (camera["enableBacklight"] != null ? new Nullable<bool>(Convert.ToBoolean(XMLNodeUtilities.GetNodeText(camera["enableBacklight"]))) : new Nullable<bool>());
			EnableMotionDetection = Convert.ToBoolean(XMLNodeUtilities.GetNodeText(camera["enableMotionDetection"]));
			MotionSensitivity = Convert.ToInt32(XMLNodeUtilities.GetNodeText(camera["motionSensitivity"]));
			XmlElement alerts = camera["alerts"];
			// Without an alerts element, only AlertsEnabled is reset; MinAlertMotion,
			// MaxAlertFrequency and AlertAction keep whatever they held before.
			if (alerts == null)
			{
				AlertsEnabled = new Nullable<bool>();
				return;
			}
			// Inside alerts, a missing enabled element still gives null, separately from the other
			// three values.
			AlertsEnabled = (alerts["enabled"] != null ? new Nullable<bool>(Convert.ToBoolean(XMLNodeUtilities.GetNodeText(alerts["enabled"]))) : new Nullable<bool>());
			MinAlertMotion = Convert.ToInt32(XMLNodeUtilities.GetNodeText(alerts["minAlertMotion"]));
			MaxAlertFrequency = Convert.ToInt32(XMLNodeUtilities.GetNodeText(alerts["maxAlertFrequency"]));
			AlertAction = XMLNodeUtilities.GetNodeText(alerts["action"]);
		}

		/// <summary>
		/// Returns what the base creates, unlike the result packet, which returns a new instance of
		/// its own type.
		/// </summary>
		public override Packet CreateInstance()
		{
			return base.CreateInstance();
		}

		/// <summary>
		/// Starts as a new MacAddress, so Mac is not null before a value is set.
		/// </summary>
		private MacAddress _mac = new MacAddress();
		private Guid _siteGuid;
		private string _name;
		private bool _online;
		private string _firmware;
		private int _productId;
		private bool _mirror;
		private bool _invert;
		private string _resolution;
		private int _frameRate;
		private int _bitRate;
		/// <summary>
		/// These nullable fields mark settings that may be left out of the packet.
		/// </summary>
		private Nullable<bool> _enableStatusLed;
		private Nullable<bool> _enableMotionLed;
		private Nullable<bool> _enableBacklight;
		private bool _enableMotionDetection;
		private int _motionSensitivity;
		private Nullable<bool> _alertsEnabled;
		private int _minAlertMotion;
		private int _maxAlertFrequency;
		private string _alertAction;

		/// <summary>
		/// PacketPayload marks each property that travels in the packet's payload.
		/// </summary>
		[PacketPayload]
		public MacAddress Mac
		{
			get
			{
				return _mac;
			}
			set
			{
				// The value is converted to String through MacAddress's conversion operator, and a
				// null string throws ArgumentNullException.
				if ((String) value == null)
					throw new ArgumentNullException("Mac");
				_mac = value;
			}
		}

		[PacketPayload]
		public Guid SiteGuid
		{
			get
			{
				return _siteGuid;
			}
			set
			{
				_siteGuid = value;
			}
		}

		[PacketPayload]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		[PacketPayload]
		public bool Online
		{
			get
			{
				return _online;
			}
			set
			{
				_online = value;
			}
		}

		[PacketPayload]
		public string Firmware
		{
			get
			{
				return _firmware;
			}
			set
			{
				_firmware = value;
			}
		}

		[PacketPayload]
		public int ProductId
		{
			get
			{
				return _productId;
			}
			set
			{
				_productId = value;
			}
		}

		[PacketPayload]
		public bool Mirror
		{
			get
			{
				return _mirror;
			}
			set
			{
				_mirror = value;
			}
		}

		[PacketPayload]
		public bool Invert
		{
			get
			{
				return _invert;
			}
			set
			{
				_invert = value;
			}
		}

		[PacketPayload]
		public string Resolution
		{
			get
			{
				return _resolution;
			}
			set
			{
				_resolution = value;
			}
		}

		[PacketPayload]
		public int FrameRate
		{
			get
			{
				return _frameRate;
			}
			set
			{
				_frameRate = value;
			}
		}

		[PacketPayload]
		public int BitRate
		{
			get
			{
				return _bitRate;
			}
			set
			{
				_bitRate = value;
			}
		}

		[PacketPayload]
		public Nullable<bool> EnableStatusLed
		{
			get
			{
				return _enableStatusLed;
			}
			set
			{
				_enableStatusLed = value;
			}
		}

		[PacketPayload]
		public Nullable<bool> EnableMotionLed
		{
			get
			{
				return _enableMotionLed;
			}
			set
			{
				_enableMotionLed = value;
			}
		}

		[PacketPayload]
		public Nullable<bool> EnableBacklight
		{
			get
			{
				return _enableBacklight;
			}
			set
			{
				_enableBacklight = value;
			}
		}

		[PacketPayload]
		public bool EnableMotionDetection
		{
			get
			{
				return _enableMotionDetection;
			}
			set
			{
				_enableMotionDetection = value;
			}
		}

		[PacketPayload]
		public int MotionSensitivity
		{
			get
			{
				return _motionSensitivity;
			}
			set
			{
				_motionSensitivity = value;
			}
		}

		[PacketPayload]
		public Nullable<bool> AlertsEnabled
		{
			get
			{
				return _alertsEnabled;
			}
			set
			{
				_alertsEnabled = value;
			}
		}

		[PacketPayload]
		public int MinAlertMotion
		{
			get
			{
				return _minAlertMotion;
			}
			set
			{
				_minAlertMotion = value;
			}
		}

		[PacketPayload]
		public int MaxAlertFrequency
		{
			get
			{
				return _maxAlertFrequency;
			}
			set
			{
				_maxAlertFrequency = value;
			}
		}

		[PacketPayload]
		public string AlertAction
		{
			get
			{
				return _alertAction;
			}
			set
			{
				_alertAction = value;
			}
		}
	}

	/// <summary>
	/// Reply to the settings set. It carries no payload of its own, and both of its property
	/// methods only call the base.
	/// </summary>
	[AsynchronousPacket(typeof(IQResultResponse))]
	public class CameraSetSettingsResultResponse : IQResultPacket
	{
		public CameraSetSettingsResultResponse() : base(CameraSettingsConstants.CameraSettingsNamespaceUri, CameraSettingsConstants.CameraSettingsElementName)
		{ }

		/// <summary>
		/// Builds the reply to the given request packet through the base constructor.
		/// </summary>
		public CameraSetSettingsResultResponse(CameraSetSettingsPacket p) : base(CameraSettingsConstants.CameraSettingsNamespaceUri, CameraSettingsConstants.CameraSettingsElementName, p)
		{ }

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
		}

		/// <summary>
		/// Creates a new, empty reply of this type.
		/// </summary>
		public override Packet CreateInstance()
		{
			return new CameraSetSettingsResultResponse();
		}
	}
	
	/// <summary>
	/// Namespace and element name shared by the request and its reply; both sides of the exchange
	/// must use the same values.
	/// </summary>
	public class CameraSettingsConstants
	{
		public const string CameraSettingsNamespaceUri = "urn:syriren-com:xmpp:iq:camera:settings";
		public const string CameraSettingsElementName = "camera";
	}
}
