using System.Xml;

namespace Velroren.AvocetVM.Utilities
{
    public static class XmlRW
    {
        /// <summary>
        /// Reads a XElement wtih the specified name.
        /// </summary>
        /// <param name="r">The reader.</param>
        /// <param name="elementName">Name of the element.</param>
        /// <returns>The contents of the element as a string.</returns>
        public static string ReadElementString(XmlReader r, string elementName)
        {
            // Matches the element by local name in the empty namespace only, and throws if the
            // reader is not on such an element.
            return r.ReadElementContentAsString(elementName, "");
        }
    }
}
