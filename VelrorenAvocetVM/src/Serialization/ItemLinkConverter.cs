/*
 * Reads and writes an ItemLink in compact form. The "link" key holds a positional array of ten
 * fixed fields followed by an optional status string, and the link's properties are written next
 * to it. The status is written only when it is not Unchanged, and ReadJson treats a ten-element
 * array as Unchanged. ReadJson and WriteJson must therefore keep the same field order.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.ItemCore;


namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// Compact version.
    /// Custom converter for serializing and deserializing ItemLinks.
    /// </summary>
    public class ItemLinkConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(ItemLink).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject j = JObject.Load(reader);

            ItemLink result = new ItemLink();

            // Item Id, Type  and Properties
            JArray link = j.GetValue("link") as JArray;
            // Positions 0 to 9 hold link id and type, from id and type, to id and type, collection
            // id and type, then start and end time; changing the order on one side only breaks the
            // round trip.
            result.LinkId = link[0].ToString();
            result.LinkType = link[1].ToString();
            result.FromId = link[2].ToString();
            result.FromType = link[3].ToString();
            result.ToId = link[4].ToString();
            result.ToType = link[5].ToString();
            result.CollectionId = link[6].ToString();
            result.CollectionType = link[7].ToString();
            result.StartTime = link[8].ToObject<DateTime>(serializer);
            result.EndTime = link[9].ToObject<DateTime>(serializer);
            // Index 10 is the only optional slot: an eleven-element array reads its last entry as
            // the status, and a ten-element one gets Unchanged.
            if (link.Count > 10)
            {
                result.Status = JsonConverterUtils.GetObjectStatus(link[10].ToString());
            }
            else
            {
                result.Status = ObjectStatus.Unchanged;
            }

            // Properties are read under the "ITEM_LINK" class, with the link's id, type and time
            // range as their owner, and each is passed to SetProperty.
            JsonConverterUtils.ReadProperties(@"ITEM_LINK", serializer, j, result.LinkId, result.LinkType, result.StartTime, result.EndTime, result.SetProperty);

            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ItemLink i = value as ItemLink;

            writer.WriteStartObject();

            writer.WritePropertyName("link");
            writer.WriteStartArray();
            // The order written here must match the indexes ReadJson reads.
            serializer.Serialize(writer, i.LinkId);
            serializer.Serialize(writer, i.LinkType);
            serializer.Serialize(writer, i.FromId);
            serializer.Serialize(writer, i.FromType);
            serializer.Serialize(writer, i.ToId);
            serializer.Serialize(writer, i.ToType);
            serializer.Serialize(writer, i.CollectionId);
            serializer.Serialize(writer, i.CollectionType);
            serializer.Serialize(writer, i.StartTime);
            serializer.Serialize(writer, i.EndTime);
            
            if (i.Status != ObjectStatus.Unchanged) // unchanged is default so do not include in transit
            {
                serializer.Serialize(writer, JsonConverterUtils.GetStatusString(i.Status));
            }
            writer.WriteEndArray();
            
            // Properties are written with the link's start and end time, the same range ReadJson
            // passes when reading them back.
            if (i.PropertiesLookup != null && i.PropertiesLookup.Any())
            {
                JsonConverterUtils.WriteProperties(writer, serializer, i.PropertiesLookup, i.StartTime, i.EndTime);
            }

            writer.WriteEndObject();

        }
   }
}
