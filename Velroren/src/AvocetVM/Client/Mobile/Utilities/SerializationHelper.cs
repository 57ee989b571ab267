/*
 * Extension methods that turn an object into a UTF-8 JSON string and back, both through one shared
 * NewtonsoftJsonSerializer and a MemoryStream.
 */
using System.IO;
using System.Text;
using Velroren.AvocetVM.Serialization;

namespace Velroren.AvocetVM.Client.Mobile.Utilities
{
    public static class SerializationHelper
    {
        private static readonly NewtonsoftJsonSerializer _serializer = new NewtonsoftJsonSerializer();

        public static string SerializedValue<T>(this object value)
        {
            string result = null;
            if (value != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // The serializer is given typeof(T), not the runtime type of value.
                    _serializer.SerializeToStream(stream, value, typeof(T));
                    result = Encoding.UTF8.GetString(stream.ToArray());
                }
            }
            else
            {
                // Null gives an empty string rather than null, and DeserializedValue maps an empty
                // string back to default(T).
                return string.Empty;
            }

            return result;
        }

        public static T DeserializedValue<T>(this string value)
        {
            T result;
            if (!string.IsNullOrEmpty(value))
            {
                using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(value)))
                {
                    result = (T)_serializer.DeserializeFromStream(memoryStream, typeof(T));
                }
            }
            else
            {
                // Null or empty input yields default(T), e.g. null for a class or 0 for int.
                return default(T);
            }

            return result;
        }
    }
}
