/*
 * Defines the XMPP packets for registering a site and for pushing product and credential updates
 * to it, and converts each one between typed properties and an XML tree. Every packet class
 * overrides the same pair of methods. GetProperties lets the base class write the envelope first
 * and then adds this packet's child elements. SetProperties lets the base class parse first and
 * then reads those children back. The registration set packet and its result share one element
 * name and namespace from RegisterSiteConstants. The two message packets are recognised by
 * MatchesXML, which looks for their child element under a root message element.
 */
using System;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Coversant.SoapBox.Core.Message;
using Coversant.Trace;
using System.Xml;
using Coversant.Types.Products;
using Syriren.Core.Interfaces;
using System.Runtime.InteropServices;
using Syriren.Core.Interfaces.RemoteViewing;
using Syriren.Core.Types;
using Syriren.Core.Types.Products;
using Syriren.Core.Types.RemoteViewing;
using Syriren.Core.Types.XMPP;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
    /// <summary>
    /// Writes each registered product as one element whose values sit in attributes, and reads that
    /// layout back. In this layout booleans are written as "1"/"0", enums as their integer values,
    /// and dates as UTC XML date strings.
    /// </summary>
    [Obsolete]
    class RegisteredProductSerializer
    {
        /// <summary>
        /// Gets or creates the registeredProducts element under q, then appends one product element
        /// per RegisteredProduct, each with a limits child holding one limit element per
        /// ProductLimit.
        /// </summary>
        public static void write(XmlElement q, XmlDocument document, ProductCollection<Product> RegisteredProducts)
        {
            XmlElement productsElem = XMLNodeUtilities.GetCreateElement(q, "registeredProducts", RegisterSiteConstants.RegisterSiteNamespaceUri, true);
            foreach (Product p in RegisteredProducts)
            {
                // Collection items that are not RegisteredProduct are skipped, so the output can
                // hold fewer product elements than the collection has items.
                if (p is RegisteredProduct)
                {
                    RegisteredProduct rp = p as RegisteredProduct;
                    XmlElement productelem = document.CreateElement("product", RegisterSiteConstants.RegisterSiteNamespaceUri);
                    productelem.SetAttribute("sku", rp.Sku);

                    productelem.SetAttribute("productId", rp.ProductId.ToString());
                    productelem.SetAttribute("autoRenew", rp.IsAutoRenew ? "1" : "0");
                    // An optional date with no value produces no attribute at all; read checks for
                    // an empty attribute before parsing.
                    if (rp.DateExpires.HasValue)
                        productelem.SetAttribute("expires", XmlConvert.ToString(rp.DateExpires.Value, XmlDateTimeSerializationMode.Utc));
                    productelem.SetAttribute("name", rp.Name);
                    productelem.SetAttribute("description", rp.Description);
                    productelem.SetAttribute("active", rp.IsActive ? "1" : "0");
                    productelem.SetAttribute("licensetype", ((int)rp.LicenseId).ToString());
                    productelem.SetAttribute("category", ((int)rp.CategoryId).ToString());
                    if (rp.DateRegistered.HasValue)
                        productelem.SetAttribute("registeredDate", XmlConvert.ToString(rp.DateRegistered.Value, XmlDateTimeSerializationMode.Utc));
                    // The limits element is appended even when the product has no limits, so every
                    // product element written here carries a limits child.
                    XmlElement limits = document.CreateElement("limits", RegisterSiteConstants.RegisterSiteNamespaceUri);
                    foreach (ProductLimit pl in rp.ProductLimits)
                    {
                        XmlElement limit = document.CreateElement("limit", RegisterSiteConstants.RegisterSiteNamespaceUri);
                        limit.SetAttribute("id", pl.LimitId.ToString());
                        limit.SetAttribute("limitType", ((int)pl.LimitTypeId).ToString());
                        limit.SetAttribute("unit", pl.Unit.ToString());
                        limit.SetAttribute("unitType", ((int)pl.UnitId).ToString());

                        limits.AppendChild(limit);
                    }
                    productelem.AppendChild(limits);
                    productsElem.AppendChild(productelem);
                }
            }
        }

        /// <summary>
        /// Reverses write, building a new RegisteredProduct for each child of registeredProducts.
        /// GetAttribute returns an empty string for a missing attribute, and Convert.ToInt32 and
        /// new Guid throw FormatException on an empty string, so the numeric and Guid attributes
        /// must be present. XmlConvert.ToBoolean accepts the "1"/"0" form that write produces.
        /// </summary>
        public static ProductCollection<Product> read(XmlElement q)
        {
            ProductCollection<Product> products = new ProductCollection<Product>();
            RegisteredProduct rp;
            XmlElement p = XMLNodeUtilities.GetElement(q, "registeredProducts", RegisterSiteConstants.RegisterSiteNamespaceUri);
            foreach (XmlNode n in p.ChildNodes)
            {
                XmlElement p2 = n as XmlElement;
                rp = new RegisteredProduct();
                rp.CategoryId = (ProductCategory)Convert.ToInt32(p2.GetAttribute("category"));
                rp.ProductId = new Guid(p2.GetAttribute("productId"));
                rp.Sku = p2.GetAttribute("sku");
                rp.IsAutoRenew = XmlConvert.ToBoolean(p2.GetAttribute("autoRenew"));
                rp.Name = p2.GetAttribute("name");
                rp.Description = p2.GetAttribute("description");
                rp.LicenseId = (LicenseType)Convert.ToInt32(p2.GetAttribute("licensetype"));
                rp.IsActive = XmlConvert.ToBoolean(p2.GetAttribute("active"));
                // The dates are optional: an empty or missing attribute leaves the nullable
                // property unset, the same as when write omitted it.
                if (!string.IsNullOrEmpty(p2.GetAttribute("expires")))
                    rp.DateExpires = XmlConvert.ToDateTime(p2.GetAttribute("expires"),
                                                           XmlDateTimeSerializationMode.Utc);
                if (!string.IsNullOrEmpty(p2.GetAttribute("registeredDate")))
                    rp.DateRegistered = XmlConvert.ToDateTime(p2.GetAttribute("registeredDate"),
                                                              XmlDateTimeSerializationMode.Utc);
                XmlElement limits = XMLNodeUtilities.GetElement(p2, "limits", RegisterSiteConstants.RegisterSiteNamespaceUri);
                {
                    foreach (XmlNode nLimit in limits.ChildNodes)
                    {
                        XmlElement limitElem = nLimit as XmlElement;
                        ProductLimit limit = new ProductLimit();
                        limit.LimitId = new Guid(limitElem.GetAttribute("id"));
                        limit.LimitTypeId = (ProductLimitType)Convert.ToInt32(limitElem.GetAttribute("limitType"));
                        // Unit is parsed as a 64-bit value, while the id and type fields use Guid
                        // and int.
                        limit.Unit = Convert.ToInt64(limitElem.GetAttribute("unit"));
                        limit.UnitId = (UnitType)Convert.ToInt32(limitElem.GetAttribute("unitType"));
                        rp.ProductLimits.Add(limit);
                    }
                }
                products.Add(rp);
            }
            return products;
        }
    }

    /// <summary>
    /// Namespace URIs and element names shared by the registration set and result packets.
    /// UserCredentialsChangedMessagePacket holds its own private copies of the same two credential
    /// strings instead of using these constants.
    /// </summary>
    public class RegisterSiteConstants
    {
        #region Constants

        public const string RegisterSiteNamespaceUri = "urn:syriren-com:xmpp:iq:site:register";
        public const string RegisterSiteElementName = "registersite";

        public const string UserCredentialsChangedNamespaceUri =
            "urn:syriren-com:xmpp:message:site:user-credentials-changed";
        public const string UserCredentialsChangedElementName = "credentialschanged";

        #endregion
    }

    #region Registration Packet

    /// <summary>
    /// IQ set packet that carries a site's version numbers, name, Guid, online flag and optional
    /// operating-system details. Both constructors pass RegisterSiteResultResponse to the base as
    /// the response type.
    /// </summary>
    [AsynchronousPacket(typeof (GenericIQSetPacket))]
    public class RegisterSiteSetPacket : IQSetPacket, ISite
    {
        #region Properties

        private int _build;
        [PacketPayload]
        public int Build
        {
            get { return _build; }
            set { _build = value; }
        }

        private int _major;
        [PacketPayload]
        public int Major
        {
            get { return _major; }
            set { _major = value; }
        }

        private int _minor;
        [PacketPayload]
        public int Minor
        {
            get { return _minor; }
            set { _minor = value; }
        }

        private string _siteName;
        [PacketPayload]
        public string SiteName
        {
            get { return _siteName; }
            set { _siteName = value; }
        }

        private int _revision;
        [PacketPayload]
        public int Revision
        {
            get { return _revision; }
            set { _revision = value; }
        }

        private Guid _siteGuid;
        [PacketPayload]
        public Guid SiteGuid
        {
            get { return _siteGuid; }
            set { _siteGuid = value; }
        }

        /// <summary>
        /// IsXmpp, JIDResource and Online have no PacketPayload attribute; GetProperties and
        /// SetProperties carry Online but neither IsXmpp nor JIDResource.
        /// </summary>
        private bool _isXmpp;
        public bool IsXmpp
        {
            get { return _isXmpp; }
            set { _isXmpp = value; }
        }
        private string _JIDResource;
        public string JIDResource {
            get { return _JIDResource; }
            set { _JIDResource = value; }
        }
        private bool _isOnline;
        public bool Online {
            get { return _isOnline; }
            set { _isOnline = value; }
        }

        private string _culture;
        /// <summary>
        /// The language the site is running in.
        /// </summary>
        public string SiteCulture
        {
            get { return _culture; }
            // A null or empty value is stored as "en-US", so once set the property is never empty;
            // before any set it is null.
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    _culture = "en-US";
                }
                else
                {
                    _culture = value;
                }
            }
        }

        private SiteOperatingSystem _operatingSystem;
        [PacketPayload]
        public SiteOperatingSystem OperatingSystem {
            get { return _operatingSystem; }
            set { _operatingSystem = value; }
        }

        #endregion

        #region Constructors and Destructors

        public RegisterSiteSetPacket()
            : base(RegisterSiteConstants.RegisterSiteNamespaceUri, RegisterSiteConstants.RegisterSiteElementName, typeof (RegisterSiteResultResponse))
        {
            HideCultureInfo = false;
        }

        public RegisterSiteSetPacket(JabberID to)
            : base(RegisterSiteConstants.RegisterSiteNamespaceUri, RegisterSiteConstants.RegisterSiteElementName, typeof (RegisterSiteResultResponse), to)
        {
            HideCultureInfo = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// After the base call has written the iq envelope, finds the registersite child by name
        /// and namespace and writes each value as a text element. Numbers use ToString, the Guid
        /// uses its default hyphenated 32-digit form, and Online becomes "1" or "0". SiteCulture is
        /// not written here; the receiving side derives it from the base culture instead.
        /// </summary>
        public override void GetProperties(XmlNode properties)
        {
            base.GetProperties(properties);

            // Add our special stuff
            XmlElement el = properties["iq"][RegisterSiteConstants.RegisterSiteElementName, RegisterSiteConstants.RegisterSiteNamespaceUri];

            // Registration information
            XMLNodeUtilities.SetElementText(el, "build", Build.ToString(), RegisterSiteConstants.RegisterSiteNamespaceUri);
            XMLNodeUtilities.SetElementText(el, "major", Major.ToString(), RegisterSiteConstants.RegisterSiteNamespaceUri);
            XMLNodeUtilities.SetElementText(el, "minor", Minor.ToString(), RegisterSiteConstants.RegisterSiteNamespaceUri);
            XMLNodeUtilities.SetElementText(el, "sitename", SiteName, RegisterSiteConstants.RegisterSiteNamespaceUri);
            XMLNodeUtilities.SetElementText(el, "revision", Revision.ToString(), RegisterSiteConstants.RegisterSiteNamespaceUri);
            XMLNodeUtilities.SetElementText(el, "siteGuid", SiteGuid.ToString(), RegisterSiteConstants.RegisterSiteNamespaceUri);
            XMLNodeUtilities.SetElementText(el,"online", this.Online ? "1" : "0", RegisterSiteConstants.RegisterSiteNamespaceUri);
            // The operatingSystem element is written only when OperatingSystem is set, and each of
            // its attributes only when that value is present, so an empty operatingSystem element
            // is possible.
            if (this.OperatingSystem != null)
            {
                XmlElement siteOSelement = XMLNodeUtilities.GetCreateElement(el, "operatingSystem", RegisterSiteConstants.RegisterSiteNamespaceUri, true, true);
                if (siteOSelement != null)
                {
                    if (OperatingSystem.Version != null)
                    {
                        siteOSelement.SetAttribute("version", OperatingSystem.Version.ToString());
                    }
                    if (!String.IsNullOrEmpty(OperatingSystem.Platform))
                    {
                        siteOSelement.SetAttribute("platform", OperatingSystem.Platform);
                    }
                    if (!String.IsNullOrEmpty(OperatingSystem.VersionString))
                    {
                        siteOSelement.SetAttribute("versionString", OperatingSystem.VersionString);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses GetProperties. The one-argument indexer finds the version and name children by
        /// qualified name, with no namespace check, while operatingSystem is looked up with its
        /// namespace. Missing or non-numeric text in build, major, minor or revision makes
        /// Convert.ToInt32 fail.
        /// </summary>
        public override void SetProperties(XmlNode properties)
        {
            base.SetProperties(properties);

            XmlElement el = properties["iq"][RegisterSiteConstants.RegisterSiteElementName, RegisterSiteConstants.RegisterSiteNamespaceUri];

            // Registration information
            Build = Convert.ToInt32(XMLNodeUtilities.GetNodeText(el["build"]));
            Major = Convert.ToInt32(XMLNodeUtilities.GetNodeText(el["major"]));
            Minor = Convert.ToInt32(XMLNodeUtilities.GetNodeText(el["minor"]));
            SiteName = XMLNodeUtilities.GetNodeText(el["sitename"]);
            Revision = Convert.ToInt32(XMLNodeUtilities.GetNodeText(el["revision"]));
            SiteGuid = new Guid(XMLNodeUtilities.GetNodeText(el["siteGuid"]));
            // XmlConvert.ToBoolean reads the "1" or "0" that GetProperties writes.
            Online = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(el["online"]));
            // Takes the culture parsed by the base class. For example, the invariant culture has
            // an empty Name, which the SiteCulture setter turns into "en-US".
            this.SiteCulture = base.Culture.Name;
            XmlElement siteOSelement = el["operatingSystem", RegisterSiteConstants.RegisterSiteNamespaceUri];
            if (siteOSelement != null)
            {
                // A new SiteOperatingSystem is created only when the element exists; otherwise
                // OperatingSystem keeps its current value, which is null on a fresh instance.
                OperatingSystem = new SiteOperatingSystem();
                string version = siteOSelement.GetAttribute("version");
                if (!String.IsNullOrEmpty(version))
                {
                    // new Version requires text such as "6.1.7601" and throws on text that is not
                    // in that form.
                    this.OperatingSystem.Version = new Version(version);
                }
                string platform = siteOSelement.GetAttribute("platform");
                if (!String.IsNullOrEmpty(platform))
                {
                    this.OperatingSystem.Platform = platform;
                }
                string versionString = siteOSelement.GetAttribute("versionString");
                if (!string.IsNullOrEmpty(versionString))
                {
                    this.OperatingSystem.VersionString = versionString;
                }
            }
        }

        #region Packet Methods

        /// <summary>
        /// Creates an instance of the packet that inherited this method.  This should always be a call to 'return new type()'.
        /// </summary>
        /// <returns>A valid Packet.</returns>
        public override Packet CreateInstance()
        {
            return new RegisterSiteSetPacket();
        }

        #endregion

        #endregion
    }

    #endregion

    #region Registration Results

    /// <summary>
    /// IQ result for a site registration, carrying a result code, a reconnect delay, the site's
    /// registered products and the text of an optional error.
    /// </summary>
    [AsynchronousPacket(typeof (IQResultResponse))]
    public class RegisterSiteResultResponse : IQResultPacket, IRemoteViewingResult
    {
        #region Properties

        private ResponseType _result;
        [PacketPayload]
        public ResponseType Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private TimeSpan _maxReconnectDelay;
        [PacketPayload]
        public TimeSpan MaxReconnectDelay
        {
            get { return _maxReconnectDelay; }
            set { _maxReconnectDelay = value; }
        }

        private Exception _exception;
        [PacketPayload]
        public Exception ResultException
        {
            get { return _exception; }
            set { _exception = value; }
        }

        private ProductCollection<RegisteredProduct> _rProducts;
        [PacketPayload]
        public ProductCollection<RegisteredProduct> RegisteredProducts
        {
            // The collection is created lazily on first read, so the getter never returns null,
            // even after null has been assigned.
            get { return (_rProducts) ?? (_rProducts = new ProductCollection<RegisteredProduct>()); }
            set { _rProducts = value; }
        }

        #endregion

        #region Constructors and Destructors

        public RegisterSiteResultResponse()
            : base(RegisterSiteConstants.RegisterSiteNamespaceUri, RegisterSiteConstants.RegisterSiteElementName)
        {
            HideCultureInfo = false;
        }

        public RegisterSiteResultResponse(RegisterSiteSetPacket p)
            : base(RegisterSiteConstants.RegisterSiteNamespaceUri, RegisterSiteConstants.RegisterSiteElementName, p)
        {
            HideCultureInfo = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the result code as the enum's integer and the delay as an XML duration, so one
        /// minute becomes "PT1M". The registered products go into a regprod element as their
        /// serialized XML.
        /// </summary>
        public override void GetProperties(XmlNode properties)
        {
            base.GetProperties(properties);

            // Add our special stuff
            XmlElement el = properties["iq"][RegisterSiteConstants.RegisterSiteElementName, RegisterSiteConstants.RegisterSiteNamespaceUri];

            // Result
            XMLNodeUtilities.SetElementText(el, "result", ((int) Result).ToString(), RegisterSiteConstants.RegisterSiteNamespaceUri);
            XMLNodeUtilities.SetElementText(el, "MaxReconnectDelay", XmlConvert.ToString(MaxReconnectDelay), RegisterSiteConstants.RegisterSiteNamespaceUri);
            XMLNodeUtilities.GetCreateElement(el, "regprod", RegisterSiteConstants.RegisterSiteNamespaceUri, true);
            // The regprod element is found again by name alone, and its entire content is replaced
            // with the serialized collection.
            el["regprod"].InnerXml = RegisteredProducts.Serialize;
            // Only the exception's message is sent; its type, inner exceptions and stack trace are
            // not sent.
            if (ResultException != null)
                XMLNodeUtilities.SetElementText(el, "exception", ResultException.Message, RegisterSiteConstants.RegisterSiteNamespaceUri);
        }

        /// <summary>
        /// Reverses GetProperties, parsing the integer result code and the duration text with
        /// XmlConvert.ToTimeSpan, and loading the products from the inner XML of regprod.
        /// </summary>
        public override void SetProperties(XmlNode properties)
        {
            base.SetProperties(properties);

            XmlElement el = properties["iq"][RegisterSiteConstants.RegisterSiteElementName, RegisterSiteConstants.RegisterSiteNamespaceUri];

            // Result
            TimeSpan defaultTimeSpan = new TimeSpan(0, 1, 0);
            Result = (ResponseType) Convert.ToInt32(XMLNodeUtilities.GetNodeText(el["result"]));
            MaxReconnectDelay = XmlConvert.ToTimeSpan(XMLNodeUtilities.GetNodeText(el["MaxReconnectDelay"], XmlConvert.ToString(defaultTimeSpan)));
            RegisteredProducts = ProductCollection<RegisteredProduct>.Load(el["regprod"].InnerXml);
            if (!String.IsNullOrEmpty(XMLNodeUtilities.GetNodeText(el["exception"])))
            {
                // The exception is rebuilt from its message only. A new exception with no inner
                // exception is its own base exception, so ResultException becomes a plain
                // Exception holding that text.
                Exception ex = new Exception(XMLNodeUtilities.GetNodeText(el["exception"]));
                ResultException = ex.GetBaseException();
            }
        }

        #endregion
    }

    #endregion

    #region Registered product message packet

    /// <summary>
    /// Message packet whose body is a serialized registered-product collection, recognised by a
    /// RegisteredProducts child in the product-collection namespace.
    /// </summary>
    [Traceable(TraceLevel.Verbose)]
    [AsynchronousPacket(typeof (NormalMessagePacket))]
    public class RegisteredProductMessagePacket : AbstractMessagePacket
    {
        /// <summary>
        /// SetProperties and MatchesXML both look for a child element with this name and namespace.
        /// </summary>
        private const string _childElementName = "RegisteredProducts";
        private const string _childNamespace = "urn:syriren-com:core:types:products:productcollection";

        private ProductCollection<RegisteredProduct> _rProducts;
        [PacketPayload]
        public ProductCollection<RegisteredProduct> RegisteredProducts
        {
            // The collection is created lazily on first read, so the getter never returns null.
            get { return (_rProducts) ?? (_rProducts = new ProductCollection<RegisteredProduct>()); }
            set { _rProducts = value; }
        }

        public RegisteredProductMessagePacket()
        {
            HideCultureInfo = false;
        }

        /// <summary>
        /// Setting InnerXml replaces every child the base call placed under message, leaving only
        /// the serialized collection; attributes on message are kept.
        /// </summary>
        public override void GetProperties(XmlNode properties)
        {
            base.GetProperties(properties);

            XmlElement messageElem = properties["message"];

            messageElem.InnerXml = RegisteredProducts.Serialize;
        }

        /// <summary>
        /// Loads from the child's OuterXml, so the collection's own root element is included,
        /// unlike the result packet, which loads from the InnerXml of regprod. If the child is
        /// absent, the current collection is kept.
        /// </summary>
        public override void SetProperties(XmlNode properties)
        {
            base.SetProperties(properties);

            XmlElement messageElem = properties["message"];

            XmlElement element = messageElem[_childElementName, _childNamespace];

            if (element != null)
                RegisteredProducts = ProductCollection<RegisteredProduct>.Load(element.OuterXml);
        }

        #region Packet Members

        /// <summary>
        /// Creates an instance of the packet that inherited this method.  This should always be a call to 'return new type()'.
        /// </summary>
        /// <returns>A valid Packet.</returns>
        public override Packet CreateInstance()
        {
            return new RegisteredProductMessagePacket();
        }

        #endregion

        /// <summary>
        /// Matches when the root's qualified name is exactly "message" and it has the collection
        /// child, so a root written with a namespace prefix does not match.
        /// </summary>
        public override bool MatchesXML(XmlDocument XML)
        {
            XmlElement root = XML.DocumentElement;
            if (root.Name.Equals("message") && root[_childElementName, _childNamespace] != null)
                return true;

            return false;
        }
    }

    #endregion

    #region User credentials have changed message packet

    /// <summary>
    /// Message packet that tells a site a user's credentials changed; it carries only the user
    /// name, in a credentialschanged child.
    /// </summary>
    [AsynchronousPacket(typeof (NormalMessagePacket))]
    [Traceable(TraceLevel.Verbose)]
    public class UserCredentialsChangedMessagePacket : AbstractMessagePacket
    {
        #region Constants

        private const string _childElementName = "credentialschanged";
        private const string _childNamespace = "urn:syriren-com:xmpp:message:site:user-credentials-changed";

        #endregion

        #region Constructors and Destructors

        public UserCredentialsChangedMessagePacket()
        {
            HideCultureInfo = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets or creates the credentialschanged child under message and writes the user name as a
        /// username text element in the same namespace.
        /// </summary>
        public override void GetProperties(XmlNode properties)
        {
            base.GetProperties(properties);

// Add our special stuff
            XmlElement el = properties["message"];
            XmlElement credchange = XMLNodeUtilities.GetCreateElement(el, _childElementName, _childNamespace, true);
            if (credchange != null)
            {
                XMLNodeUtilities.SetElementText(credchange, "username", _userName, _childNamespace);
            }
        }

        /// <summary>
        /// Looks for credentialschanged by name and namespace, then for username by name alone. If
        /// either is missing, _userName keeps its current value.
        /// </summary>
        public override void SetProperties(XmlNode properties)
        {
            base.SetProperties(properties);

// Get properties
            XmlElement el = properties["message"];
            XmlElement credchange = el[_childElementName, _childNamespace];
            if (credchange != null)
            {
                XmlElement username = credchange["username"];
                if (username != null)
                {
                    _userName = username.InnerText;
                }
            }
        }

        #region Packet Members

        /// <summary>
        /// Creates an instance of the packet that inherited this method.  This should always be a call to 'return new type()'.
        /// </summary>
        /// <returns>A valid Packet.</returns>
        public override Packet CreateInstance()
        {
            return new UserCredentialsChangedMessagePacket();
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Get/SetProperties read and write this field directly instead of going through the
        /// UserName property.
        /// </summary>
        private string _userName;

        [PacketPayload]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        #endregion

        /// <summary>
        /// Same test as the product message: a root named exactly "message" with a
        /// credentialschanged child in the credential namespace.
        /// </summary>
        public override bool MatchesXML(XmlDocument XML)
        {
            XmlElement root = XML.DocumentElement;
            if (root.Name.Equals("message") && root[_childElementName, _childNamespace] != null)
                return true;

            return false;
        }
    }

    #endregion
}
