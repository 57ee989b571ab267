/*
 * Defines the nested security lookups. RoleLookup maps a string key to a CrudLookup, which maps
 * SecurityKey values to Crud entries and matches keys with the comparer from
 * SecurityKey.GetComparer. The constructors taking SerializationInfo and StreamingContext pass
 * through to the base so that both types can be rebuilt during deserialization.
 */
namespace Velroren.AvocetVM.Security
{
    using System;
    using System.Runtime.Serialization;
    using Velroren.AvocetVM.Utilities;

    [Serializable]
    [DataContract]
    public class CrudLookup : SerializableDictionary<SecurityKey, Crud>
    {
        public CrudLookup()
            : base(SecurityKey.GetComparer())
        {
        }

        public CrudLookup(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
    
    [Serializable]
    [DataContract]
    public class RoleLookup : SerializableDictionary<string, CrudLookup>
    {
        public RoleLookup()
        {
        }

        public RoleLookup(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
