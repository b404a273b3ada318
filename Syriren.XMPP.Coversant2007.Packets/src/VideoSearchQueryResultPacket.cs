/*
 * Serializes and parses the IQ result of a video search as a `query` element in the
 * `urn:syriren-com:xmpp:iq:video:search` namespace. The element carries three parts: paging data,
 * field descriptions and result items. The packet's state is three collections created with the
 * instance and exposed through read-only properties. `GetProperties` writes that state into the
 * XML after the base packet has written its part. `SetProperties` reads the XML back into the same
 * collections, adding to whatever they already hold rather than replacing it. Paging is handled by
 * `VideoSearchResultSetXmpp`, and each result item by the static methods of
 * `VideoSearchResultItemXmpp`.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Syriren.Core.Types;
using Syriren.Core.Types.VideoSearch;
using XMPPPacketPayloadAttribute=Syriren.Core.Types.XMPP.PacketPayloadAttribute;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
    /// <summary>
    /// A packet representing the result of a search.
    /// </summary>
    [AsynchronousPacket(typeof(IQResultResponse))]
    public class VideoSearchQueryResultPacket : IQResultPacket
    {
        /// <summary>
        /// Paging data is held as the XMPP subclass so its own `GetProperties` and `SetProperties`
        /// can be called, while the `ResultSet` property exposes it as the base type.
        /// </summary>
        VideoSearchResultSetXmpp _resultSet = new VideoSearchResultSetXmpp();
        /// <summary>
        /// Field descriptions; `SetProperties` adds one entry per `field` element it reads.
        /// </summary>
        VideoSearchFieldCollection<VideoSearchDataField> _resultFields = new VideoSearchFieldCollection<VideoSearchDataField>();
        /// <summary>
        /// Result items; `SetProperties` adds one entry per `item` element under `results`.
        /// </summary>
        VideoSearchResultItemCollection _resultItems = new VideoSearchResultItemCollection();

        #region Constructors

        /// <summary>
        /// Default Constructor for initializing a new instance of a packet using inherited class objects. 
        /// </summary>
        public VideoSearchQueryResultPacket()
            : base("urn:syriren-com:xmpp:iq:video:search", "query")
        {
        }

        /// <summary>
        /// Constructor for initializing a new instance of a packet using inherited class packet received. 
        /// The packets "TO", "FRM" and "ID" will get set for you based on the incoming packet.
        /// </summary>
        /// <param name="p">IQ Request Packet</param>
        public VideoSearchQueryResultPacket(VideoSearchQueryGetPacket p)
            : base("urn:syriren-com:xmpp:iq:video:search", "query", p)
        {
        }
        #endregion

        #region Implemented Abstract Methods


        /// <summary>
        /// Represents a constructor for creating packet instances from derived classes.
        /// </summary>
        /// <returns>Packet Instance</returns>
        public override Packet CreateInstance()
        {
            // Returns an empty packet: no To, From or Id is copied and all three collections start
            // empty.
            return new VideoSearchQueryResultPacket();
        }

        #region Get/Set Packet Properties

        /// <summary>
        /// Provides a method for adding xml child nodes to the provided properties node.
        /// </summary>
        /// <param name="properties">XmlNode that is the root packet node.</param>
        public override void GetProperties(XmlNode properties)
        {
            // The base call runs first; the lookup below then expects the `iq` element to hold a
            // `query` child in this namespace, and throws otherwise.
            base.GetProperties(properties);

            // The two-argument indexer matches on both local name and namespace URI, so a `query`
            // in any other namespace is not found.
            XmlElement queryElement = properties["iq"]["query", "urn:syriren-com:xmpp:iq:video:search"];
            if (queryElement == null)
            {
                throw new UnexpectedRequestPacketException
                    (string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                    MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name,
                    "query", "urn:syriren-com:xmpp:iq:video:search"));
            }

            // Writes nothing when the result set's `Enabled` is false.
            _resultSet.GetProperties(queryElement);

            XmlDocument owner = queryElement.OwnerDocument;

            // Every field written below is appended to this `fields` element.
            XmlElement fieldsElement =
                queryElement.GetCreateElement(
                      "fields", "urn:syriren-com:xmpp:iq:video:search", true);
            
            foreach (VideoSearchDataField field in _resultFields)
            {
                XmlElement fieldElement = owner.CreateElement(
                    "field",
                    "urn:syriren-com:xmpp:iq:video:search");

                fieldElement.SetAttribute("name", field.Name);
                // The type string produced here is what `SetProperties` passes to `AddNew`, so the
                // helper's mapping and `AddNew` must agree on these names for a field to
                // round-trip.
                fieldElement.SetAttribute("type", VideoSearchEnumHelpers.GetXmlTypeForFieldType(field.Type));

                // Label and description are omitted when null or empty; on parsing, an absent one
                // leaves the property at its default.
                if (!string.IsNullOrEmpty(field.Label))
                {
                    fieldElement.SetAttribute("label", field.Label);
                }

                if (!string.IsNullOrEmpty(field.Description))
                {
                    fieldElement.SetElementText("desc", field.Description, "urn:syriren-com:xmpp:iq:video:search");
                }

                // `Required` is encoded only by the presence of an empty `required` element, and
                // the parser checks for nothing more than that presence.
                if (field.Required)
                {
                    fieldElement.GetCreateElement("required", "urn:syriren-com:xmpp:iq:video:search", true);
                }

                // Each value becomes its own `value` child, in collection order.
                foreach (string value in field.Values)
                {
                    XmlElement valueElement = owner.CreateElement(
                        "value",
                        "urn:syriren-com:xmpp:iq:video:search");

                    valueElement.InnerText = value;

                    fieldElement.AppendChild(valueElement);
                }

                // Each option pair becomes an `option` element: the key goes into the `label`
                // attribute and the value into a nested `value` child.
                foreach (KeyValuePair<string, string> option in field.Options)
                {
                    XmlElement optionElement = owner.CreateElement(
                        "option",
                        "urn:syriren-com:xmpp:iq:video:search");

                    optionElement.SetAttribute("label", option.Key);

                    fieldElement.AppendChild(optionElement);

                    XmlElement optionValueElement = owner.CreateElement(
                        "value",
                        "urn:syriren-com:xmpp:iq:video:search");

                    optionValueElement.InnerText = option.Value;

                    optionElement.AppendChild(optionValueElement);
                }

                // A `sort` element is written only when sorting is allowed, so the `allowed`
                // attribute written here is always "1", and a field with `Allowed` false carries
                // no `sort` element at all.
                if (field.Sort.Allowed)
                {
                    XmlElement sortElement = fieldElement.GetCreateElement(
                        "sort",
                        "urn:syriren-com:xmpp:iq:video:search", true);

                    sortElement.SetAttribute(
                        "allowed",
                        field.Sort.Allowed ? "1" : "0");

                    // Each of these optional values is written only when set; the enum values are
                    // written by member name, which `SetProperties` parses back with `Enum.Parse`.
                    if (field.Sort.Order != null)
                    {
                        sortElement.SetAttribute(
                            "order",
                            field.Sort.Order.ToString());
                    }

                    if (field.Sort.Direction != null)
                    {
                        sortElement.SetAttribute(
                            "direction",
                            field.Sort.Direction.ToString());
                    }

                    if (field.Sort.DefaultDirection != null)
                    {
                        sortElement.SetAttribute(
                            "defaultDirection",
                            field.Sort.DefaultDirection.ToString());
                    }
                }

                // The field element is attached only after all of its attributes and children are
                // built.
                fieldsElement.AppendChild(fieldElement);
            }

            XmlElement resultsElement =
                queryElement.GetCreateElement("results", "urn:syriren-com:xmpp:iq:video:search", true);

            // Every item is written as an `item` element under `results`, which is the path
            // `SetProperties` queries.
            foreach (VideoSearchResultItem item in _resultItems)
            {
                VideoSearchResultItemXmpp.GetProperties(resultsElement, item, "item");
            }
        }

        /// <summary>
        /// Provides a method for parsing xml nodes to initialize Packet Properties.
        /// </summary>
        /// <param name="properties">XmlNode that is the root packet node.</param>
        public override void SetProperties(XmlNode properties)
        {
            // The base class parses the common packet data before the query payload is read.
            base.SetProperties(properties);

            XmlElement queryElement = properties["iq"]["query", "urn:syriren-com:xmpp:iq:video:search"];
            if (queryElement == null)
            {
                throw new UnexpectedRequestPacketException
                    (string.Format("{0}.{1} received an unexpected XML document.  Expecting <{2} xmlns=\"{3}\"> as the first child",
                    MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, 
                    "query", "urn:syriren-com:xmpp:iq:video:search"));
            }

            // Reads paging data from the `set` child, if present.
            _resultSet.SetProperties(queryElement);

            // The `local-name()` tests ignore namespace and prefix, so `fields`/`field` elements
            // match in any namespace, but only when directly under `query`.
            XmlNodeList fieldList = queryElement.SelectNodes("*[local-name()='fields']/*[local-name()='field']");
            
            foreach (XmlNode fieldNode in fieldList)
            {
                // The `*` step selects only elements, so this cast does not yield null.
                XmlElement fieldElement = fieldNode as XmlElement;

                // A missing `type` attribute yields an empty string, which is passed to `AddNew`
                // as is; the new field is already in `_resultFields` before its other properties
                // are read.
                VideoSearchDataField field = _resultFields.AddNew(fieldElement.GetAttribute("type"));

                field.Name = fieldElement.GetAttribute("name");

                string label = fieldElement.GetAttribute("label");

                if (!string.IsNullOrEmpty(label))
                {
                    field.Label = label;
                }

                // Unlike the XPath queries, the single-name indexer matches the element's
                // qualified name, so a prefixed `desc` element is not found.
                string description = XMLNodeUtilities.GetNodeText(fieldElement["desc"]);
                
                if (!string.IsNullOrEmpty(description))
                {
                    field.Description = description;
                }

                // Only presence is tested; when the element is absent, `Required` keeps its
                // default value.
                if (fieldElement["required"] != null)
                {
                    field.Required = true;
                }

                XmlNodeList values = fieldElement.SelectNodes("*[local-name()='value']");

                foreach (XmlNode valueNode in values)
                {
                    field.Values.Add(valueNode.InnerText);
                }

                XmlNodeList options = fieldElement.SelectNodes("*[local-name()='option']");

                // The option label comes from the attribute and its value from the option's
                // `value` child, rebuilding the pairs that `GetProperties` writes.
                foreach (XmlNode optionNode in options)
                {
                    string label2 = ((XmlElement)optionNode).GetAttribute("label");

                    string value = XMLNodeUtilities.GetNodeText(optionNode["value"]);

                    field.Options.Add(new KeyValuePair<string, string>(label2, value));
                }

                XmlElement sortElement = fieldElement["sort"];

                if (sortElement != null)
                {
                    string allowedAttribValue = sortElement.GetAttribute("allowed");
                    if (!string.IsNullOrEmpty(allowedAttribValue))
                    {
                        // `XmlConvert.ToBoolean` accepts "1", "0", "true" and "false" and throws
                        // `FormatException` on anything else; the writer emits "1".
                        field.Sort.Allowed = XmlConvert.ToBoolean(allowedAttribValue);
                    }

                    string orderAttribValue = sortElement.GetAttribute("order");
                    if (!string.IsNullOrEmpty(orderAttribValue))
                    {
                        // `int.Parse` throws on a non-numeric value, and the exception leaves the
                        // field partly filled in the collection.
                        field.Sort.Order = int.Parse(orderAttribValue);
                    }

                    string directionAttribValue = sortElement.GetAttribute("direction");
                    if (!string.IsNullOrEmpty(directionAttribValue))
                    {
                        // `Enum.Parse` here is case-sensitive and expects the member name written
                        // by `ToString`; an unknown name throws `ArgumentException`.
                        field.Sort.Direction = (FieldSortDirection)Enum.Parse(typeof(FieldSortDirection), directionAttribValue);
                    }

                    string defaultDirectionAttribValue = sortElement.GetAttribute("defaultDirection");
                    if (!string.IsNullOrEmpty(defaultDirectionAttribValue))
                    {
                        field.Sort.DefaultDirection = (FieldSortDirection)Enum.Parse(typeof(FieldSortDirection), defaultDirectionAttribValue);
                    }
                }
            }

            // As with fields, only `item` elements directly under `results` are matched,
            // regardless of namespace.
            XmlNodeList resultItemList = queryElement.SelectNodes("*[local-name()='results']/*[local-name()='item']");

            foreach (XmlNode resultItemNode in resultItemList)
            {
                XmlElement resultItemElement = resultItemNode as XmlElement;

                // The helper creates the item in `_resultItems` and fills it from the element's
                // attributes.
                VideoSearchResultItemXmpp.SetProperties(_resultItems, resultItemElement);
            }

        }
        #endregion Get/Set

        /// <summary>
        /// Paging information of the result.
        /// </summary>
        [XMPPPacketPayload]
        public VideoSearchResultSet ResultSet
        {
            // Returns the same instance that `GetProperties` serializes, so changes made through
            // this property appear in the outgoing XML.
            get { return _resultSet; }
        }

        /// <summary>
        /// Fields describing the search results.
        /// </summary>
        [XMPPPacketPayload]
        public VideoSearchFieldCollection<VideoSearchDataField> ResultFields
        {
            // The same live collection is serialized and filled by parsing; callers add fields
            // here before `GetProperties` is called.
            get { return _resultFields; }
        }

        /// <summary>
        /// Items found by the search.
        /// </summary>
        [XMPPPacketPayload]
        public VideoSearchResultItemCollection ResultItems
        {
            // The same live collection written under `results` and filled by `SetProperties`.
            get { return _resultItems; }
        }
        #endregion
    }
}
