/*
 * Adds ReadElementString overloads to XmlReader that read an element's text content by local name
 * and optional namespace.
 */
using System.Xml;

namespace Velroren.AvocetVM.Portable.Extensions
{
    public static class XmlReaderExtensions
    {
        public static string ReadElementString(this XmlReader r, string elementName)
        {
            // An empty namespace URI means the element must be in no namespace.
            return r.ReadElementContentAsString(elementName, "");
        }
        
        public static string ReadElementString(this XmlReader r, string elementName, string namespaceURI)
        {
            return r.ReadElementContentAsString(elementName, namespaceURI);
        }
    }
}
