using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Syriren.Core.Types.Products
{
    /// <summary>
    /// A list of products, carried in XMPP packets as the XML of the element
    /// &lt;RegisteredProducts xmlns="urn:syriren-com:core:types:products:productcollection"&gt;.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName, Namespace = Namespace)]
    public class ProductCollection<T> : List<T> where T : Product
    {
        public const string ElementName = "RegisteredProducts";
        public const string Namespace = "urn:syriren-com:core:types:products:productcollection";

        private static XmlSerializer CreateSerializer()
        {
            return new XmlSerializer(typeof(ProductCollection<T>), new Type[] { typeof(Product), typeof(RegisteredProduct) });
        }

        /// <summary>
        /// The collection as an XML element (no declaration).
        /// </summary>
        public string Serialize
        {
            get
            {
                StringWriter text = new StringWriter();
                using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add("", Namespace);
                    CreateSerializer().Serialize(writer, this, ns);
                }
                return text.ToString();
            }
        }

        /// <summary>
        /// Reads a collection written by Serialize; empty text gives an empty collection.
        /// </summary>
        public static ProductCollection<T> Load(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return new ProductCollection<T>();
            using (StringReader reader = new StringReader(xml))
            {
                return (ProductCollection<T>)CreateSerializer().Deserialize(reader);
            }
        }
    }
}
