using System; 
using System.Collections.Generic; 
using System.Diagnostics;
using System.Linq; 
using System.Runtime.Serialization; 
using Velroren.AvocetVM.Data;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Name Value Pair class.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType("GetKnownTypes")]
    [DebuggerDisplay("{Key.ToString()} - {Value.ToString()}")]
    public class NameValuePair 
    {
        /// <summary>
        /// Instantiates an instance of <see cref="NameValuePair"/>
        /// </summary>
        public NameValuePair()
        {
        }

        /// <summary>
        /// Instantiates an instance of <see cref="NameValuePair"/>
        /// </summary>
        /// <param name="key">The Key</param>
        /// <param name="value">The Value</param>
        public NameValuePair(string key, object value)
        {
            Key = key;
            // This constructor always tags the value as SerializationTypeEnum.Regular. Use the
            // three-argument constructor to set another content type.
            ContentType = SerializationTypeEnum.Regular;
            Value = value;
        }

        /// <summary>
        /// Instantiates an instance of <see cref="NameValuePair"/>
        /// </summary>
        /// <param name="key">The Key</param>
        /// <param name="value">The Value</param>
        public NameValuePair(string key, SerializationTypeEnum contentType, object value)
        {
            Key = key;
            ContentType = contentType;
            Value = value;
        }

        /// <summary>
        /// The key.
        /// </summary>
        [DataMember(Order = 1)]
        public string Key { get; set; }

        /// <summary>
        /// The value content type
        /// </summary>
        [DataMember(Order = 2)]
        public SerializationTypeEnum ContentType { get; set; }

        /// <summary>
        /// The value.
        /// </summary>
        [DataMember(Order = 3)]
        public object Value { get; set; }

        /// <summary>
        /// Converts from <see cref="KeyValuePair{TKey, TValue}"/> to <see cref="NameValuePair"/>
        /// </summary>
        /// <param name="kvp">The source key value pair</param>
        /// <returns>The new <see cref="NameValuePair"/> instance</returns>
        public static implicit operator NameValuePair(KeyValuePair<string, object> kvp)
        {
            // Lets a KeyValuePair<string, object>, for example an item of a Dictionary<string,
            // object>, be used where a NameValuePair is expected. The content type becomes
            // Regular.
            return new NameValuePair(kvp.Key, kvp.Value);
        }

        /// <summary>
        /// Gets the set of known types to serializers
        /// </summary>
        public static IEnumerable<Type> GetKnownTypes()
        {
            // The [KnownType("GetKnownTypes")] attribute on the class finds this method by name.
            // It must stay static and parameterless and return IEnumerable<Type>. Value is object,
            // so every runtime type it can hold must appear in the provider's list.
            return KnownTypesProvider.GetKnownTypes();
        }
    }
}
