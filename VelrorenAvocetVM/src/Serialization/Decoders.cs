/*
 * TextResponseDecoder reads the whole stream, decodes it as UTF-8 and lets
 * ServiceRequestCache.ParseParameter turn the text into the requested type, while
 * RawBinaryResponseDecoder hands the stream straight to the serializer.
 */
using System;
using System.IO;
using System.Text;
using Velroren.AvocetVM.ItemCore;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.Web;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Serialization
{
    public class TextResponseDecoder : IClientResponseDecoder
    {
        public object Decode(Stream stream, Type type, ISerializer serializer)
        {
            byte[] buffer = ServiceRequestCache.ReadToEnd(stream);

            string s = System.Text.Encoding.UTF8.GetString(buffer);
            return ServiceRequestCache.ParseParameter(serializer, s, type);
        }
    }
    public class RawBinaryResponseDecoder : IClientResponseDecoder
    {
        public object Decode(Stream stream, Type type, ISerializer serializer)
        {
            return serializer.DeserializeFromStream(stream, type);
        }
    }
}
