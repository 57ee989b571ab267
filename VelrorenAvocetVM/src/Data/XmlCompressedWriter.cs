/*
 * Rewrites an XElement in place so that its rows use short attribute names. Each xs:attribute in
 * the leading schema element is numbered in document order and tagged with compressedName _0, _1
 * and so on. Every row element after the schema then has its matching attributes renamed.
 * XmlCompressedReader detects these compressedName tags and maps the names back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Data
{
    class XmlCompressedWriter
    {
        static XNamespace _ns = "http://www.w3.org/2001/XMLSchema";

        static public void Compress(XElement root)
        {
            XElement schema = root.FirstNode as XElement;
            IEnumerable<XElement> attrs = schema.Descendants(_ns + "attribute");
            Dictionary<string, string> dict = new Dictionary<string, string>();
            int cnt = 0;
            foreach (XElement node in attrs)
            {
                // A duplicate attribute name in the schema makes Add throw. Here cnt is already
                // incremented, so cnt - 1 gives the same number for the schema tag.
                dict.Add(node.Attribute("name").Value, "_" + cnt++);
                node.SetAttributeValue("compressedName", "_" + (cnt - 1));
            }
            IEnumerable<XElement> rows = schema.ElementsAfterSelf();
            XElement row = null;
            if (rows.Count() > 0)
            {
                row = rows.First();
            }
            while (row != null)
            {
                // Attributes are copied to an array because the loop removes and re-adds them. A
                // row with A="x" becomes _0="x" when A is the first schema attribute, while
                // attributes unknown to the schema keep their names.
                XAttribute[] rowAttrs = row.Attributes().ToArray();
                for (int attrIdx = 0; attrIdx < rowAttrs.Length; attrIdx++)
                {
                    string name = rowAttrs[attrIdx].Name.LocalName;
                    string val = rowAttrs[attrIdx].Value;
                    string translatedName = null;
                    dict.TryGetValue(name, out translatedName);
                    if (translatedName != null)
                    {
                        rowAttrs[attrIdx].Remove();
                        row.SetAttributeValue(translatedName, val);
                    }
                }
                // The walk stops at the first sibling that is not an element.
                row = row.NextNode as XElement;
            }
        }
    }

    class NamespaceDoc
    {
        /// <summary>
        /// The VELROREN.AvocetVM.Data namespace contains 
        /// types used to communicate state from the Avocet VM servers to clients, or to the vault.
        /// It includes row objects, which are efficient containers for data, and are exchanged in tables.
        /// </summary>
        public NamespaceDoc() { }
    }
}
