using System;
using System.Xml;
using Coversant.SoapBox.Base;
using Syriren.Core.Types.VideoSearch;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
    /// <summary>
    /// Represents a result set.
    /// </summary>
    public class VideoSearchResultSetXmpp : VideoSearchResultSet
    {
        /// <summary>
        /// The namespace URI of this element.
        /// </summary>
        public const string ResultSetNamespaceUri = "http://jabber.org/protocol/rsm";

        /// <summary>
        /// Local name of this XML element.
        /// </summary>
        public const string ResultSetElementName = "set";

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public VideoSearchResultSetXmpp()
        { }

        #endregion

        /// <summary>
        /// Fills in this result set into the specified XML element.
        /// </summary>
        /// <param name="parentElement">Element the result set is written into.</param>
        public void GetProperties(XmlElement parentElement)
        {
            // When `Enabled` is false, no `set` element is written, even if paging values are set.
            if (Enabled)
            {
                XmlElement element =
                     parentElement.GetCreateElement(ResultSetElementName, ResultSetNamespaceUri, true);

                // `After` and `Before` are skipped when null or empty; `Count` is skipped only
                // when null.
                if (!string.IsNullOrEmpty(After))
                {
                    element.SetElementText("after", After, ResultSetNamespaceUri);
                }

                if (!string.IsNullOrEmpty(Before))
                {
                    element.SetElementText("before", Before, ResultSetNamespaceUri);
                }

                if (Count != null)
                {
                    element.SetElementText("count", Count.ToString(), ResultSetNamespaceUri);
                }

                // `first` is written when either its text or its index is present: the index goes
                // in an attribute and the text becomes the content. For example, `First` "abc"
                // with `FirstIndex` 20 gives `<first index="20">abc</first>`.
                if (!string.IsNullOrEmpty(First) || FirstIndex != null)
                {
                    XmlElement firstElement = element.GetCreateElement("first", ResultSetNamespaceUri, true);

                    if (FirstIndex != null)
                    {
                        firstElement.SetAttribute("index", FirstIndex.ToString());
                    }

                    if (!string.IsNullOrEmpty(First))
                    {
                        firstElement.InnerText = First;
                    }
                }

                // `Index`, `Last` and `Max` are each written only when not null.
                if (Index != null)
                {
                    element.SetElementText("index", Index.ToString(), ResultSetNamespaceUri);
                }

                if (Last != null)
                {
                    element.SetElementText("last", Last, ResultSetNamespaceUri);
                }

                if (Max != null)
                {
                    element.SetElementText("max", Max.ToString(), ResultSetNamespaceUri);
                }
            }
        }

        /// <summary>
        /// Sets the property of this object based on the element and attributes contained by the specified element.
        /// </summary>
        /// <param name="parentElement">Element that contains the result set.</param>
        public void SetProperties(XmlElement parentElement)
        {
            // The single-name indexer matches the qualified name "set" without checking the
            // namespace, so an unprefixed `set` child is found whatever its namespace.
            XmlElement element = parentElement[ResultSetElementName];

            if (element != null)
            {
                // A missing or empty child leaves the matching property unchanged.
                string after = XMLNodeUtilities.GetNodeText(element["after"]);

                if (!string.IsNullOrEmpty(after))
                {
                    After = after;
                }

                string before = XMLNodeUtilities.GetNodeText(element["before"]);

                if (!string.IsNullOrEmpty(before))
                {
                    Before = before;
                }

                string count = XMLNodeUtilities.GetNodeText(element["count"]);

                if (!string.IsNullOrEmpty(count))
                {
                    // `int.Parse` throws on non-numeric text, leaving the properties assigned so
                    // far set.
                    Count = int.Parse(count);
                }

                XmlElement firstElement = element["first"];

                // Text and `index` attribute are read separately, so either one can be present
                // alone.
                if (firstElement != null)
                {
                    string first = XMLNodeUtilities.GetNodeText(firstElement);

                    if (!string.IsNullOrEmpty(first))
                    {
                        First = first;
                    }

                    // `GetAttribute` returns an empty string when the attribute is missing, so
                    // `FirstIndex` is then left unchanged.
                    string firstIndex = firstElement.GetAttribute("index");

                    if (!string.IsNullOrEmpty(firstIndex))
                    {
                        FirstIndex = int.Parse(firstIndex);
                    }
                }

                string index = XMLNodeUtilities.GetNodeText(element["index"]);

                if (!string.IsNullOrEmpty(index))
                {
                    Index = int.Parse(index);
                }

                string last = XMLNodeUtilities.GetNodeText(element["last"]);

                if (!string.IsNullOrEmpty(last))
                {
                    Last = last;
                }

                string max = XMLNodeUtilities.GetNodeText(element["max"]);

                if (!string.IsNullOrEmpty(max))
                {
                    // `Max` is parsed as an integer in the same way as `Count` and `Index`.
                    Max = int.Parse(max);
                }
            }
        }
    }
}
