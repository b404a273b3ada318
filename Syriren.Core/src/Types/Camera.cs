/*
 * Holds one camera's identity, status and settings as a plain data object with no logic of its
 * own. Each property reads and writes only its own backing field, so setting one never changes
 * another, and no value is range-checked: any int is stored for FrameRate, MotionSensitivity and
 * the others. SiteGuid, Name, Online, Firmware and ProductId are mapped to XML attributes, and the
 * other public read/write properties become child elements under XmlSerializer. The active flag
 * and dates inherited from DataModel are left out of XML.
 */
using System;
using System.Xml.Serialization;
using Syriren.Core.Interfaces;
using Syriren.Core.Interfaces.Device;

namespace Syriren.Core.Types
{
    [Serializable]
    public class Camera : DataModel, ICamera, IRegisterCamera, IDevice
    {
        #region Constructors

        /// <summary>
        /// Leaves every field at its default: Mac and the strings null, SiteGuid Guid.Empty,
        /// numbers 0, plain flags false and the bool? flags null. XmlSerializer needs this public
        /// parameterless constructor to create instances.
        /// </summary>
        public Camera()
        {
            
        }

        /// <summary>
        /// Sets only the six identity and status values. Display, motion and alert settings keep
        /// their defaults, so a camera built this way reports EnableStatusLed as null, FrameRate as
        /// 0 and Mirror as false until they are set.
        /// </summary>
        public Camera(MacAddress mac, Guid siteGuid, string name, bool online, string firmware, int productId)
        {
            _mac = mac;
            _siteGuid = siteGuid;
            _name = name;
            _online = online;
            _firmware = firmware;
            _productId = productId;
        }

        #endregion

        #region Fields

        private MacAddress _mac;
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
        /// These three flags and _alertsEnabled are nullable, so they can hold null as a third
        /// value distinct from true and false. The other switches are plain bool and start as
        /// false.
        /// </summary>
        private bool? _enableStatusLed;
        private bool? _enableMotionLed;
        private bool? _enableBacklight;
        private bool _enableMotionDetection;
        private int _motionSensitivity;
        private string _alertAction;
        private bool? _alertsEnabled;
        private int _minAlertMotion;
        private int _maxAlertFrequency;
        private string _thumbNail;

        #endregion

        #region Properties

        /// <summary>
        /// Mac has no XML attribute mapping, so XmlSerializer writes it as a child element. The
        /// MacAddress type in turn maps its RawAddress to an attribute named Address.
        /// </summary>
        public MacAddress Mac
        {
            get { return _mac; }
            set { _mac = value; }
        }

        [XmlAttribute("siteGuid")]
        public Guid SiteGuid
        {
            get { return _siteGuid; }
            set { _siteGuid = value; }
        }

        [XmlAttribute("cameraName")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute("online")]
        public bool Online
        {
            get { return _online; }
            set { _online = value; }
        }

        [XmlAttribute("firmware")]
        public string Firmware
        {
            get { return _firmware; }
            set { _firmware = value; }
        }

        [XmlAttribute("productId")]
        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        public bool Mirror
        {
            get { return _mirror; }
            set { _mirror = value; }
        }

        public bool Invert
        {
            get { return _invert; }
            set { _invert = value; }
        }

        /// <summary>
        /// Resolution is kept as free text and is not parsed or checked against FrameRate or
        /// BitRate.
        /// </summary>
        public string Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }

        public int FrameRate
        {
            get { return _frameRate; }
            set { _frameRate = value; }
        }

        public int BitRate
        {
            get { return _bitRate; }
            set { _bitRate = value; }
        }

        public bool? EnableStatusLed
        {
            get { return _enableStatusLed; }
            set { _enableStatusLed = value; }
        }

        public bool? EnableMotionLed
        {
            get { return _enableMotionLed; }
            set { _enableMotionLed = value; }
        }

        public bool? EnableBacklight
        {
            get { return _enableBacklight; }
            set { _enableBacklight = value; }
        }

        public bool EnableMotionDetection
        {
            get { return _enableMotionDetection; }
            set { _enableMotionDetection = value; }
        }

        public int MotionSensitivity
        {
            get { return _motionSensitivity; }
            set { _motionSensitivity = value; }
        }

        public bool? AlertsEnabled
        {
            get { return _alertsEnabled; }
            set { _alertsEnabled = value; }
        }

        public int MinAlertMotion
        {
            get { return _minAlertMotion; }
            set { _minAlertMotion = value; }
        }

        public int MaxAlertFrequency
        {
            get { return _maxAlertFrequency; }
            set { _maxAlertFrequency = value; }
        }

        public string AlertAction
        {
            get { return _alertAction; }
            set { _alertAction = value; }
        }

        /// <summary>
        /// ThumbNail is stored as a string; this class neither loads nor checks its content.
        /// </summary>
        public string ThumbNail
        {
            get { return _thumbNail; }
            set { _thumbNail = value; }
        }

        #endregion
    }
}
