using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Null-safe reads of XML attributes and elements. A missing node or attribute gives the
    /// default instead of throwing.
    /// </summary>
    public static class XElementExtensionMethods
    {
        /// <summary>
        /// The attribute's value, or null when the node or the attribute is missing.
        /// </summary>
        public static string SafeAttr(this XElement node, string attributeName)
        {
            return SafeAttr(node, attributeName, null);
        }

        public static string SafeAttr(this XElement node, string attributeName, string valueIfNotFound)
        {
            XAttribute attribute = node?.Attribute(attributeName);
            return attribute != null ? attribute.Value : valueIfNotFound;
        }

        public static string ParseAttributeString(this XElement node, string attributeName, string valueIfNotFound)
        {
            return SafeAttr(node, attributeName, valueIfNotFound);
        }

        /// <summary>
        /// 0 when the attribute is missing or not a whole number.
        /// </summary>
        public static int ParseAttributeInt(this XElement node, string attributeName)
        {
            int result;
            return int.TryParse(SafeAttr(node, attributeName), out result) ? result : 0;
        }

        /// <summary>
        /// False when the attribute is missing or not "true"/"false".
        /// </summary>
        public static bool ParseAttributeBool(this XElement node, string attributeName)
        {
            return SafeBool(node, attributeName, false);
        }

        public static bool SafeBool(this XElement node, string attributeName, bool valueIfNotFound)
        {
            bool result;
            return bool.TryParse(SafeAttr(node, attributeName), out result) ? result : valueIfNotFound;
        }

        public static string GetLocalName(this XElement node)
        {
            return node.Name.LocalName;
        }

        /// <summary>
        /// The first child element, or null when there is none.
        /// </summary>
        public static XElement FirstElement(this XElement node)
        {
            return node?.Elements().FirstOrDefault();
        }

        public static void SaveToFile(this XElement node, string path)
        {
            node.Save(path);
        }

        public static string ReadAttributeAsString(this XmlReader reader, string attributeName, string namespaceURI)
        {
            return reader.GetAttribute(attributeName, namespaceURI);
        }
    }
}
