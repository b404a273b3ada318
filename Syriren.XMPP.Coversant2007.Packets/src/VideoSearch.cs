using System;
using System.Reflection;
using System.Xml;
using System.Collections.Generic;

using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Coversant.Trace;

using Syriren.Core;
using Syriren.Core.Types;
using Syriren.Core.Types.VideoSearch;
using Syriren.Core.Types.XMPP;
using Syriren.Core.Interfaces.VideoSearch;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{

	/// <summary>
	/// A class containing Video Search constants.
	/// </summary>
    public class VideoSearchConstants
    {
        /// <summary>
        /// The video search namespace URI. This is a base namespace, qualified elements are of the form {SearchNamespaceUri}#elementName, 
        /// Ex. urn:syriren-com:xmpp:iq:video:search#query
        /// </summary>
        public const string VideoSearchNamespaceUri = "urn:syriren-com:xmpp:iq:video:search";

        /// <summary>
        /// Name of the element which contains a video search query. In the 2.0 spec, this element contains children that describe the results,
        /// the search criteria, and finally the actual results.
        /// </summary>
        public const string VideoSearchQueryElementName = "query";

        /// <summary>
        /// The element name containing the fields that will be searchable in the video query. This element is returned in response to an IQ get of type VideoSearchFieldsGetPacket
        /// </summary>
        public const string VideoSearchFieldsElementName = "fields";

        /// <summary>
        /// The element name containing the camera mac addresses and their associated SiteGuids. This element is returned in response to an IQ get of type VideoSearchCamerasGetPacket
        /// </summary>
        public const string VideoSearchCamerasElementName = "cameras";

    }

    /// <summary>
    /// IQ get packet for obtaining information for playing back a video directly from the camera from which it originated.
    /// </summary>
    [AsynchronousPacket(typeof(GenericIQGetPacket))]
    public class VideoSearchCamerasGetPacket : IQGetPacket
    {
        private int _latestVideoRequestCount = 1;
        private List<MacAddress> _requestedCameras
            = new List<MacAddress>();

        /// <summary>
        /// Create a new instance.
        /// </summary>
        public VideoSearchCamerasGetPacket()
            : base(VideoSearchConstants.VideoSearchNamespaceUri, VideoSearchConstants.VideoSearchCamerasElementName, typeof(VideoSearchCamerasResultPacket))
        {
            HideCultureInfo = false;
        }

		/// <summary>
        /// Create a new instance with the Destination set.
		/// </summary>
        /// <param name="to">Destination.</param>
        public VideoSearchCamerasGetPacket(JabberID to)
            : base(VideoSearchConstants.VideoSearchNamespaceUri, VideoSearchConstants.VideoSearchCamerasElementName, typeof(VideoSearchCamerasResultPacket), to)
        {
            HideCultureInfo = false;
        }
        
		/// <summary>
        /// Create a new instance when the packet is received.
		/// </summary>
        /// <returns>A new <c>VideoSearchCamerasGetPacket</c> instance.</returns>
        public override Packet CreateInstance()
        {
            return new VideoSearchCamerasGetPacket();
        }

		/// <summary>
        /// Convert a packet, its properties, and its payloads into an <c>XmlNode</c> to be transmitted. Called before the packet is 
        /// encrypted. You should not do encryption in your overridden method. If you use the <c>GetCreateElement()</c> 
        /// functions below to get new child elements, they will automatically be created with the packet's default namespace.
		/// </summary>
        /// <param name="properties">An <c>XmlElement</c> which itself may have child nodes and/or attributes that will be given to the client/server.</param>
        public override void GetProperties(XmlNode properties)
        {
            // IMPORTANT, must call base implementation so that Packet's properties
            // can be serialized before adding a node, if you don't call the base implementation
            // this packet will be -empty- when it arrives at the other side.
            base.GetProperties(properties);

            // Get the node to which we'll be appending children
            XmlElement setNode = properties["iq"]["cameras", VideoSearchConstants.VideoSearchNamespaceUri];

            if (setNode == null)
            {
                throw new UnexpectedRequestPacketException(
                    string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                        MethodBase.GetCurrentMethod().DeclaringType.FullName,
                        MethodBase.GetCurrentMethod().Name,
                        VideoSearchConstants.VideoSearchCamerasElementName,
                        VideoSearchConstants.VideoSearchNamespaceUri));
            }
            XmlDocument node = setNode.OwnerDocument;

            // In 1.x spec, all of the result mac / sg data was returned in response to an VideoSearchFieldsGetPacket. In 2.x, this
            // is to be handled with the cameras element, which returns the mac / sg set above.

            // Element: "requestVideos"
            XmlElement requestVideos = node.CreateElement("requestVideos", VideoSearchConstants.VideoSearchNamespaceUri);
            if (requestVideos != null)
            {
                XmlElement latestVideos = node.CreateElement("latest", VideoSearchConstants.VideoSearchNamespaceUri);
                if (latestVideos != null)
                {
                    latestVideos.SetAttribute("count", _latestVideoRequestCount.ToString());
                    requestVideos.AppendChild(latestVideos);
                }
                setNode.AppendChild(requestVideos);
            }

            if (_requestedCameras.Count > 0)
            {
                XmlElement requestedCameras = node.CreateElement("requestCameras", VideoSearchConstants.VideoSearchNamespaceUri);
                if (requestedCameras != null)
                {
                    XmlElement includeElement = node.CreateElement("include", VideoSearchConstants.VideoSearchNamespaceUri);
                    if (includeElement != null)
                    {
                        foreach (MacAddress mac in _requestedCameras)
                        {
                            XmlElement cameraElement = node.CreateElement("camera", VideoSearchConstants.VideoSearchNamespaceUri);
                            if (cameraElement != null)
                            {
                                cameraElement.SetAttribute("Mac", mac.ToString());
                                includeElement.AppendChild(cameraElement);
                            }
                        }
                    }

                    requestedCameras.AppendChild(includeElement);
                }
                setNode.AppendChild(requestedCameras);
            }
        }

		/// <summary>
        /// Parse a packet, its attributes, and its paylods into registered packet properties. Called after the packet has been decryptyted.
		/// </summary>
        /// <param name="properties">An <c>XmlElement</c> which itself may have child nodes and/or attributes that will be given to your packet.</param>
        public override void SetProperties(XmlNode properties)
        {
            // First, call the base ISentry implementation so that IQ type, id, etc are copied
            // from the parent request packet
            base.SetProperties(properties);

            // Get the information packet
            XmlElement setNode = properties["iq"]["cameras", VideoSearchConstants.VideoSearchNamespaceUri];

            if (setNode == null)
            {
                throw new UnexpectedRequestPacketException(
                    string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                        MethodBase.GetCurrentMethod().DeclaringType.FullName,
                        MethodBase.GetCurrentMethod().Name,
                        VideoSearchConstants.VideoSearchCamerasElementName,
                        VideoSearchConstants.VideoSearchNamespaceUri));
            }

            // Grab the latest vid count
            XmlNode latestCountAttribute = setNode.SelectSingleNode("*[local-name()='requestVideos']/*[local-name()='latest']/@count");
            if (latestCountAttribute != null)
            {
                int count = 1;
                if (int.TryParse(latestCountAttribute.Value, out count))
                {
                    _latestVideoRequestCount = count;
                }
            }

            XmlNodeList macs = setNode.SelectNodes("*[local-name()='requestCameras']/*[local-name()='include']/*[local-name()='camera']");
            foreach (XmlNode macNode in macs)
            {
                XmlElement macElement = macNode as XmlElement;
                string macString = macElement.GetAttribute("Mac");
                if (!string.IsNullOrEmpty(macString))
                {
                    _requestedCameras.Add(new MacAddress(macString));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets how many vid playback urls will be requested.
        /// </summary>
        [PacketPayloadAttribute]
        public int LatestVideoRequestCount
        {
            get { return _latestVideoRequestCount; }
            set { _latestVideoRequestCount = value; }
        }

        /// <summary>
        /// Camera mac addresses for which vid info is to be requested.
        /// </summary>
        [PacketPayloadAttribute]
        public List<MacAddress> RequestedCameras
        {
            get { return _requestedCameras; }
        }
    }

    /// <summary>
    /// IQ response packet regarding direct video playback information.
    /// </summary>
    [AsynchronousPacket(typeof(IQResultResponse))]
    public class VideoSearchCamerasResultPacket : IQResultPacket
    {
        private VideoSearchCameraCollection _cameras
            = new VideoSearchCameraCollection();

        /// <summary>
        /// Create a new instance.
        /// </summary>
        public VideoSearchCamerasResultPacket()
            : base(VideoSearchConstants.VideoSearchNamespaceUri, VideoSearchConstants.VideoSearchCamerasElementName)
        { }

		/// <summary>
        /// Create a new instance from the given get request.
		/// </summary>
        /// <param name="p">The original request packet.</param>
        public VideoSearchCamerasResultPacket(VideoSearchCamerasGetPacket p)
            : base(VideoSearchConstants.VideoSearchNamespaceUri, VideoSearchConstants.VideoSearchCamerasElementName, p)
        { }

		/// <summary>
        /// Create a new instance when the packet is received.
		/// </summary>
        /// <returns>A new <c>VideoSearchCamerasResultPacket</c> instance.</returns>
        public override Packet CreateInstance()
        {
            return new VideoSearchCamerasResultPacket();
        }

		/// <summary>
        /// Convert a packet, its properties, and its payloads into an <c>XmlNode</c> to be transmitted. Called before the packet is 
        /// encrypted. You should not do encryption in your overridden method. If you use the <c>GetCreateElement()</c> 
        /// functions below to get new child elements, they will automatically be created with the packet's default namespace.
		/// </summary>
        /// <param name="properties">An <c>XmlElement</c> which itself may have child nodes and/or attributes that will be given to the client/server.</param>
        public override void GetProperties(XmlNode properties)
        {
            // IMPORTANT, must call base implementation so that Packet's properties
            // can be serialized before adding a node, if you don't call the base implementation
            // this packet will be -empty- when it arrives at the other side.
            base.GetProperties(properties);

            XmlElement setNode = properties["iq"]["cameras", VideoSearchConstants.VideoSearchNamespaceUri];

            if (setNode == null)
            {
                throw new UnexpectedRequestPacketException(
                    string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                        MethodBase.GetCurrentMethod().DeclaringType.FullName,
                        MethodBase.GetCurrentMethod().Name,
                        VideoSearchConstants.VideoSearchCamerasElementName,
                        VideoSearchConstants.VideoSearchNamespaceUri));
            }
            XmlDocument node = setNode.OwnerDocument;

            foreach (VideoSearchCamera camera in _cameras)
            {
                XmlElement cameraNode = node.CreateElement("camera", VideoSearchConstants.VideoSearchNamespaceUri);
                cameraNode.SetAttribute("Mac", camera.Mac.ToString());
                cameraNode.SetAttribute("Name", camera.Name);
                cameraNode.SetAttribute("ProductId", camera.ProductId.ToString());
                cameraNode.SetAttribute("FirmwareVersion", camera.Firmware);
                cameraNode.SetAttribute("Online", XmlConvert.ToString(camera.Online));
                cameraNode.SetAttribute("SiteGuid", camera.SiteGuid.ToString());
                cameraNode.SetAttribute("VideoCount", camera.VideoCount.ToString());
                cameraNode.SetAttribute("VideoBytesTotal", camera.VideoBytesTotal.ToString());
                cameraNode.SetAttribute("VideoBytesProtected", camera.VideoBytesProtected.ToString());

                XmlElement requestedVideosNode = node.CreateElement("requestedVideos", VideoSearchConstants.VideoSearchNamespaceUri);
                foreach (VideoSearchResultItem videoItem in camera.RequestedVideos)
                {
                    VideoSearchResultItemXmpp.GetProperties(requestedVideosNode, videoItem, "item");
                }
                cameraNode.AppendChild(requestedVideosNode);
                setNode.AppendChild(cameraNode);
            }
        }

		/// <summary>
        /// Parse a packet, its attributes, and its paylods into registered packet properties. Called after the packet has been decryptyted.
		/// </summary>
        /// <param name="properties">An <c>XmlElement</c> which itself may have child nodes and/or attributes that will be given to your packet.</param>
        public override void SetProperties(XmlNode properties)
        {
            // First, call the base ISentry implementation so that IQ type, id, etc are copied
            // from the parent request packet
            base.SetProperties(properties);

            XmlElement setNode = properties["iq"]["cameras", VideoSearchConstants.VideoSearchNamespaceUri];

            if (setNode == null)
            {
                throw new UnexpectedRequestPacketException(
                    string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                        MethodBase.GetCurrentMethod().DeclaringType.FullName,
                        MethodBase.GetCurrentMethod().Name,
                        VideoSearchConstants.VideoSearchCamerasElementName,
                        VideoSearchConstants.VideoSearchNamespaceUri));
            }

            XmlNodeList cameras = setNode.SelectNodes("*[local-name()='camera']");

            foreach (XmlNode cameraNode in cameras)
            {
                XmlElement cameraElement = cameraNode as XmlElement;
                string macString = cameraElement.GetAttribute("Mac");
                if (!string.IsNullOrEmpty(macString))
                {
                    VideoSearchCamera newCamera = _cameras.AddNew(macString);

                    newCamera.Name = cameraElement.GetAttribute("Name");

                    int productId = 0;
                    if (int.TryParse(cameraElement.GetAttribute("ProductId"), out productId))
                    {
                        newCamera.ProductId = productId;
                    }

                    newCamera.Firmware = cameraElement.GetAttribute("FirmwareVersion");

                    string online = cameraElement.GetAttribute("Online");
                    if (!string.IsNullOrEmpty(online))
                    {
                        newCamera.Online = XmlConvert.ToBoolean(online);
                    }

                    string siteGuid = cameraElement.GetAttribute("SiteGuid");
                    if (!string.IsNullOrEmpty(siteGuid))
                    {
                        newCamera.SiteGuid = new Guid(siteGuid);
                    }

                    long longValue = 0;
                    if (long.TryParse(cameraElement.GetAttribute("VideoCount"), out longValue))
                    {
                        newCamera.VideoCount = longValue;
                    }

                    if (long.TryParse(cameraElement.GetAttribute("VideoBytesTotal"), out longValue))
                    {
                        newCamera.VideoBytesTotal = longValue;
                    }

                    if (long.TryParse(cameraElement.GetAttribute("VideoBytesProtected"), out longValue))
                    {
                        newCamera.VideoBytesProtected = longValue;
                    }

                    XmlNodeList videos = cameraElement.SelectNodes("*[local-name()='requestedVideos']/*[local-name()='item']");
                    foreach (XmlNode vidNode in videos)
                    {
                        XmlElement vidElement = vidNode as XmlElement;
                        VideoSearchResultItemXmpp.SetProperties(newCamera.RequestedVideos, vidElement);
                    }
                }                
            }
        }

        /// <summary>
        /// <c>VideoSearchCameraCollection</c> representing information on the cameras that own the videos.
        /// </summary>
        [PacketPayloadAttribute]
        public VideoSearchCameraCollection Cameras
        {
            get { return _cameras; }
        }
    }
    
    /// <summary>
    /// IQ get packet for obtaining a video search field specifications.
    /// </summary>
    [AsynchronousPacket(typeof(GenericIQGetPacket))]
    [Traceable(TraceLevel.None)]
    public class VideoSearchFieldsGetPacket : IQGetPacket
    {
        /// <summary>
        /// Create a new instance.
        /// </summary>
        public VideoSearchFieldsGetPacket()
            : base(VideoSearchConstants.VideoSearchNamespaceUri, VideoSearchConstants.VideoSearchFieldsElementName, typeof(VideoSearchFieldsResultPacket))
        { }

		/// <summary>
        /// Create a new instance with the Destination set.
		/// </summary>
        /// <param name="to">Destination.</param>
        public VideoSearchFieldsGetPacket(JabberID to)
            : base(VideoSearchConstants.VideoSearchNamespaceUri, VideoSearchConstants.VideoSearchFieldsElementName, typeof(VideoSearchFieldsResultPacket), to)
        { }

		/// <summary>
        /// Create a new instance when the packet is received.
		/// </summary>
        /// <returns>A new <c>VideoSearchFieldsGetPacket</c> instance.</returns>
        public override Packet CreateInstance()
        {
            return new VideoSearchFieldsGetPacket();
        }

		/// <summary>
        /// Convert a packet, its properties, and its payloads into an <c>XmlNode</c> to be transmitted. Called before the packet is 
        /// encrypted. You should not do encryption in your overridden method. If you use the <c>GetCreateElement()</c> 
        /// functions below to get new child elements, they will automatically be created with the packet's default namespace.
		/// </summary>
        /// <param name="properties">An <c>XmlElement</c> which itself may have child nodes and/or attributes that will be given to the client/server.</param>
        public override void GetProperties(XmlNode properties)
        {
            // IMPORTANT, must call base implementation so that Packet's properties
            // can be serialized before adding a node, if you don't call the base implementation
            // this packet will be -empty- when it arrives at the other side.
            base.GetProperties(properties);

            // Get the node to which we'll be appending children
            XmlElement setNode = properties["iq"]["fields", VideoSearchConstants.VideoSearchNamespaceUri];

            if (setNode == null)
            {
                throw new UnexpectedRequestPacketException(
                   string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                       MethodBase.GetCurrentMethod().DeclaringType.FullName,
                       MethodBase.GetCurrentMethod().Name,
                       VideoSearchConstants.VideoSearchFieldsElementName,
                       VideoSearchConstants.VideoSearchNamespaceUri));
            }
        }
        
		/// <summary>
        /// Parse a packet, its attributes, and its paylods into registered packet properties. Called after the packet has been decryptyted.
		/// </summary>
        /// <param name="properties">An <c>XmlElement</c> which itself may have child nodes and/or attributes that will be given to your packet.</param>
        public override void SetProperties(XmlNode properties)
        {
            // First, call the base ISentry implementation so that IQ type, id, etc are copied
            // from the parent request packet
            base.SetProperties(properties);

            // Get the information packet
            XmlElement setNode = properties["iq"]["fields", VideoSearchConstants.VideoSearchNamespaceUri];

            if (setNode == null)
            {
                throw new UnexpectedRequestPacketException(
                    string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                        MethodBase.GetCurrentMethod().DeclaringType.FullName,
                        MethodBase.GetCurrentMethod().Name,
                        VideoSearchConstants.VideoSearchFieldsElementName,
                        VideoSearchConstants.VideoSearchNamespaceUri));
            }
        }        
    }

    /// <summary>
    /// IQ response packet contiaining <c>VideoSearchField</c> specifications.
    /// </summary>
    [AsynchronousPacket(typeof(IQResultResponse))]
    public class VideoSearchFieldsResultPacket : IQResultPacket
    {
        /// <summary>
        /// Create a new instance.
        /// </summary>
        public VideoSearchFieldsResultPacket()
            : base(VideoSearchConstants.VideoSearchNamespaceUri, VideoSearchConstants.VideoSearchFieldsElementName)
        { }

		/// <summary>
        /// Create a new instance from the given get request.
		/// </summary>
        /// <param name="p">The original request packet.</param>
        public VideoSearchFieldsResultPacket(VideoSearchFieldsGetPacket p)
            : base(VideoSearchConstants.VideoSearchNamespaceUri, VideoSearchConstants.VideoSearchFieldsElementName, p)
        { }

		/// <summary>
        /// Create a new instance when the packet is received.
		/// </summary>
        /// <returns>A new <c>VideoSearchFieldsResultPacket</c> instance.</returns>
        public override Packet CreateInstance()
        {
            return new VideoSearchFieldsResultPacket();
        }

		/// <summary>
        /// Convert a packet, its properties, and its payloads into an <c>XmlNode</c> to be transmitted. Called before the packet is 
        /// encrypted. You should not do encryption in your overridden method. If you use the <c>GetCreateElement()</c> 
        /// functions below to get new child elements, they will automatically be created with the packet's default namespace.
		/// </summary>
        /// <param name="properties">An <c>XmlElement</c> which itself may have child nodes and/or attributes that will be given to the client/server.</param>
        public override void GetProperties(XmlNode properties)
        {
            // IMPORTANT, must call base implementation so that Packet's properties
            // can be serialized before adding a node, if you don't call the base implementation
            // this packet will be -empty- when it arrives at the other side.
            base.GetProperties(properties);

            XmlElement setNode = properties["iq"]["fields", VideoSearchConstants.VideoSearchNamespaceUri];

            if (setNode == null)
            {
                throw new UnexpectedRequestPacketException(
                   string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                       MethodBase.GetCurrentMethod().DeclaringType.FullName,
                       MethodBase.GetCurrentMethod().Name,
                       VideoSearchConstants.VideoSearchFieldsElementName,
                       VideoSearchConstants.VideoSearchNamespaceUri));
            }
        }

		/// <summary>
        /// Parse a packet, its attributes, and its paylods into registered packet properties. Called after the packet has been decryptyted.
		/// </summary>
        /// <param name="properties">An <c>XmlElement</c> which itself may have child nodes and/or attributes that will be given to your packet.</param>
        public override void SetProperties(XmlNode properties)
        {
            // First, call the base ISentry implementation so that IQ type, id, etc are copied
            // from the parent request packet
            base.SetProperties(properties);

            XmlElement setNode = properties["iq"]["fields", VideoSearchConstants.VideoSearchNamespaceUri];

            if (setNode == null)
            {
                throw new UnexpectedRequestPacketException(
                   string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                       MethodBase.GetCurrentMethod().DeclaringType.FullName,
                       MethodBase.GetCurrentMethod().Name,
                       VideoSearchConstants.VideoSearchFieldsElementName,
                       VideoSearchConstants.VideoSearchNamespaceUri));
            }
        }
    }

    /// <summary>
    /// Isn't really a proxy, but has been migrated into the video search spec as a subset of the Paging functionality. This packet
    /// represents a video search. It has two main components, a query, and a result set. The query itself consists of a
    /// specification for a set of results, as well as a specification for the results that are desired. 
    /// </summary>
    [AsynchronousPacket(typeof(GenericIQGetPacket))]
    public class VideoSearchQueryGetPacket : IQGetPacket
    {
        private VideoSearchResultSetXmpp _resultSet = new VideoSearchResultSetXmpp();
        private VideoSearchFieldCollection<VideoSearchField> _resultFields = new VideoSearchFieldCollection<VideoSearchField>();
        private VideoSearchFieldCollection<VideoSearchDataField> _criteriaFields = new VideoSearchFieldCollection<VideoSearchDataField>();

        /// <summary>
        /// Create a new instance.
        /// </summary>
        public VideoSearchQueryGetPacket()
            : base(VideoSearchConstants.VideoSearchNamespaceUri, VideoSearchConstants.VideoSearchQueryElementName,  typeof(VideoSearchQueryResultPacket))
        {
            HideCultureInfo = false;
        }

		/// <summary>
        /// Create a new instance with the Destination set.
		/// </summary>
        /// <param name="to">Destination.</param>
        public VideoSearchQueryGetPacket(JabberID to)
            : base(VideoSearchConstants.VideoSearchNamespaceUri, VideoSearchConstants.VideoSearchQueryElementName, typeof(VideoSearchQueryResultPacket), to)
        {
            HideCultureInfo = false;
        }
        
		/// <summary>
        /// Create a new instance when the packet is received.
		/// </summary>
        /// <returns>A new <c>VideoSearchQueryGetPacket</c> instance.</returns>
        public override Packet CreateInstance()
        {
            return new VideoSearchQueryGetPacket();
        }

		/// <summary>
        /// Convert a packet, its properties, and its payloads into an <c>XmlNode</c> to be transmitted. Called before the packet is 
        /// encrypted. You should not do encryption in your overridden method. If you use the <c>GetCreateElement()</c> 
        /// functions below to get new child elements, they will automatically be created with the packet's default namespace.
		/// </summary>
        /// <param name="properties">An <c>XmlElement</c> which itself may have child nodes and/or attributes that will be given to the client/server.</param>
        public override void GetProperties(XmlNode properties)
        {
            // IMPORTANT, must call base implementation so that Packet's properties
            // can be serialized before adding a node, if you don't call the base implementation
            // this packet will be -empty- when it arrives at the other side.
            base.GetProperties(properties);

            // Get the node to which we'll be appending children
            XmlElement setNode = properties["iq"]["query", VideoSearchConstants.VideoSearchNamespaceUri];

            if (setNode == null)
            {
                throw new UnexpectedRequestPacketException(
                    string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                        MethodBase.GetCurrentMethod().DeclaringType.FullName,
                        MethodBase.GetCurrentMethod().Name,
                        VideoSearchConstants.VideoSearchQueryElementName,
                        VideoSearchConstants.VideoSearchNamespaceUri));
            }

			_resultSet.GetProperties(setNode);

            XmlDocument node = setNode.OwnerDocument;

            // Element: "results -> field"
            XmlElement resultsNode = XMLNodeUtilities.GetCreateElement(setNode, "results", VideoSearchConstants.VideoSearchNamespaceUri, true);
            foreach (VideoSearchField resultField in _resultFields)
            {
                XmlElement resultFieldNode = node.CreateElement("field", VideoSearchConstants.VideoSearchNamespaceUri);
                resultFieldNode.SetAttribute("name", resultField.Name);
                resultsNode.AppendChild(resultFieldNode);
            }

            // Element: "criteria -> field"
            XmlElement criteriaNode = XMLNodeUtilities.GetCreateElement(setNode, "criteria", VideoSearchConstants.VideoSearchNamespaceUri, true);
            foreach (VideoSearchDataField criteriaField in _criteriaFields)
            {
                XmlElement fieldNode = node.CreateElement("field", VideoSearchConstants.VideoSearchNamespaceUri);
                fieldNode.SetAttribute("name", ((VideoSearchField)criteriaField).Name);
                fieldNode.SetAttribute("type", VideoSearchEnumHelpers.GetXmlTypeForFieldType(criteriaField.Type));
                if (!string.IsNullOrEmpty(criteriaField.Label))
                {
                    fieldNode.SetAttribute("label", criteriaField.Label);
                }

                foreach (string value in criteriaField.Values)
                {
                    XmlElement valueNode = node.CreateElement("value", VideoSearchConstants.VideoSearchNamespaceUri);
                    valueNode.InnerText = value;
                    fieldNode.AppendChild(valueNode);
                }

                if (criteriaField.Sort.Allowed)
                {
                    XmlElement sortNode = XMLNodeUtilities.GetCreateElement(fieldNode, "sort", VideoSearchConstants.VideoSearchNamespaceUri, true);
                    if (criteriaField.Sort.Order.HasValue)
                    {
                        sortNode.SetAttribute("order", criteriaField.Sort.Order.ToString());
                    }
                    if (criteriaField.Sort.Direction.HasValue)
                    {
                        sortNode.SetAttribute("direction", criteriaField.Sort.Direction.ToString());
                    }
                }

                IVideoSearchDataRangeField rangeField = criteriaField as IVideoSearchDataRangeField;
                if (rangeField != null)
                {
                    string minInclusive = rangeField.MinInclusiveToString();
                    if (minInclusive != null)
                    {
                        XMLNodeUtilities.SetElementText(fieldNode, "minInclusive", minInclusive, VideoSearchConstants.VideoSearchNamespaceUri);
                    }
                    string maxInclusive = rangeField.MaxInclusiveToString();
                    if (maxInclusive != null)
                    {
                        XMLNodeUtilities.SetElementText(fieldNode, "maxInclusive", maxInclusive, VideoSearchConstants.VideoSearchNamespaceUri);
                    }
                }

                criteriaNode.AppendChild(fieldNode);
            }
        }

		/// <summary>
        /// Parse a packet, its attributes, and its paylods into registered packet properties. Called after the packet has been decryptyted.
		/// </summary>
        /// <param name="properties">An <c>XmlElement</c> which itself may have child nodes and/or attributes that will be given to your packet.</param>
        public override void SetProperties(XmlNode properties)
        {
            // First, call the base ISentry implementation so that IQ type, id, etc are copied
            // from the parent request packet
            base.SetProperties(properties);

            // Get the information packet
            XmlElement setNode = properties["iq"]["query", VideoSearchConstants.VideoSearchNamespaceUri];

            if (setNode == null)
            {
                throw new UnexpectedRequestPacketException(
                    string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                        MethodBase.GetCurrentMethod().DeclaringType.FullName,
                        MethodBase.GetCurrentMethod().Name,
                        VideoSearchConstants.VideoSearchQueryElementName,
                        VideoSearchConstants.VideoSearchNamespaceUri));
            }

            _resultSet.SetProperties(setNode);

            // Element: "results -> field"
            XmlNodeList resultFieldNodes = setNode.SelectNodes("*[local-name()='results']/*[local-name()='field']");
            foreach (XmlNode resultFieldNode in resultFieldNodes)
            {
                XmlElement resultFieldElement = resultFieldNode as XmlElement;
                VideoSearchField resultField = _resultFields.AddNew(default(FieldType));
                resultField.Name = resultFieldElement.GetAttribute("name");
            }

            // Element: "criteria -> field"
            XmlNodeList criteriaFieldNodes = setNode.SelectNodes("*[local-name()='criteria']/*[local-name()='field']");
            foreach (XmlNode criteriaFieldNode in criteriaFieldNodes)
            {
                XmlElement fieldElement = criteriaFieldNode as XmlElement;
                VideoSearchDataField criteriaField = _criteriaFields.AddNew(fieldElement.GetAttribute("type"));
                ((VideoSearchField)criteriaField).Name = fieldElement.GetAttribute("name");

                string label = fieldElement.GetAttribute("label");
                if (!string.IsNullOrEmpty(label))
                {
                    criteriaField.Label = label;
                }

                XmlNodeList valueNodes = fieldElement.SelectNodes("*[local-name()='value']");
                foreach (XmlNode valueNode in valueNodes)
                {
                    criteriaField.Values.Add(valueNode.InnerText);
                }

                XmlElement sortElement = fieldElement["sort"];
                if (sortElement != null)
                {
                    criteriaField.Sort.Allowed = true;

                    string order = sortElement.GetAttribute("order");
                    if (!string.IsNullOrEmpty(order))
                    {
                        criteriaField.Sort.Order = int.Parse(order);
                    }

                    string direction = sortElement.GetAttribute("direction");
                    if (!string.IsNullOrEmpty(direction))
                    {
                        criteriaField.Sort.Direction = (FieldSortDirection)Enum.Parse(typeof(FieldSortDirection), direction);
                    }
                }

                IVideoSearchDataRangeField rangeField = criteriaField as IVideoSearchDataRangeField;
                if (rangeField != null)
                {
                    if (fieldElement["minInclusive"] != null)
                    {
                        rangeField.SetMinInclusiveFromString(XMLNodeUtilities.GetNodeText(fieldElement["minInclusive"]));
                    }
                    if (fieldElement["maxInclusive"] != null)
                    {
                        rangeField.SetMaxInclusiveFromString(XMLNodeUtilities.GetNodeText(fieldElement["maxInclusive"]));
                    }
                }
            }
        }


		/// <summary>
        /// Get the <c>VideoSearchResultSet</c> for this search.
		/// </summary>
        [PacketPayloadAttribute()]
        public VideoSearchResultSet ResultSet
        {
            get { return _resultSet; }
        }

		/// <summary>
        /// Get the <c>VideoSearchFieldCollection</c> for this search. These fields represent the results desired from the search
        /// when submitting to the server.
		/// </summary>
        [PacketPayloadAttribute()]
        public VideoSearchFieldCollection<VideoSearchField> ResultFields
        {
            get { return _resultFields; }
        }

		/// <summary>
        /// Get the <c>VideoSearchFieldCollection</c> for this search. These fields represent the criteria fields for the search
        /// when submitting to the server.
		/// </summary>
        [PacketPayloadAttribute()]
        public VideoSearchFieldCollection<VideoSearchDataField> CriteriaFields
        {
            get { return _criteriaFields; }
        }
    }
}
