using System.Data;
using System.IO;
using System.Net.Mime;
using System.Text;
using Velroren.AvocetVM.Serialization;

namespace Velroren.AvocetVM.Utilities.JSON
{
    /// <summary>
    /// JSON text and UTF-8 bytes written and read with the app's own serializer and converters,
    /// the same that the local caches and the offline queue use.
    /// </summary>
    public static class JSONUtils
    {
        public static string GetJSON(DataSet dataSet)
        {
            return Encoding.UTF8.GetString(ToJsonArray(dataSet));
        }

        public static byte[] ToJsonArray<T>(T value)
        {
            var memoryStream = new MemoryStream();
            _GetSerializer().SerializeToStream(memoryStream, value, typeof(T));
            return memoryStream.ToArray();
        }

        public static T FromJsonArray<T>(byte[] data)
        {
            return (T)_GetSerializer().DeserializeFromStream(new MemoryStream(data), typeof(T));
        }

        private static NewtonsoftJsonSerializer _GetSerializer()
        {
            return new NewtonsoftJsonSerializer(new ContentType(Constants.AvocetJsonContentType));
        }
    }
}
