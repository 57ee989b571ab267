/*
 * Keeps an ordered list of XElements plus a lookup from each element's key-attribute value to that
 * element, so items can be reached by position or by key. The key attribute name comes from an
 * XKeyAttribute on the runtime class and is otherwise "id". Mutating members update both
 * structures, and a key already present makes the change throw. Reading XML takes the children of
 * one wrapper element; writing emits the elements bare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Placed on a collection class to name the attribute whose value serves as each element's key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class XKeyAttributeAttribute : Attribute
    {
        public string Default { get; set; }

        public XKeyAttributeAttribute()
        {
        }

        public XKeyAttributeAttribute(string key)
        {
            Default = key;
        }
    }

    [Serializable]
    [XKeyAttribute("id")]
    public class XElementCollection : IList<XElement>, IXmlSerializable
    {
        #region Construction

        public XElementCollection()
        {
            // GetType gives the runtime type, so a subclass can name its own key attribute; with
            // no attribute found, the "id" initializer stays.
            XKeyAttributeAttribute attr =
                GetType().GetTypeInfo().GetCustomAttributes(true)
                .OfType<XKeyAttributeAttribute>()
                .FirstOrDefault();

            if (attr != null)
                _idField = attr.Default;
        }

        public XElementCollection(IEnumerable<XElement> elements)
        {
            // Keys are built only after all elements are in the list, so a repeated key makes
            // UpdateDict throw out of the constructor.
            _list.AddRange(elements);
            UpdateDict();
        }
        #endregion

        #region IXmlSerialization

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The first element read at this level is taken as a wrapper, and its child elements are
        /// appended to the list.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Non-element nodes are skipped until the first element. That element is consumed
            // whole and the loop then stops, so later siblings stay unread in the reader.
            while (!reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    var root = XElement.ReadFrom(reader) as XElement;
                    if (root != null)
                    {
                        // Only direct child elements are taken, so text and comments inside the
                        // wrapper are dropped; elements already in the list stay ahead of the new
                        // ones.
                        var list = root.Nodes().OfType<XElement>().Where(x => x != null);
                        _list.AddRange(list);
                        // Rebuilds the index from the whole list after the wrapper is read.
                        UpdateDict();
                    }
                    break;
                }
                else if (!reader.Read())
                    break;
            }
        }

        private void UpdateDict()
        {
            _dict.Clear();
            foreach (var elem in _list)
            {
                AddKeyAndValueToDict(elem);
            }
        }

        private void AddKeyAndValueToDict(XElement elem)
        {
            string key = GetIdKey(elem);
            if (!String.IsNullOrEmpty(key))
            {
                // Throws on a duplicate key.
                _dict.Add(key, elem);
            }
        }

        private string GetIdKey(XElement elem)
        {
            // Matches the attribute by local name, ignoring case and namespace, and the first
            // match wins. For example, with key name "id", an attribute ID="7" yields the key "7".
            XAttribute attr = elem.Attributes().Where(x => String.Equals(x.Name.LocalName.ToLower(), _idField.ToLower())).FirstOrDefault();

            if (attr == null)
                return null;

            return attr.Value;
        }

        /// <summary>
        /// Writes each element in list order with no enclosing element; the wrapper that ReadXml
        /// unwraps comes from whatever calls WriteXml.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            foreach (var m in _list)
                m.WriteTo(writer);
        }
        #endregion

        #region Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<XElement>)this).GetEnumerator();
        }

        readonly List<XElement> _list = new List<XElement>();
        readonly Dictionary<string, XElement> _dict = new Dictionary<string, XElement>();

        readonly string _idField = "id";

        #endregion

        #region ICollection<XElement> Members

        public void Add(XElement item)
        {
            // The key goes in first, so a duplicate key throws before the list changes.
            AddKeyAndValueToDict(item);
            _list.Add(item);
        }

        public void Clear()
        {
            _list.Clear();
            _dict.Clear();
        }

        public bool Contains(XElement item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(XElement[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public bool Remove(XElement item)
        {
            string key = GetIdKey(item);
            if (!String.IsNullOrEmpty(key) && _dict.ContainsKey(key))
                _dict.Remove(key);

            return _list.Remove(item);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }
        #endregion

        #region IList<XElement> Members

        public int IndexOf(XElement item)
        {
            return _list.IndexOf(item);
        }

        public void Insert(int index, XElement item)
        {
            // Here the list changes first, so a duplicate key is undone by removing the
            // just-inserted item at the same index before rethrowing.
            _list.Insert(index, item);
            try
            {
                AddKeyAndValueToDict(item);
            }
            catch
            {
                _list.RemoveAt(index);
                throw;
            }
        }

        public void RemoveAt(int index)
        {
            string key = GetIdKey(_list[index]);
            if (!String.IsNullOrEmpty(key) && _dict.ContainsKey(key))
                _dict.Remove(key);

            _list.RemoveAt(index);
        }

        public XElement this[int index]
        {
            get { return _list[index]; }
            set
            {
                // The old entry is removed first, so an element can be replaced by one with the
                // same key. If the new key clashes, the old entry is restored and the list slot is
                // left unchanged.
                string oldKey = GetIdKey(_list[index]);
                XElement oldEntry = null;
                if (!String.IsNullOrEmpty(oldKey) && _dict.TryGetValue(oldKey, out oldEntry))
                    _dict.Remove(oldKey);

                try
                {
                    AddKeyAndValueToDict(value);
                }
                catch
                {
                    if (oldEntry != null)
                        _dict[oldKey] = oldEntry;
                    throw;
                }
                _list[index] = value;
            }
        }

        public XElement this[string key]
        {
            // Throws KeyNotFoundException for an unknown key; ContainsKey can be checked first.
            get { return _dict[key]; }
        }

        public string[] Keys
        {
            get { return _dict.Keys.ToArray(); }
        }

        public bool ContainsKey(string key)
        {
            return _dict.ContainsKey(key);
        }

        #endregion

        #region IEnumerable<XElement> Members

        IEnumerator<XElement> IEnumerable<XElement>.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
        #endregion
    }
}
