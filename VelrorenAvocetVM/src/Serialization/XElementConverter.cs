/*
 * Stores an XElement in JSON as an object with a single XML-String property that holds the
 * element's markup text, and parses that text back into an element on read.
 */
using System;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velroren.AvocetVM.Serialization
{
    public class XElementConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(System.Xml.Linq.XElement).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null becomes a null element. Any other token must be an object that carries
            // an XML-String property.
            if (reader.TokenType == JsonToken.Null)
                return null;
            return XElement.Parse(JObject.Load(reader)["XML-String"].ToObject<string>());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("XML-String");
            serializer.Serialize(writer, value.ToString(), typeof(string));
            writer.WriteEndObject();
        }
    }
}
