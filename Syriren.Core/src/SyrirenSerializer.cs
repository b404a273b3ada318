/*
 * Writes an object as a child element of an XML node and reads it back, using one XmlSerializer
 * whose root name and namespace are fixed at construction. Serialize writes the object to a string
 * and reparses it into a scratch document. It then imports that element into the parent's
 * document. Deserialize looks up the child element by the same name and namespace.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Syriren.Core
{
    /// <summary>
    /// Writes an object as a child element (given name and namespace) of an XML node, and reads it back.
    /// </summary>
    public class SyrirenSerializer
    {
        private readonly string _element;
        private readonly string _namespace;
        private readonly XmlSerializer _serializer;

        public SyrirenSerializer(Type type, string element, string ns)
        {
            _element = element;
            _namespace = ns;
            XmlRootAttribute root = new XmlRootAttribute(element);
            root.Namespace = ns;
            // The root override names the written element after element and ns, which is what
            // Deserialize looks up.
            _serializer = new XmlSerializer(type, root);
        }

        public void Serialize(XmlNode parent, object value)
        {
            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Maps the empty prefix to the target namespace, so the element is written in the
                // default namespace without the xsi and xsd declarations the serializer would
                // otherwise add.
                ns.Add("", _namespace);
                _serializer.Serialize(writer, value, ns);
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text.ToString());
            // An XmlDocument has no OwnerDocument, so a document passed as parent is used as its
            // own owner.
            XmlDocument owner = parent as XmlDocument ?? parent.OwnerDocument;
            // A node from the scratch document cannot be appended to another document directly, so
            // it is deep-copied into the owner first.
            parent.AppendChild(owner.ImportNode(doc.DocumentElement, true));
        }

        /// <summary>
        /// Reads the child element of parent; null when parent has none.
        /// </summary>
        public object Deserialize(XmlNode parent)
        {
            // The indexer matches local name and namespace URI among direct children only and
            // returns the first match; a null parent gives null as well.
            XmlElement element = parent == null ? null : parent[_element, _namespace];
            if (element == null)
                return null;
            using (XmlNodeReader reader = new XmlNodeReader(element))
            {
                return _serializer.Deserialize(reader);
            }
        }
    }
}
