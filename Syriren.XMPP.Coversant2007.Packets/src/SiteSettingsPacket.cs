/*
 * Defines XMPP IQ packets that read and change an account's alerts mode under a site-settings
 * namespace. Each request passes its result packet type to the base constructor, and each result
 * can be built from the request it answers. Every packet calls the base first and then writes its
 * payload into the alertsMode element of the "iq" node in GetProperties, or reads it back in
 * SetProperties. The get result carries the active mode plus optional name/value options, the set
 * request carries only the mode, and the set result and get request carry nothing of their own.
 */
using System.Collections.Generic;
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Syriren.Core.Types.XMPP;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
    /// <summary>
    /// Namespace and element names shared by the packets below; every packet here keys its payload
    /// on the alertsMode element in this namespace.
    /// </summary>
    public class SiteSettingsConstants
    {
        public const string SiteSettingsNamespaceUri = "urn:syriren-com:xmpp:iq:site:settings";
        public const string AlertsModeElementName = "alertsMode";
        public const string EmailSettingsElementName = "emailSettings";
        public const string ProfileElementName = "profile";
    
    }
    
    [AsynchronousPacket(typeof(GenericIQGetPacket))]
    public class AlertsModeGetPacket : IQGetPacket
    {
        /// <summary>
        /// Parameterless form used by CreateInstance; the other constructor also sets the
        /// addressee.
        /// </summary>
        public AlertsModeGetPacket() :
            base(SiteSettingsConstants.SiteSettingsNamespaceUri, SiteSettingsConstants.AlertsModeElementName, typeof(AlertsModeGetResultPacket))
        { }

        public AlertsModeGetPacket(JabberID to)
            : base(SiteSettingsConstants.SiteSettingsNamespaceUri, SiteSettingsConstants.AlertsModeElementName, typeof(AlertsModeGetResultPacket), to)
        { }

        /// <summary>
        /// Adds nothing beyond what the base call writes, since the request has no payload of its
        /// own.
        /// </summary>
        public override void GetProperties(XmlNode properties)
        {
            base.GetProperties(properties);
        }

        public override void SetProperties(XmlNode properties)
        {
            base.SetProperties(properties);
        }

        /// <summary>
        /// Returns a new, empty packet of the same type, which SetProperties can then fill.
        /// </summary>
        public override Packet CreateInstance()
        {
            return new AlertsModeGetPacket();
        }
    }

    [AsynchronousPacket(typeof(IQResultResponse))]
    public class AlertsModeGetResultPacket : IQResultPacket
    {
        private string _alertsMode;
        /// <summary>
        /// Starts as an empty list so SetProperties can append without a null check; the setter may
        /// still store null, which GetProperties tolerates.
        /// </summary>
        private List<KeyValuePair<string, string>> _alertsModes = new List<KeyValuePair<string, string>>();
        
        public AlertsModeGetResultPacket()
            : base(SiteSettingsConstants.SiteSettingsNamespaceUri, SiteSettingsConstants.AlertsModeElementName)
        { }

        /// <summary>
        /// Takes the request being answered and hands it to the base constructor.
        /// </summary>
        public AlertsModeGetResultPacket(AlertsModeGetPacket p)
            : base(SiteSettingsConstants.SiteSettingsNamespaceUri, SiteSettingsConstants.AlertsModeElementName, p)
        { }
        
        #region Packet Attributes

        /// <summary>
        /// Gets and sets the selected alerts mode for the sender.
        /// </summary>
        [PacketPayload]
        public string ActiveAlertsMode
        {
            get { return _alertsMode; }
            set { _alertsMode = value; }
        }

        /// <summary>
        /// Gets and sets the available alerts modes as name/value pairs.
        /// </summary>
        [PacketPayload]
        public List<KeyValuePair<string, string>> AlertsModes
        {
            get { return _alertsModes; }
            set { _alertsModes = value; }
        }
        
        #endregion

        public override void GetProperties(XmlNode properties)
        {
            base.GetProperties(properties);

            // Expects an "iq" child on the properties node; if it or alertsMode is missing, the
            // later calls fail with a null reference.
            XmlElement iq = (XmlElement)properties["iq"];
            XmlDocument doc = iq.OwnerDocument;

            XmlElement alertsMode = iq[SiteSettingsConstants.AlertsModeElementName, SiteSettingsConstants.SiteSettingsNamespaceUri];

            // Active Mode
            XmlElement activeAlert = XMLNodeUtilities.GetCreateElement(alertsMode, "activeAlertsMode", SiteSettingsConstants.SiteSettingsNamespaceUri, true);
            // The mode is written as a value child, so the output is shaped like
            // alertsMode/activeAlertsMode/value, with options nested inside activeAlertsMode
            // rather than beside it.
            XMLNodeUtilities.SetElementText(activeAlert, "value", _alertsMode, SiteSettingsConstants.SiteSettingsNamespaceUri);

            //Alerts Modes
            if (_alertsModes != null && _alertsModes.Count > 0)
            {
                // Reached only for a non-empty list, so a null or empty list writes no options
                // element at all.
                XmlElement alertsModes = XMLNodeUtilities.GetCreateElement(activeAlert, "options", SiteSettingsConstants.SiteSettingsNamespaceUri, true);

                XmlElement mode;

                foreach (KeyValuePair<string, string> kvp in _alertsModes)
                {
                    // Each pair becomes one option in list order, duplicates included; the pair
                    // ("sms", "2") yields an option with name="sms" and value="2".
                    mode = doc.CreateElement("option", SiteSettingsConstants.SiteSettingsNamespaceUri);
                    mode.SetAttribute("name", kvp.Key);
                    mode.SetAttribute("value", kvp.Value);

                    alertsModes.AppendChild(mode);
                }
            }
        }

        public override void SetProperties(XmlNode properties)
        {
            base.SetProperties(properties);

            XmlElement iq = (XmlElement)properties["iq"];

            XmlElement alertsMode = iq[SiteSettingsConstants.AlertsModeElementName, SiteSettingsConstants.SiteSettingsNamespaceUri];
           
            // The string indexer matches by qualified name, so an activeAlertsMode written with a
            // namespace prefix would not be found here.
            XmlElement activeAlert = alertsMode["activeAlertsMode"];
            // When activeAlertsMode is absent, both the mode and the option list keep their
            // current values.
            if (activeAlert != null)
            {
                _alertsMode = XMLNodeUtilities.GetNodeText(activeAlert["value"]);

                // local-name() makes this match options and option elements whatever their
                // namespace, unlike the indexer lookups above.
                XmlNodeList xnl = activeAlert.SelectNodes("*[local-name()='options']/*[local-name()='option']");

                XmlElement xopt;
                string key;
                string val;

                foreach (XmlNode xn in xnl)
                {
                    xopt = xn as XmlElement;
                    // GetAttribute returns an empty string for a missing attribute, so an option
                    // without name or value yields an empty key or value.
                    key = xopt.GetAttribute("name");
                    val = xopt.GetAttribute("value");

                    // Appends rather than replaces, so parsing into a packet that already holds
                    // options adds to them; instances from CreateInstance start empty.
                    _alertsModes.Add(new KeyValuePair<string, string>(key, val));
                }
            }
        }

        public override Packet CreateInstance()
        {
            return new AlertsModeGetResultPacket();
        }
    }

    [AsynchronousPacket(typeof(GenericIQSetPacket))]
    public class AlertsModeSetPacket : IQSetPacket
    {
        #region Packet Members
        private string _alertsMode;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the AlertsModeSetPacket class.
        /// </summary>
        public AlertsModeSetPacket()
            : base(SiteSettingsConstants.SiteSettingsNamespaceUri, SiteSettingsConstants.AlertsModeElementName, typeof(AlertsModeSetResultPacket))
        { }

        /// <summary>
        /// Initializes a new instance of the AlertsModeSetPacket class.
        /// </summary>
        public AlertsModeSetPacket(JabberID to)
            : base(SiteSettingsConstants.SiteSettingsNamespaceUri, SiteSettingsConstants.AlertsModeElementName, typeof(AlertsModeSetResultPacket), to)
        { }
        #endregion

        #region Packet Attributes

        /// <summary>
        /// Gets and sets the selected alerts mode that the sender is setting for their account.
        /// </summary>
        [PacketPayload]
        public string ActiveAlertsMode
        {
            get { return _alertsMode; }
            set { _alertsMode = value; }
        }

        #endregion

        #region Packet Functions

        public override void GetProperties(XmlNode properties)
        {
            base.GetProperties(properties);

            XmlElement iq = (XmlElement)properties["iq"];

            XmlElement alertsMode = iq[SiteSettingsConstants.AlertsModeElementName, SiteSettingsConstants.SiteSettingsNamespaceUri];

            // The set request puts the mode text directly inside activeAlertsMode, without the
            // value child used by the get result.
            XMLNodeUtilities.SetElementText(alertsMode, "activeAlertsMode", _alertsMode, SiteSettingsConstants.SiteSettingsNamespaceUri);
        }

        public override void SetProperties(XmlNode properties)
        {
            base.SetProperties(properties);

            XmlElement iq = (XmlElement)properties["iq"];

            XmlElement alertsMode = iq[SiteSettingsConstants.AlertsModeElementName, SiteSettingsConstants.SiteSettingsNamespaceUri];

            // Reads the same layout GetProperties writes: text directly under activeAlertsMode.
            _alertsMode = XMLNodeUtilities.GetNodeText(alertsMode["activeAlertsMode"]);
        }

        public override Packet CreateInstance()
        {
            return new AlertsModeSetPacket();
        }
        #endregion
    }

    [AsynchronousPacket(typeof(IQResultResponse))]
    public class AlertsModeSetResultPacket : IQResultPacket
    {

        #region Constructor
        public AlertsModeSetResultPacket()
            : base(SiteSettingsConstants.SiteSettingsNamespaceUri, SiteSettingsConstants.AlertsModeElementName)
        { }

        /// <summary>
        /// Built from the set request it acknowledges.
        /// </summary>
        public AlertsModeSetResultPacket(AlertsModeSetPacket p)
            : base(SiteSettingsConstants.SiteSettingsNamespaceUri, SiteSettingsConstants.AlertsModeElementName, p)
        { }

        #endregion

        /// <summary>
        /// No payload: this result only confirms the set, adding nothing beyond the base envelope.
        /// </summary>
        public override void GetProperties(XmlNode properties)
        {
            base.GetProperties(properties);
        }

        public override void SetProperties(XmlNode properties)
        {
            base.SetProperties(properties);
        }

        public override Packet CreateInstance()
        {
            return new AlertsModeSetResultPacket();
        }
    }

    
}
