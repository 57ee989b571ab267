/*
 * Hands out DataContractJsonSerializer instances, keyed by type. Each one is built through XUtils
 * on the first request for a type, and later requests for that type get the same instance back.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Utilities
{
    public class DataContractSerializerCache
    {
        /// <summary>
        /// Keyed by Type alone, with one entry for each type requested so far; entries are never
        /// evicted.
        /// </summary>
        private readonly Dictionary<Type, DataContractJsonSerializer> _serializerLookup = new Dictionary<Type, DataContractJsonSerializer>();

        public DataContractJsonSerializer this[Type type] { get { return _GetSerializer(type, null); } }

        public DataContractJsonSerializer this[Type type, XmlAttributeOverrides xao] { get { return _GetSerializer(type, xao); } }

        private DataContractJsonSerializer _GetSerializer(Type type, XmlAttributeOverrides xao)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            DataContractJsonSerializer serializer;
            // On a miss the serializer is built and stored, so a second call for the same type
            // returns the stored instance.
            if (!_serializerLookup.TryGetValue(type, out serializer))
            {
                serializer = XUtils.CreateDataContractJsonSerializer(type);
                _serializerLookup[type] = serializer;
            }
            return serializer;
        }
    }
}
