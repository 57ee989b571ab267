/*
 * Caches XmlSerializer instances for each pair of Type and XmlAttributeOverrides, building each
 * one through XUtils the first time that pair is requested. The one-argument indexer does the same
 * lookup with null overrides.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Utilities
{
    public class XmlSerializerCache
    {
        /// <summary>
        /// Overrides are compared by reference, so two distinct override objects with identical
        /// content get separate serializers.
        /// </summary>
        private class XmlSerializerCacheComparer : IEqualityComparer<KeyValuePair<Type, XmlAttributeOverrides>>
        {
            public bool Equals(KeyValuePair<Type, XmlAttributeOverrides> x, KeyValuePair<Type, XmlAttributeOverrides> y)
            {
                return x.Key == y.Key && x.Value == y.Value;
            }

            public int GetHashCode(KeyValuePair<Type, XmlAttributeOverrides> obj)
            {
                // Null parts hash to fixed constants so that a pair with null overrides still
                // hashes; the two halves are combined with XOR.
                int h1 = obj.Key == null ? 1642088727 : obj.Key.GetHashCode();
                int h2 = obj.Value == null ? 428791459 : obj.Value.GetHashCode();
                return h1 ^ h2;
            }
        }

        private Dictionary<KeyValuePair<Type, XmlAttributeOverrides>, XmlSerializer> _serializerLookup =
            new Dictionary<KeyValuePair<Type, XmlAttributeOverrides>, XmlSerializer>(new XmlSerializerCacheComparer());


        public XmlSerializerCache()
        {
        }

        public XmlSerializer this[Type type] { get { return _GetSerializer(type, null); } }

        public XmlSerializer this[Type type, XmlAttributeOverrides xao] { get { return _GetSerializer(type, xao); } }

        private XmlSerializer _GetSerializer(Type type, XmlAttributeOverrides xao)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            XmlSerializer serializer;
            // On a miss the serializer is built and stored under the same pair, so later calls
            // with that type and that overrides instance return it.
            if (!_serializerLookup.TryGetValue(new KeyValuePair<Type, XmlAttributeOverrides>(type, xao), out serializer))
            {
                serializer = XUtils.CreateSerializer(type, xao);
                _serializerLookup[new KeyValuePair<Type, XmlAttributeOverrides>(type, xao)] = serializer;
            }
            return serializer;
        }
    }
}
