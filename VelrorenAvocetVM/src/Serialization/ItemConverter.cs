/*
 * Reads and writes an Item in a compact form. The "item" key holds a positional array of id, type,
 * start, end and an optional status string, and the item's properties are written alongside it by
 * JsonConverterUtils. WriteJson leaves the status out when it is Unchanged, keeping the array at
 * four elements, and ReadJson treats a missing fifth element as Unchanged, so both sides agree.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.ItemCore;
using System.Data;


namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// Custom converter for serializing and deserializing Items.
    /// </summary>
    public class ItemConverter : JsonConverter
    {
        public ItemConverter()
        {
        }


        public override bool CanConvert(Type objectType)
        {
            return typeof(Item).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject j = JObject.Load(reader);

            Item result = new Item();

            // Item Id, Type  and Properties
            JArray item = j.GetValue("item") as JArray;
            // Positions are fixed: 0 id, 1 type, 2 start, 3 end, 4 status; an array of four
            // elements, for example, yields Unchanged.
            result.ItemId = item[0].ToString();
            result.ItemType = item[1].ToString();
            result.Start = item[2].ToObject<DateTime>(serializer);
            result.End = item[3].ToObject<DateTime>(serializer);
            if (item.Count > 4)
            {
                // The status arrives as a string and is mapped back to ObjectStatus by the helper
                // paired with GetStatusString in WriteJson.
                result.Status = JsonConverterUtils.GetObjectStatus(item[4].ToString());
            }
            else
            {
                result.Status = ObjectStatus.Unchanged;
            }

            // Properties are read from the same object under the "ITEM" class, tied to this item's
            // id, type and time range, and each one is passed to SetProperty.
            JsonConverterUtils.ReadProperties(@"ITEM", serializer, j, result.ItemId, result.ItemType, result.Start, result.End, result.SetProperty);

            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Item i = value as Item;
            
            writer.WriteStartObject();

            writer.WritePropertyName("item");
            writer.WriteStartArray();
            serializer.Serialize(writer, i.ItemId);
            serializer.Serialize(writer, i.ItemType);
            serializer.Serialize(writer, i.Start);
            serializer.Serialize(writer, i.End);
            if (i.Status != ObjectStatus.Unchanged) // unchanged is default so do not include in transit
            {
                serializer.Serialize(writer, JsonConverterUtils.GetStatusString(i.Status));
            }
            writer.WriteEndArray();
            
            // Properties are written only when there are any, so an item with none has just the
            // "item" key.
            if (i.PropertiesLookup != null && i.PropertiesLookup.Any())
            {
                JsonConverterUtils.WriteProperties(writer, serializer, i.PropertiesLookup, i.Start, i.End);
            }

            writer.WriteEndObject();

        }

    }
}
