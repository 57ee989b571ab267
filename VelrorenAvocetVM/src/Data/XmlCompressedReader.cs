/*
 * Reads an XElement whose first child is an XML Schema element and whose following sibling
 * elements are data rows, presenting each row to XmlReader callers as a single element at depth 0.
 * The constructor reads every xs:attribute in the schema into _translation. That map sends each
 * logical column name either to itself or, when the schema carries compressedName attributes, to
 * the short name stored on the rows. Read walks the row siblings one by one, and GetAttribute
 * translates a logical name before fetching the value. GetElement rewrites a compressed row's
 * attributes back to logical names in place, matching the scheme that XmlCompressedWriter.Compress
 * produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Data
{
    public class XmlCompressedReader : XmlReader
    {
        /// <summary>
        /// The XML Schema namespace; the schema's column definitions are found as xs:attribute
        /// elements in it.
        /// </summary>
        XNamespace _ns = "http://www.w3.org/2001/XMLSchema";
        XElement _schema;
        /// <summary>
        /// Maps each schema attribute name to the name used on rows and is filled in schema order;
        /// GetAttribute(int) and GetElement rely on that order to turn a position back into a name.
        /// </summary>
        Dictionary<string, string> _translation;
        /// <summary>
        /// The current row element; null before the first Read and once the rows run out.
        /// </summary>
        XElement _curRow;
        ReadState _readState;
        bool _compressed;
        public XmlCompressedReader(XElement root)
        {
            // The schema must be the first child node; an element with any other local name there
            // is rejected with an exception.
            _schema = root.FirstNode as XElement;
            if (_schema.Name.LocalName != "schema")
            {
                throw new Exception("need a schema...");
            }
            IEnumerable<XElement> attrs = _schema.Descendants(_ns + "attribute");
            _translation = new Dictionary<string, string>(attrs.Count());
            // Compression is decided from the first schema attribute alone: if it has no
            // compressedName, or the schema has no attributes, every name maps to itself.
            if (attrs.Count() == 0 || attrs.First().Attribute("compressedName") == null)
            {
                _compressed = false;
                foreach (XElement node in attrs)
                {
                    _translation.Add(node.Attribute("name").Value, node.Attribute("name").Value);
                }
            }
            else
            {
                _compressed = true;
                // Example: an attribute with name ITEM_ID and compressedName _3 makes lookups for
                // ITEM_ID read the row attribute _3.
                foreach (XElement node in attrs)
                {
                    XAttribute attr = node.Attribute("compressedName");
                    int i = int.Parse(attr.Value.Substring(1));
                    _translation.Add(node.Attribute("name").Value, attr.Value);
                }
            }
        }
        public bool IsCompressed
        {
            get { return _compressed; }
        }
        public override bool HasValue
        {
            get { throw new NotImplementedException(); }
        }
        public override bool IsDefault
        {
            get { return this.IsCompressed; }
        }
        public override bool EOF
        {
            get { return _readState == ReadState.EndOfFile; }
        }
        /// <summary>
        /// Counts the schema's columns, not the attributes present on the current row.
        /// </summary>
        public override int AttributeCount
        {
            get { return _translation.Count; }
        }
        public override bool IsEmptyElement
        {
            get { return this._curRow.IsEmpty; }
        }
        public override string BaseURI
        {
            get { return this._curRow.BaseUri; }
        }
        public override string Value
        {
            get { return _curRow.Value; }
        }
        public override string Prefix
        {
            get { return _curRow.GetPrefixOfNamespace(_curRow.GetDefaultNamespace()); }
        }
        public override string NamespaceURI
        {
            get { return _curRow.GetDefaultNamespace().NamespaceName; }
        }
        public override string LocalName
        {
            get { return _curRow.Name.LocalName; }
        }
        public override bool Read()
        {
            if (_readState == ReadState.Closed)
            {
                return false;
            }
            // The first Read positions on the first element after the schema; if there is none,
            // _curRow stays null and the state becomes EndOfFile.
            if (_readState == ReadState.Initial)
            {
                try
                {
                    IEnumerable<XElement> rows = _schema.ElementsAfterSelf();
                    if (rows.Count() > 0)
                    {
                        _curRow = rows.First();
                    }
                }
                catch (Exception)
                {
                    _curRow = null;
                    _readState = ReadState.EndOfFile;
                    return false;
                }
                _readState = ReadState.Interactive;
            }
            else
            {
                // Later reads step to the next sibling node; a node that is not an element, such
                // as a comment or text, ends the walk as if no rows were left.
                _curRow = _curRow.NextNode as XElement;
            }
            if (_curRow != null)
            {
                return true;
            }
            _readState = ReadState.EndOfFile;
            return false;
        }
        public override string GetAttribute(string attrName)
        {
            if (_curRow == null || _readState == ReadState.Closed)
            {
                return null;
            }
            // Returns null without a current row or after Close, and an empty string when the name
            // is not in the schema or the row lacks that attribute, so a missing value and an
            // empty value look the same.
            string compressedName;
            if (_translation.TryGetValue(attrName, out compressedName))
            {
                XAttribute attr = _curRow.Attribute(compressedName);
                if (attr != null)
                {
                    return attr.Value;
                }
            }
            return "";
        }
        public XElement GetElement()
        {
            if (!_compressed)
            {
                return _curRow;
            }
            if (_curRow == null)
            {
                return _curRow;
            }
            // The row is changed in place, not copied. Afterwards its attributes carry logical
            // names, so GetAttribute, which still looks up compressed names, returns an empty
            // string for them on this row.
            XElement real = _curRow;
            foreach (XAttribute attr in real.Attributes().ToArray()) // we're doing changes, so copy the array
            {
                string attrName = attr.Name.ToString();
                int i;
                // Only names of the form _n are renamed, and _n becomes the n-th key of
                // _translation, so _0 turns back into the first schema attribute name; other
                // attributes keep their names.
                if (attrName.StartsWith("_") && int.TryParse(attrName.Substring(1), out i))
                {
                    attr.Remove();
                    real.SetAttributeValue(_translation.ElementAt(i).Key, attr.Value);
                }
            }
            return real;
        }
        /// <summary>
        /// Position i indexes the schema's columns in order, and the lookup runs only while the
        /// reader is Interactive.
        /// </summary>
        public override string GetAttribute(int i)
        {
            if (_readState != ReadState.Interactive)
            {
                return null;
            }
            return GetAttribute(_translation.Keys.ElementAt(i));
        }
        public override string GetAttribute(string name, string namespaceURI)
        {
            return GetAttribute(name);
        }
        public void Close()
        {
            _readState = ReadState.Closed;
        }
        public override XmlNameTable NameTable
        {
            get { return null; }
        }
        public override ReadState ReadState
        {
            get { return _readState; }
        }
        public override int Depth
        {
            get { return 0; }
        }
        /// <summary>
        /// Every row is reported as an element node at depth 0, since the reader exposes no child
        /// or attribute nodes.
        /// </summary>
        public override XmlNodeType NodeType
        {
            get { return XmlNodeType.Element; }
        }
        public override void ResolveEntity()
        {
            throw new NotImplementedException();
        }
        public override bool ReadAttributeValue()
        {
            throw new NotImplementedException();
        }
        public override string LookupNamespace(string prefix)
        {
            throw new NotImplementedException();
        }
        public override bool MoveToElement()
        {
            throw new NotImplementedException();
        }
        public override void MoveToAttribute(int i)
        {
        }
        public override bool MoveToAttribute(string name)
        {
            throw new NotImplementedException();
        }
        public override bool MoveToAttribute(string name, string ns)
        {
            throw new NotImplementedException();
        }
        public override bool MoveToFirstAttribute()
        {
            throw new NotImplementedException();
        }
        public override bool MoveToNextAttribute()
        {
            throw new NotImplementedException();
        }
    }
}
