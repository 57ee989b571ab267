using System; 
using System.Collections.Generic; 
using System.Linq; 
using System.Reflection; 
using System.Runtime.CompilerServices; 

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Matching differs between lookups. ContainsKey and GetValue compare keys case-sensitively
    /// with ==, while GetValueEx and TryGetValueEx ignore case under the current culture. All of
    /// them use the first matching entry.
    /// </summary>
    public static class NameValuePairExtensions
    {
        /// <summary>
        /// Tests whether the key is found in the collection
        /// </summary>
        /// <param name="entries">the nameValuePair entries</param>
        /// <param name="key">the key name to check for</param>
        /// <returns>true if found, false otherwise</returns>
        public static bool ContainsKey(this IEnumerable<NameValuePair> entries, string key)
        {       
            bool found = false;
            foreach (var nvp in entries)
            {
                if (nvp.Key == key)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Returns the value for key type T
        /// </summary>
        /// <typeparam name="TRet">the return type</typeparam>
        /// <param name="entries">the nameValuePair entries</param>
        /// <param name="key">the key name to check for</param>
        /// <returns>the return type object, or null</returns>
        public static TRet GetValue<TRet>(this IEnumerable<NameValuePair> entries, string key) where TRet : class
        {
            // A missing key and a value of another type both give null, so the two cases cannot be
            // told apart here.
            TRet result = default(TRet);
            foreach (var nvp in entries)
            {
                if (nvp.Key == key)
                {
                    result = nvp.Value as TRet;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the value for key for the type T (just like the TupleList.GetValue except with arrays and other)
        /// </summary>
        /// <typeparam name="T">the return type</typeparam>
        /// <param name="entries">the NameValue entries</param>
        /// <returns>the return type object</returns>
        /// <remarks>
        /// This version supports arrays and other compatible types and does not require an exact match
        /// on the value type. An exception is raised if the type don't match.
        /// </remarks>
        public static T GetValueEx<T>(this IEnumerable<NameValuePair> entries, string key)
        {
            // Throws NullReferenceException if an entry scanned before the match has a null Key.
            var entry = entries.FirstOrDefault(e => e.Key.Equals(key, StringComparison.CurrentCultureIgnoreCase));
            if ((entry != null) && (entry.Value != null))
            {
                var requiredType = typeof(T);
                var sourceType = entry.Value.GetType();
                // Value-type targets need the exact runtime type. A boxed int read as long throws,
                // and so does a boxed int read as int?, because Nullable<int> is not the boxed
                // type. Reference targets accept the same class or a subclass only; an interface
                // target never matches and gives default.
                if (requiredType.GetTypeInfo().IsValueType)
                {
                    // NOTE: custom conversions like Int16 & Int32 are ignored
                    if (requiredType == sourceType)
                    {
                        return (T)entry.Value;
                    }
                    throw new Exception(string.Format("Unable to cast type '{0}' as '{1}'.", sourceType.Name, requiredType.Name));
                }
                else
                {
                    return ((sourceType == requiredType) || sourceType.GetTypeInfo().IsSubclassOf(requiredType)) ? ((T)entry.Value) : default(T);
                }
            }
            return default(T);
        }

        /// <summary>
        /// Returns the value for key for the type T and a success flag value (exact type match)
        /// </summary>
        /// <typeparam name="T">the return type</typeparam>
        /// <param name="entries">the NameValue entries</param>
        /// <returns>the return type object</returns>
        /// <remarks>
        /// This version supports supports type coercion with an exact match on the value type
        /// json object values may need to cast to the actual value type, this function does not
        /// throw an exception if it cannot coerce the type, instead it returns false.
        /// </remarks>
        public static bool TryGetValueEx<T>(this IEnumerable<NameValuePair> entries, string key, out T result)
        {
            result = default(T);
            var entry = entries.FirstOrDefault(e => e.Key.Equals(key, StringComparison.CurrentCultureIgnoreCase));
            if (entry == null)
            {
                return false;
            }
            var requiredType = typeof(T);
            if (entry.Value == null)
            {
                // A missing key gives false. A null value succeeds for reference types and fails
                // for any value type, Nullable<T> included.
                return !requiredType.GetTypeInfo().IsValueType;
            }
            var sourceType = entry.Value.GetType();
            if (requiredType.GetTypeInfo().IsValueType)
            {
                // NOTE: custom conversions like Int16 & Int32 are ignored
                if (requiredType == sourceType)
                {
                    result = (T)entry.Value;
                    return true;
                }
                return false;
            }
            // Same rules as GetValueEx, but a type mismatch returns false instead of throwing.
            if ((sourceType == requiredType) || sourceType.GetTypeInfo().IsSubclassOf(requiredType))
            {
                result = (T)entry.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts a name value pair list to a serializable dictionary
        /// </summary>
        /// <param name="entries">the set of name value pairs</param>
        /// <returns></returns>
        public static SerializableDictionary<string, object> ToSerializableDictionary(this IEnumerable<NameValuePair> entries)
        {
            SerializableDictionary<string, object> result = new SerializableDictionary<string, object>();
            foreach (var pair in entries)
            {
                // Keys are converted by TypeConvertUtils.ToString, and entries whose key comes out
                // null or empty are skipped. A later duplicate key overwrites the earlier value.
                var key = TypeConvertUtils.ToString(pair.Key);
                if (!string.IsNullOrEmpty(key))
                {
                    result[key] = pair.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a NameValuePair Collection to a Dictionary
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="entries">
        /// IEnumerable of NameValuePair
        /// </param>
        /// <param name="replaceDuplicates">
        /// will simply replace the previously added key value pair, value should only be used if you know the duplicate keys
        /// have the same values.  Otherwise, it will stop. 
        /// </param>
        /// <returns>
        /// Dictionary<string, TValue>
        /// </returns>
        public static Dictionary<string, TValue> ToDictionary<TValue>(this IEnumerable<NameValuePair> entries, bool replaceDuplicates)
        {
            Dictionary<string, TValue> result = new Dictionary<string, TValue>();
            foreach (var pair in entries)
            {
                // Null entries and null keys are skipped. With replaceDuplicates the last value
                // wins; otherwise a duplicate key throws ArgumentException from Add. The cast
                // throws when a value is not a TValue, including a null value with a value-type
                // TValue.
                if (pair != null && pair.Key != null)
                {
                    if (replaceDuplicates == true)
                        result[pair.Key] = (TValue)pair.Value;
                    else
                        result.Add(pair.Key, (TValue)pair.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a NameValuePair Collection to a Serializable Dictionary
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="entries">
        /// IEnumerable of NameValuePair
        /// </param>
        /// <param name="replaceDuplicates">
        /// will simply replace the previously added key value pair, value should only be used if you know the duplicate keys
        /// have the same values.  Otherwise, it will stop. 
        /// </param>
        /// <returns>
        /// SerializableDictionary<string, TValue>
        /// </returns>
        public static SerializableDictionary<string, TValue> ToSerializableDictionary<TValue>(this IEnumerable<NameValuePair> entries, bool replaceDuplicates)
        {
            SerializableDictionary<string, TValue> result = new SerializableDictionary<string, TValue>();
            foreach (var pair in entries)
            {
                // Same filtering and casting as ToDictionary. Duplicate handling is left to the
                // indexer and Add of SerializableDictionary.
                if (pair != null && pair.Key != null)
                {
                    if (replaceDuplicates == true)
                        result[pair.Key] = (TValue)pair.Value;
                    else
                        result.Add(pair.Key, (TValue)pair.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a dictionary to name value pairs, can use to simplify wcf transaction data
        /// to do subset linq queries on name value pairs rather than converting to dictionaries.
        /// </summary>
        /// <param name="dictionary">the dictionary to convert</param>
        /// <returns>name value pair list</returns>
        public static List<NameValuePair> NameValPairsFromDictionary<TKey, TValue>(this Dictionary<TKey, TValue> dictionary)
        {
            var pairList = new List<NameValuePair>(dictionary.Keys.Count);
            int index = 0;
            foreach (var key in dictionary.Keys)
            {
                // Keys are turned into strings with Convert.ToString, so two distinct keys can end
                // up with the same string in the result.
                pairList.Add(new NameValuePair(Convert.ToString(key), dictionary[key]));
                ++index;
            }
            if (index != dictionary.Keys.Count)
            {
                throw new Exception(string.Format("Count ({0}) and index ({1})do not match.",
                    dictionary.Keys.Count, index));
            }
            return pairList;
        }
    }
}
