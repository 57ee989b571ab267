/*
 * Extends Dictionary with IXmlSerializable so XmlSerializer can write and read it as a sequence of
 * item elements, each holding a key element and a value element serialized by XmlSerializer
 * instances built for TKey and TValue. WriteXml emits only the items, and ReadXml expects that
 * same layout inside the wrapping element, so the two must change together. The SerializationInfo
 * constructor passes straight through to the base class for runtime serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Utilities
{
	/// <summary>
	/// Dictionary that can be serialized with the XmlSerializer
	/// </summary>
	[Serializable]
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        #region Constructors
        public SerializableDictionary()
        {
        }

        public SerializableDictionary(int size)
			: base(size)
        {
        }

        public SerializableDictionary(IEqualityComparer<TKey> comparer)
			: base(comparer)
        {
        }

        /// <summary>
        /// Entries are added one by one under the new comparer, so two keys that are distinct in
        /// the source but equal under this comparer make Add throw.
        /// </summary>
        public SerializableDictionary(IEqualityComparer<TKey> comparer, IDictionary<TKey, TValue> dictToClone)
			: base(comparer)
        {
            foreach (KeyValuePair<TKey, TValue> kvp in dictToClone)
            {
                this.Add(kvp.Key, kvp.Value);
            }
        }
        /// <summary>
        /// Copies entries under the default comparer for TKey, not under the source dictionary's
        /// comparer.
        /// </summary>
        public SerializableDictionary(IDictionary<TKey, TValue> dictToClone)
        {
            foreach (KeyValuePair<TKey, TValue> kvp in dictToClone)
            {
                this.Add(kvp.Key, kvp.Value);
            }
        }

        public SerializableDictionary(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
        }
        #endregion

        /// <summary>
        /// For a given key, returns the value if present in the dictionary, else the default value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public TValue GetValueSafe(TKey key)
        {
            TValue value = default(TValue);
            // A null key skips the lookup, since TryGetValue would throw on it; a null key and a
            // missing key both yield default(TValue), for example null for a reference type or 0
            // for int.
            if (((object)key != null) && (base.TryGetValue(key, out value) == false))
            {
                value = default(TValue);
            }
            return value;
        }


		#region IXmlSerializable Members

		/// <summary>
		/// No schema is provided.
		/// </summary>        
		public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
            // IsEmptyElement must be read before Read moves past the start tag; an empty element
            // means there are no items and nothing more to consume.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty)
                return;
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // A key that appears twice in the XML makes Add throw.
                this.Add(key, value);
                reader.ReadEndElement();
                // Skips whitespace so the loop test sees either the next item or the closing
                // element.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
            foreach (TKey key in this.Keys)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                TValue value = this[key];
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
		#endregion

		public SerializableDictionary<TKey, TValue> DeepCopy()
		{
			return null;
		}
	}
}
