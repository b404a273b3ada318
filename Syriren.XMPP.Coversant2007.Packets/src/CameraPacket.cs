/*
 * Builds and parses a pair of XMPP IQ payloads in the "urn:syriren-com:xmpp:iq:camera:settings"
 * namespace. The request carries only a camera MAC address; the result carries device identity,
 * image format, LED, motion-detection and alert settings, plus lists of the values each setting
 * may take. In both classes GetProperties writes the fields into the "camera" child of the "iq"
 * element, and SetProperties reads them back from the same place, each after calling its base
 * implementation. The request names the result type in its base constructor, and the result's
 * second constructor takes the request it answers. CreateInstance returns a blank object of the
 * same type with default fields.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Syriren.Core.Types;
using Syriren.Core.Interfaces;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Syriren.Core.Types.XMPP;
using Syriren.Core.Interfaces.Device;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	#region CameraGetSettingsPacket

	/// <summary>
	/// The CameraGetSettings IQ command
	/// </summary>
	[AsynchronousPacket(typeof(GenericIQGetPacket))]
	public class CameraGetSettingsPacket : IQGetPacket, IDevice
	{
		/// <summary>
		/// Mac address of the camera to get the settings for
		/// </summary>
		private MacAddress _mac;


		/// <summary>
		/// Constructor
		/// </summary>
		public CameraGetSettingsPacket() : base("urn:syriren-com:xmpp:iq:camera:settings", "camera", typeof(CameraGetSettingsResultResponse))
		{
			// A default MacAddress is set here, and the Mac setter rejects null, so _mac is never
			// null and GetProperties can call ToEvrotecString without a check.
			_mac = new MacAddress();
		}


		/// <summary>
		/// Constructor with destination
		/// </summary>
		/// <param name="to"></param>
		public CameraGetSettingsPacket(JabberID to) : base("urn:syriren-com:xmpp:iq:camera:settings", "camera", typeof(CameraGetSettingsResultResponse), to)
		{
			// Matches the parameterless constructor except that the destination JID is passed on
			// to the base class.
			_mac = new MacAddress();
		}


		/// <summary>
		/// Get the properties
		/// </summary>
		/// <param name="properties"></param>
		public override void GetProperties(XmlNode properties)
		{
			// Runs the base serialization first, then looks up the "camera" element under "iq" and
			// writes the MAC as its "mac" child. The lookup depends on the base call having
			// produced both elements in this namespace.
			base.GetProperties(properties);
			XmlElement queryNode = properties["iq"]["camera", "urn:syriren-com:xmpp:iq:camera:settings"];

			// Mac
			XMLNodeUtilities.SetElementText(queryNode, "mac", this._mac.ToEvrotecString(), "urn:syriren-com:xmpp:iq:camera:settings");
		}


		/// <summary>
		/// Set the properties
		/// </summary>
		/// <param name="properties"></param>
		public override void SetProperties(XmlNode properties)
		{
			// Parses the "mac" child into a new MacAddress and assigns the field directly; a new
			// instance is never null, so the setter's check is not needed here.
			base.SetProperties(properties);
			XmlElement queryNode = properties["iq"]["camera", "urn:syriren-com:xmpp:iq:camera:settings"];

			// Mac
			this._mac = new MacAddress(XMLNodeUtilities.GetNodeText(queryNode["mac"]));
		}


		/// <summary>
		/// Create an instance of this packet type
		/// </summary>
		/// <returns></returns>
		public override Packet CreateInstance()
		{
			// The new packet starts with a default MAC; nothing from this instance is copied into
			// it.
			return new CameraGetSettingsPacket();
		}


		/// <summary>
		/// Mac address
		/// </summary>
		[PacketPayload]
		public MacAddress Mac
		{
			get
			{
				return this._mac;
			}
			set
			{
				// Keeps _mac non-null, which both GetProperties and the Mac getter rely on.
				if (value == null)
					throw new ArgumentNullException("Mac");
				this._mac = value;
			}
		}

	}
	#endregion


	#region CameraGetSettingsResultResponse

	/// <summary>
	/// The reply to a CameraGetSettings IQ command
	/// </summary>
	[AsynchronousPacket(typeof(IQResultResponse))]
	public class CameraGetSettingsResultResponse : IQResultPacket, ICamera, IRegisterCamera, IDevice, ICameraConstraints
	{
		// Device settings
		private Guid _siteGuid;
		/// <summary>
		/// These fields are written as child elements of "camera". MaxNameLength is the exception
		/// and goes out as the "maxLength" attribute of "name".
		/// </summary>
		private MacAddress _mac;
		private bool _online;
		private String _firmware;
		private String _name;
		private int _maxNameLength;
		private int _productId;

		// Image settings
		private bool _mirror;
		private bool _invert;
		private String _resolution;
		private int _frameRate;
		private int _bitRate;
		/// <summary>
		/// Name/value pairs that become "option" elements under frameRate/options.
		/// </summary>
		private List<KeyValuePair<string, string>> _allowedFrameRates;
		/// <summary>
		/// Each entry holds a resolution's name and value and its own list of allowed bit rates.
		/// </summary>
		private AllowedResolutionCollection _allowedResolutions;

		// Hardware LED settings
		private bool? _enableStatusLed;
		/// <summary>
		/// Like _enableStatusLed and _enableBacklight, null means the setting is absent:
		/// GetProperties then omits the element, and SetProperties sets null when the element is
		/// missing.
		/// </summary>
		private bool? _enableMotionLed;
		private bool? _enableBacklight;

		// Motion detection settings
		private bool _enableMotionDetection;
		private int _motionSensitivity;
		private int _motionSensitivityMin;
		private int _motionSensitivityMax;

		// Alert settings
		private bool? _alertsEnabled;
		/// <summary>
		/// When _alertsEnabled is null, GetProperties writes no "alerts" element, so this and every
		/// other alert field is left out of the XML.
		/// </summary>
		private int _minAlertMotion;
		private int _maxAlertFrequency;

		/// <summary>
		/// Units, min and max go out as attributes of the "minAlertMotion" element, not as separate
		/// elements.
		/// </summary>
		private String _minAlertMotionUnits;
		private int _minAlertMotionMin;
		private int _minAlertMotionMax;

		/// <summary>
		/// Units, min and max go out as attributes of the "maxAlertFrequency" element.
		/// </summary>
		private String _maxAlertFrequencyUnits;
		private int _maxAlertFrequencyMin;
		private int _maxAlertFrequencyMax;

		/// <summary>
		/// The chosen action is the text of alerts/action/value; _alertActions lists the choices
		/// under alerts/action/options.
		/// </summary>
		private String _alertAction;
		private List<KeyValuePair<string, string>> _alertActions;


		#region Basic Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public CameraGetSettingsResultResponse() : base("urn:syriren-com:xmpp:iq:camera:settings", "camera")
		{
			// The three lists are created up front so SetProperties can call Clear and Add, and
			// GetProperties can read Count, without null checks. The string fields start out null.
			this._mac = new MacAddress();
			this._allowedFrameRates = new List<KeyValuePair<string, string>>();
			this._allowedResolutions = new AllowedResolutionCollection();
			this._alertActions = new List<KeyValuePair<string, string>>();
		}
		#endregion

		#region Async Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public CameraGetSettingsResultResponse(CameraGetSettingsPacket p) : base("urn:syriren-com:xmpp:iq:camera:settings", "camera", p)
		{
			// Same field setup as the parameterless constructor; the request is passed to the base
			// class to pair this result with it.
			this._mac = new MacAddress();
			this._allowedFrameRates = new List<KeyValuePair<string, string>>();
			this._allowedResolutions = new AllowedResolutionCollection();
			this._alertActions = new List<KeyValuePair<string, string>>();
		}
		#endregion


		#region GetProperties

		/// <summary>
		/// Get the properties
		/// </summary>
		/// <param name="properties"></param>
		public override void GetProperties(XmlNode properties)
		{
			// Serializes every setting under the "camera" element. Nullable LED flags and the
			// whole alerts block are written only when they have a value.
			base.GetProperties(properties);
			XmlElement queryNode = properties["iq"]["camera", "urn:syriren-com:xmpp:iq:camera:settings"];


			#region Device Settings

			// siteguid
			XMLNodeUtilities.SetElementText(queryNode, "siteguid", this.SiteGuid.ToString(), "urn:syriren-com:xmpp:iq:camera:settings");

			// mac address
			XMLNodeUtilities.SetElementText(queryNode, "mac", this.Mac.ToEvrotecString(), "urn:syriren-com:xmpp:iq:camera:settings");

			// online
			XMLNodeUtilities.SetElementText(queryNode, "isonline", XmlConvert.ToString(this.Online), "urn:syriren-com:xmpp:iq:camera:settings");

			// firmware
			XMLNodeUtilities.SetElementText(queryNode, "firmwareVersion", this.Firmware, "urn:syriren-com:xmpp:iq:camera:settings");

			// name
			XmlElement devname = XMLNodeUtilities.GetCreateElement(queryNode, "name", "urn:syriren-com:xmpp:iq:camera:settings", true, true);
			// The "maxLength" attribute is always written, but text is added only for a non-empty
			// Name. An unnamed camera therefore yields an empty "name" element that carries only
			// the attribute.
			XMLNodeUtilities.SetAttribute(devname, "maxLength", this.MaxNameLength.ToString());
			if (!String.IsNullOrEmpty(this.Name))
				devname.InnerText = this.Name;

			// module
			XMLNodeUtilities.SetElementText(queryNode, "productId", this.ProductId.ToString(), "urn:syriren-com:xmpp:iq:camera:settings");
			#endregion


			#region Image Settings


			// image orientation
			XmlElement imageorientation = XMLNodeUtilities.GetCreateElement(queryNode, "imageOrientation", "urn:syriren-com:xmpp:iq:camera:settings", true, true);
			// Invert is written as the attribute named "flip", and SetProperties reads "flip" back
			// into Invert.
			XMLNodeUtilities.SetAttribute(imageorientation, "mirror", XmlConvert.ToString(this.Mirror));
			XMLNodeUtilities.SetAttribute(imageorientation, "flip", XmlConvert.ToString(this.Invert));

			// resolution
			XmlElement resNode = XMLNodeUtilities.GetCreateElement(queryNode, "resolution", "urn:syriren-com:xmpp:iq:camera:settings", true);
			// Produces the shape resolution/value plus, when options exist,
			// resolution/options/resolutionItem elements with "name" and "value" attributes.
			XMLNodeUtilities.SetElementText(resNode, "value", this._resolution, "urn:syriren-com:xmpp:iq:camera:settings");

			// resolution options
			if (this._allowedResolutions != null && this._allowedResolutions.Count > 0)
			{
				// The options element is written only when at least one allowed resolution exists.
				XmlElement resoptionsNode = XMLNodeUtilities.GetCreateElement(resNode, "options", "urn:syriren-com:xmpp:iq:camera:settings", true);
				foreach (AllowedResolution ar in this._allowedResolutions)
				{
					XmlElement resItemNode = resoptionsNode.OwnerDocument.CreateElement("resolutionItem", "urn:syriren-com:xmpp:iq:camera:settings");
					XMLNodeUtilities.SetAttribute(resItemNode, "name", ar.Name);
					XMLNodeUtilities.SetAttribute(resItemNode, "value", ar.Value);
					if (ar.AllowedBitRates != null && ar.AllowedBitRates.Count > 0)
					{
						XmlElement bitratesNode = XMLNodeUtilities.GetCreateElement(resoptionsNode, "bitRateItems", "urn:syriren-com:xmpp:iq:camera:settings", true);
						foreach (KeyValuePair<string, string> item in ar.AllowedBitRates)
						{
							XmlElement bitrateItemNode = bitratesNode.OwnerDocument.CreateElement("bitRateItem", "urn:syriren-com:xmpp:iq:camera:settings");
							XMLNodeUtilities.SetAttribute(bitrateItemNode, "name", item.Key);
							XMLNodeUtilities.SetAttribute(bitrateItemNode, "value", item.Value);
							bitratesNode.AppendChild(bitrateItemNode);
						}
						// XmlNode.AppendChild takes a node out of its current parent before
						// inserting it. The "bitRateItems" element therefore ends up under this
						// resolutionItem, which is where SetProperties looks for it.
						resItemNode.AppendChild(bitratesNode);
					}
					resoptionsNode.AppendChild(resItemNode);
				}
			}


			// framerate
			XmlElement frameNode = XMLNodeUtilities.GetCreateElement(queryNode, "frameRate", "urn:syriren-com:xmpp:iq:camera:settings", true);
			// Frame rate options use elements named "option", not "resolutionItem", and
			// SetProperties reads each list under its own names.
			XMLNodeUtilities.SetElementText(frameNode, "value", this.FrameRate.ToString(), "urn:syriren-com:xmpp:iq:camera:settings");
			// framerate options
			if (this._allowedFrameRates != null && this._allowedFrameRates.Count > 0)
			{
				XmlElement framerateoptionsNode = XMLNodeUtilities.GetCreateElement(frameNode, "options", "urn:syriren-com:xmpp:iq:camera:settings", true);
				foreach (KeyValuePair<string, string> item in this._allowedFrameRates)
				{
					XmlElement frameItemNode = framerateoptionsNode.OwnerDocument.CreateElement("option", "urn:syriren-com:xmpp:iq:camera:settings");
					XMLNodeUtilities.SetAttribute(frameItemNode, "name", item.Key);
					XMLNodeUtilities.SetAttribute(frameItemNode, "value", item.Value);
					framerateoptionsNode.AppendChild(frameItemNode);
				}
			}

			// This single current bit rate is separate from the per-resolution bit rate choices
			// above. The LED flags that follow are written as "1"/"0", and XmlConvert.ToBoolean
			// accepts these as well as "true"/"false".
			XMLNodeUtilities.SetElementText(queryNode, "bitRate", this.BitRate.ToString(), "urn:syriren-com:xmpp:iq:camera:settings");
			#endregion


			// enable led
			if (EnableStatusLed != null)
				XMLNodeUtilities.SetElementText(queryNode, "enableStatusLed", EnableStatusLed.Value ? "1" : "0", "urn:syriren-com:xmpp:iq:camera:settings");

			// motion led
			if (EnableMotionLed != null)
				XMLNodeUtilities.SetElementText(queryNode, "enableMotionLed", EnableMotionLed.Value ? "1" : "0", "urn:syriren-com:xmpp:iq:camera:settings");

			// backlight
			if (EnableBacklight != null)
				XMLNodeUtilities.SetElementText(queryNode, "enableBacklight", EnableBacklight.Value ? "1" : "0", "urn:syriren-com:xmpp:iq:camera:settings");

			// motion detection
			XMLNodeUtilities.SetElementText(queryNode, "enableMotionDetection", XmlConvert.ToString(this.EnableMotionDetection), "urn:syriren-com:xmpp:iq:camera:settings");

			// motion sensitivity
			XMLNodeUtilities.SetElementText(queryNode, "motionSensitivity", this.MotionSensitivity.ToString(), "urn:syriren-com:xmpp:iq:camera:settings");
			// The attributes are added to the "motionSensitivity" element written just above, so
			// that write must come first.
			XMLNodeUtilities.SetAttribute(queryNode["motionSensitivity"], "min", this.MotionSensitivityMin.ToString());
			XMLNodeUtilities.SetAttribute(queryNode["motionSensitivity"], "max", this.MotionSensitivityMax.ToString());


			#region Alert Settings

			// The whole "alerts" element depends on AlertsEnabled having a value. If SetProperties
			// read an "alerts" element without "enabled", the other alert values are kept in the
			// object but left out when it is serialized again.
			if (this._alertsEnabled != null)
			{
				// alert
				XmlElement alertNode = XMLNodeUtilities.GetCreateElement(queryNode, "alerts", "urn:syriren-com:xmpp:iq:camera:settings", true, true);
				// alerts on/off
				XMLNodeUtilities.SetElementText(alertNode, "enabled", this.AlertsEnabled.Value ? "1" : "0", "urn:syriren-com:xmpp:iq:camera:settings");

				// alert motion
				XMLNodeUtilities.SetElementText(alertNode, "minAlertMotion", this.MinAlertMotion.ToString(), "urn:syriren-com:xmpp:iq:camera:settings");
				// These attributes go on the "minAlertMotion" element written on the line above.
				XMLNodeUtilities.SetAttribute(alertNode["minAlertMotion"], "units", this.MinAlertMotionUnits);
				XMLNodeUtilities.SetAttribute(alertNode["minAlertMotion"], "min", this.MinAlertMotionMin.ToString());
				XMLNodeUtilities.SetAttribute(alertNode["minAlertMotion"], "max", this.MinAlertMotionMax.ToString());

				// alert frequencies
				XMLNodeUtilities.SetElementText(alertNode, "maxAlertFrequency", this.MaxAlertFrequency.ToString(), "urn:syriren-com:xmpp:iq:camera:settings");
				XMLNodeUtilities.SetAttribute(alertNode["maxAlertFrequency"], "units", this.MaxAlertFrequencyUnits);
				XMLNodeUtilities.SetAttribute(alertNode["maxAlertFrequency"], "min", this.MaxAlertFrequencyMin.ToString());
				XMLNodeUtilities.SetAttribute(alertNode["maxAlertFrequency"], "max", this.MaxAlertFrequencyMax.ToString());

				// alert actions 
				XmlElement actionNode = XMLNodeUtilities.GetCreateElement(alertNode, "action", "urn:syriren-com:xmpp:iq:camera:settings", true);
				// AlertAction may still be null here if it was never set or the received XML had
				// none.
				XMLNodeUtilities.SetElementText(actionNode, "value", this.AlertAction, "urn:syriren-com:xmpp:iq:camera:settings");
				if (this._alertActions != null && this._alertActions.Count > 0)
				{
					// Action choices are written only when the list is non-empty.
					XmlElement optionsNode = XMLNodeUtilities.GetCreateElement(actionNode, "options", "urn:syriren-com:xmpp:iq:camera:settings", true);
					foreach (KeyValuePair<string, string> item in this._alertActions)
					{
						XmlElement optionItemNode = optionsNode.OwnerDocument.CreateElement("option", "urn:syriren-com:xmpp:iq:camera:settings");
						XMLNodeUtilities.SetAttribute(optionItemNode, "name", item.Key);
						XMLNodeUtilities.SetAttribute(optionItemNode, "value", item.Value);
						optionsNode.AppendChild(optionItemNode);
					}
				}
			}
			#endregion

		}
		#endregion

		#region SetProperties

		/// <summary>
		/// Set the properties
		/// </summary>
		/// <param name="properties"></param>
		public override void SetProperties(XmlNode properties)
		{
			// Most values pass through the public setters, so their checks apply while parsing.
			// The SiteGuid setter rejects Guid.Empty, and the Name and Resolution setters throw on
			// null.
			base.SetProperties(properties);
			XmlElement queryNode = properties["iq"]["camera", "urn:syriren-com:xmpp:iq:camera:settings"];

			// Device Settings
			this.SiteGuid = new Guid(XMLNodeUtilities.GetNodeText(queryNode["siteguid"]));
			this.Mac = new MacAddress(XMLNodeUtilities.GetNodeText(queryNode["mac"]));
			// XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws FormatException
			// on any other text.
			this.Online = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(queryNode["isonline"]));
			this.Firmware = XMLNodeUtilities.GetNodeText(queryNode["firmwareVersion"]);
			this.Name = XMLNodeUtilities.GetNodeText(queryNode["name"]);
			// Reads the "maxLength" attribute that GetProperties writes on "name".
			this.MaxNameLength = XMLNodeUtilities.GetIntegerAttribute(queryNode["name"], "maxLength");
			// Convert.ToInt32 gives 0 for a null string and throws FormatException on text that is
			// not an integer.
			this.ProductId = Convert.ToInt32(XMLNodeUtilities.GetNodeText(queryNode["productId"]));

			// Format Settings
			// image orientation
			this.Mirror = XMLNodeUtilities.GetBooleanAttribute(queryNode["imageOrientation"], "mirror");
			// The "flip" attribute becomes Invert, matching the way GetProperties writes it.
			this.Invert = XMLNodeUtilities.GetBooleanAttribute(queryNode["imageOrientation"], "flip");

			// resolution
			XmlNode resNode = queryNode["resolution"];
			// The resolution text goes through the Resolution setter, which throws if it is null.
			this.Resolution = XMLNodeUtilities.GetNodeText(resNode["value"]);

			// resolution options
			this._allowedResolutions.Clear();
			// The resolution list has just been cleared whether or not new options follow, so a
			// reply without options leaves it empty. The frame-rate and alert-action lists below
			// are cleared only when replacement options are present.
			if (resNode["options"] != null && resNode["options"].HasChildNodes)
			{
				foreach (XmlNode optionNode in resNode["options"])
				{
					// Whitespace, comments and other non-element children are skipped by this
					// cast.
					XmlElement optionElement = optionNode as XmlElement;

					if (optionElement != null)
					{
						/* add new allowed resolution to collection */
						AllowedResolution item = this._allowedResolutions.AddNew(optionElement.GetAttribute("name"), optionElement.GetAttribute("value"));

						// Bit rates are read from the "bitRateItems" child of each
						// "resolutionItem" and added to the item that AddNew just returned.
						if (optionElement["bitRateItems"] != null && optionElement["bitRateItems"].HasChildNodes)
						{
							foreach (XmlNode bitrateItemNode in optionElement["bitRateItems"])
							{
								/* add bit rate options */
								XmlElement bitrateElement = bitrateItemNode as XmlElement;

								if (bitrateElement != null)
									item.AllowedBitRates.Add(new KeyValuePair<string, string>(bitrateElement.GetAttribute("name"), bitrateElement.GetAttribute("value")));
							}
						}
					}
				}
			}
			// Indexing "value" on a missing "frameRate" element would throw
			// NullReferenceException, so that element is required.
			this.FrameRate = Convert.ToInt32(XMLNodeUtilities.GetNodeText(queryNode["frameRate"]["value"]));

			// frame rates options
			XmlNode rateNode = queryNode["frameRate"]["options"];
			// If no options are sent, _allowedFrameRates keeps whatever it already held; a new
			// instance holds an empty list.
			if (rateNode != null && rateNode.HasChildNodes)
			{
				_allowedFrameRates.Clear();

				foreach (XmlNode optionNode in rateNode)
				{
					XmlElement optionElement = optionNode as XmlElement;

					if (optionElement != null)
						this._allowedFrameRates.Add(new KeyValuePair<string, string>(optionElement.GetAttribute("name"), optionElement.GetAttribute("value")));
				}
			}
			// Each LED flag that follows becomes null when its element is missing, and otherwise
			// is parsed with XmlConvert.ToBoolean.
			this.BitRate = Convert.ToInt32(XMLNodeUtilities.GetNodeText(queryNode["bitRate"]));

			// status led
			if (queryNode["enableStatusLed"] == null)
				this.EnableStatusLed = null;
			else
				this.EnableStatusLed = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(queryNode["enableStatusLed"]));

			// motion led
			if (queryNode["enableMotionLed"] == null)
				this.EnableMotionLed = null;
			else
				this.EnableMotionLed = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(queryNode["enableMotionLed"]));

			// backlight
			if (queryNode["enableBacklight"] == null)
				this.EnableBacklight = null;
			else
				this.EnableBacklight = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(queryNode["enableBacklight"]));

			// motion detection
			this.EnableMotionDetection = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(queryNode["enableMotionDetection"]));

			// motion sensitivity
			this.MotionSensitivity = Convert.ToInt32(XMLNodeUtilities.GetNodeText(queryNode["motionSensitivity"]));
			// The min and max values come from attributes of "motionSensitivity", matching the way
			// GetProperties writes them.
			this.MotionSensitivityMin = XMLNodeUtilities.GetIntegerAttribute(queryNode["motionSensitivity"], "min");
			this.MotionSensitivityMax = XMLNodeUtilities.GetIntegerAttribute(queryNode["motionSensitivity"], "max");

			// Alert Settings
			XmlNode alertNode = queryNode["alerts"];
			// Without an "alerts" element, parsing stops here. Every alert field except
			// AlertsEnabled keeps its earlier value, which is 0 or null on a new instance.
			if (alertNode == null)
			{
				this.AlertsEnabled = null;
				return;
			}
			// A missing "enabled" child sets only AlertsEnabled to null; the rest of the alert
			// settings are still parsed.
			if (alertNode["enabled"] == null)
				this.AlertsEnabled = null;
			else
				this.AlertsEnabled = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(alertNode["enabled"]));

			this.MinAlertMotion = Convert.ToInt32(XMLNodeUtilities.GetNodeText(alertNode["minAlertMotion"]));
			// XmlElement.GetAttribute returns an empty string, not null, when the attribute is
			// missing. A missing "minAlertMotion" element makes this line throw
			// NullReferenceException.
			this.MinAlertMotionUnits = alertNode["minAlertMotion"].GetAttribute("units");
			this.MinAlertMotionMin = XMLNodeUtilities.GetIntegerAttribute(alertNode["minAlertMotion"], "min");
			this.MinAlertMotionMax = XMLNodeUtilities.GetIntegerAttribute(alertNode["minAlertMotion"], "max");

			this.MaxAlertFrequency = Convert.ToInt32(XMLNodeUtilities.GetNodeText(alertNode["maxAlertFrequency"]));
			// Units, min and max are read from attributes of "maxAlertFrequency", as they were
			// written.
			this.MaxAlertFrequencyUnits = alertNode["maxAlertFrequency"].GetAttribute("units");
			this.MaxAlertFrequencyMin = XMLNodeUtilities.GetIntegerAttribute(alertNode["maxAlertFrequency"], "min");
			this.MaxAlertFrequencyMax = XMLNodeUtilities.GetIntegerAttribute(alertNode["maxAlertFrequency"], "max");

			XmlNode actionNode = alertNode["action"];
			// The field is assigned directly, skipping the AlertAction setter, which would throw
			// on a null or empty value.
			this._alertAction = XMLNodeUtilities.GetNodeText(actionNode["value"], null);
			// alert actions
			XmlNode actionOptionsNode = actionNode["options"];
			// Like the frame rates, alert actions are replaced only when new options are present;
			// otherwise the existing list is kept.
			if (actionOptionsNode != null && actionOptionsNode.HasChildNodes)
			{
				this._alertActions.Clear();

				foreach (XmlNode node in actionOptionsNode)
				{
					XmlElement optionElement = node as XmlElement;

					if (optionElement != null)
						this._alertActions.Add(new KeyValuePair<string, string>(optionElement.GetAttribute("name"), optionElement.GetAttribute("value")));
				}
			}
		}
		#endregion


		/// <summary>
		/// Create an instance of this packet type
		/// </summary>
		/// <returns></returns>
		public override Packet CreateInstance()
		{
			// Returns a blank result with empty lists and a default MAC; none of this instance's
			// data is carried over.
			return new CameraGetSettingsResultResponse();
		}


		#region Property Getters/Setters

		#region Event properties
		/// <summary>
		/// AlertAction
		/// </summary>
		[PacketPayload]
		public String AlertAction
		{
			get
			{
				return _alertAction;
			}
			set
			{
				// Both null and the empty string throw ArgumentNullException. Code that parses XML
				// sets _alertAction directly so it does not hit this check.
				if (String.IsNullOrEmpty(value))
					throw new ArgumentNullException("AlertAction");
				this._alertAction = value;
			}
		}

		/// <summary>
		/// Minimum Alert Motion Units
		/// </summary>
		[PacketPayload]
		public String MinAlertMotionUnits
		{
			get
			{
				return this._minAlertMotionUnits;
			}
			set
			{
				this._minAlertMotionUnits = value;
			}
		}

		/// <summary>
		/// Minimum Alert Motion Min
		/// </summary>
		[PacketPayload]
		public int MinAlertMotionMin
		{
			get
			{
				return this._minAlertMotionMin;
			}
			set
			{
				this._minAlertMotionMin = value;
			}
		}

		/// <summary>
		/// Minimum Alert Motion Max
		/// </summary>
		[PacketPayload]
		public int MinAlertMotionMax
		{
			get
			{
				return this._minAlertMotionMax;
			}
			set
			{
				this._minAlertMotionMax = value;
			}
		}

		/// <summary>
		/// Max Alert Frequency Units
		/// </summary>
		[PacketPayload]
		public String MaxAlertFrequencyUnits
		{
			get
			{
				return this._maxAlertFrequencyUnits;
			}
			set
			{
				this._maxAlertFrequencyUnits = value;
			}
		}

		/// <summary>
		/// Max Alert Frequency Min
		/// </summary>
		[PacketPayload]
		public int MaxAlertFrequencyMin
		{
			get
			{
				return this._maxAlertFrequencyMin;
			}
			set
			{
				this._maxAlertFrequencyMin = value;
			}
		}

		/// <summary>
		/// Max Alert Frequency Max
		/// </summary>
		[PacketPayload]
		public int MaxAlertFrequencyMax
		{
			get
			{
				return this._maxAlertFrequencyMax;
			}
			set
			{
				this._maxAlertFrequencyMax = value;
			}
		}

		#endregion

		#region Motion Detection properties
		/// <summary>
		/// Motion Sensitivity Minimum
		/// </summary>
		[PacketPayload]
		public int MotionSensitivityMin
		{
			get
			{
				return this._motionSensitivityMin;
			}
			set
			{
				this._motionSensitivityMin = value;
			}
		}

		/// <summary>
		/// Motion Sensitivity Maximum
		/// </summary>
		[PacketPayload]
		public int MotionSensitivityMax
		{
			get
			{
				return this._motionSensitivityMax;
			}
			set
			{
				this._motionSensitivityMax = value;
			}
		}
		#endregion

		#region Device properties
		/// <summary>
		/// Device name max length
		/// </summary>
		[PacketPayload]
		public int MaxNameLength
		{
			get
			{
				return this._maxNameLength;
			}
			set
			{
				this._maxNameLength = value;
			}
		}
		#endregion

		#region Image properties
		/// <summary>
		/// Possible frame rates
		/// </summary>
		[PacketPayload]
		public List<KeyValuePair<string, string>> AllowedFrameRates
		{
			get
			{
				// There is no setter, so callers change this live list in place, and GetProperties
				// writes whatever it contains at that moment.
				return this._allowedFrameRates;
			}
		}

		/// <summary>
		/// Possible alert actions
		/// </summary>
		[PacketPayload]
		public List<KeyValuePair<string, string>> AlertActions
		{
			get
			{
				return this._alertActions;
			}
		}

		/// <summary>
		/// Possible video resolutions
		/// </summary>
		[PacketPayload]
		public AllowedResolutionCollection AllowedResolutions
		{
			get
			{
				return this._allowedResolutions;
			}
		}
		/// <summary>
		/// Indicates whether or not the 'mirror' image orientation is to be applied
		/// </summary>
		[PacketPayload]
		public bool Mirror
		{
			get
			{
				return this._mirror;
			}
			set
			{
				this._mirror = value;
			}
		}

		/// <summary>
		/// Indicates whether or not the 'invert' image orientation is to be applied
		/// </summary>
		[PacketPayload]
		public bool Invert
		{
			get
			{
				// Serialized under the attribute name "flip", not "invert".
				return this._invert;
			}
			set
			{
				this._invert = value;
			}
		}

		/// <summary>
		/// Video resolution
		/// </summary>
		[PacketPayload]
		public String Resolution
		{
			get
			{
				return this._resolution;
			}
			set
			{
				// The null check here is what makes SetProperties throw when "resolution/value"
				// yields no text.
				if (value == null)
					throw new ArgumentNullException("Resolution");
				this._resolution = value;
			}
		}

		/// <summary>
		/// Frame rate
		/// </summary>
		[PacketPayload]
		public int FrameRate
		{
			get
			{
				return this._frameRate;
			}
			set
			{
				this._frameRate = value;
			}
		}

		/// <summary>
		/// Video bit rate
		/// </summary>
		[PacketPayload]
		public int BitRate
		{
			get
			{
				return this._bitRate;
			}
			set
			{
				this._bitRate = value;
			}
		}
		#endregion

		#region Hardware LEDs properties

		/// <summary>
		/// Status LED is lit when camera is recording
		/// </summary>
		[PacketPayload]
		public bool? EnableStatusLed
		{
			get
			{
				return this._enableStatusLed;
			}
			set
			{
				this._enableStatusLed = value;
			}
		}

		/// <summary>
		/// Motion LED flashes when motion occurs
		/// </summary>
		[PacketPayload]
		public bool? EnableMotionLed
		{
			get
			{
				return this._enableMotionLed;
			}
			set
			{
				this._enableMotionLed = value;
			}
		}

		/// <summary>
		/// Backlight is lit when camera is recording
		/// </summary>
		[PacketPayload]
		public bool? EnableBacklight
		{
			get
			{
				return this._enableBacklight;
			}
			set
			{
				this._enableBacklight = value;
			}
		}
		#endregion

		#region Motion Detection properties

		/// <summary>
		/// Motion is to be detected
		/// </summary>
		[PacketPayload]
		public bool EnableMotionDetection
		{
			get
			{
				return this._enableMotionDetection;
			}
			set
			{
				this._enableMotionDetection = value;
			}
		}

		/// <summary>
		/// Motion sensitivity
		/// </summary>
		[PacketPayload]
		public int MotionSensitivity
		{
			get
			{
				return this._motionSensitivity;
			}
			set
			{
				this._motionSensitivity = value;
			}
		}
		#endregion

		#region Alert Settings properties

		/// <summary>
		/// Alerts are enabled
		/// </summary>
		[PacketPayload]
		public bool? AlertsEnabled
		{
			get
			{
				return this._alertsEnabled;
			}
			set
			{
				this._alertsEnabled = value;
			}
		}

		/// <summary>
		/// Minimum motion required for an alert
		/// </summary>
		[PacketPayload]
		public int MinAlertMotion
		{
			get
			{
				return this._minAlertMotion;
			}
			set
			{
				this._minAlertMotion = value;
			}
		}

		/// <summary>
		/// Maximum rate at which alerts can be sent
		/// </summary>
		[PacketPayload]
		public int MaxAlertFrequency
		{
			get
			{
				return this._maxAlertFrequency;
			}
			set
			{
				this._maxAlertFrequency = value;
			}
		}
		#endregion

		#region Device properties

		/// <summary>
		/// Mac address
		/// </summary>
		[PacketPayload]
		public MacAddress Mac
		{
			get
			{
				return this._mac;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("Mac");
				this._mac = value;
			}
		}

		/// <summary>
		/// Site guid
		/// </summary>
		[PacketPayload]
		public Guid SiteGuid
		{
			get
			{
				return this._siteGuid;
			}
			set
			{
				// The empty Guid is rejected here with ArgumentNullException, so SetProperties
				// fails when the "siteguid" element holds it.
				if (value == Guid.Empty)
					throw new ArgumentNullException("SiteGuid");
				this._siteGuid = value;
			}
		}

		/// <summary>
		/// Online (bool)
		/// </summary>
		[PacketPayload]
		public bool Online
		{
			get
			{
				return this._online;
			}
			set
			{
				this._online = value;
			}
		}

		/// <summary>
		/// Firmware Version
		/// </summary>
		[PacketPayload]
		public String Firmware
		{
			get
			{
				return this._firmware;
			}
			set
			{
				this._firmware = value;
			}
		}

		/// <summary>
		/// Name (Friendly name assigned by user)
		/// </summary>
		[PacketPayload]
		public String Name
		{
			get
			{
				return this._name;
			}
			set
			{
				// Null is rejected but an empty string is allowed; GetProperties writes no text
				// for an empty name.
				if (value == null)
					throw new ArgumentNullException("Name");
				this._name = value;
			}
		}

		/// <summary>
		/// Module
		/// </summary>
		[PacketPayload]
		public int ProductId
		{
			get
			{
				return this._productId;
			}
			set
			{
				this._productId = value;
			}
		}
		#endregion

		#endregion

	}
	#endregion

}
