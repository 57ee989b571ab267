/*
 * Reads and writes an Item in a named-key form. The "item" key holds an object with ItemId,
 * ItemType, Start, End and Status, and properties go through the explicit helpers in
 * JsonConverterUtils. Unlike the compact form, Status is always written and read, so no default is
 * inferred. A JSON null in place of an item comes back as null.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.ItemCore;


namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// Custom converter for serializing and deserializing Items.
    /// </summary>
    public class ItemExplicitConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(Item).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A list of items may hold null for an item left out (a multi-transaction save's
            // unchanged items).
            if (reader.TokenType == JsonToken.Null)
            {
                // Returning before JObject.Load matters because loading a null token as an object
                // throws, so a list with gaps can still be read.
                return null;
            }

            JObject j = JObject.Load(reader);
            
            Item result = new Item();

            // Item Id, Type  and Properties
            JObject item = j.GetValue("item") as JObject;
            // Keys are looked up by name, so their order in the JSON does not matter.
            result.ItemId = item["ItemId"].ToString();
            result.ItemType = item["ItemType"].ToString();
            result.Start = item["Start"].ToObject<DateTime>(serializer);
            result.End = item["End"].ToObject<DateTime>(serializer);
            // Status is converted through the serializer, so its JSON form follows the
            // serializer's enum settings, the same ones WriteJson used.
            result.Status = item["Status"].ToObject<ObjectStatus>(serializer);

            // The explicit property reader gets the same "ITEM" class and item identity that the
            // compact converter passes.
            JsonConverterUtils.ReadPropertiesExplicit(@"ITEM", serializer, j, result.ItemId, result.ItemType, result.Start, result.End, result.SetProperty);

      
            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Item i = value as Item;
            
            writer.WriteStartObject();
            
            writer.WritePropertyName("item");
            writer.WriteStartObject();
            serializer.WriteProperty(writer, "ItemId", i.ItemId);
            serializer.WriteProperty(writer, "ItemType", i.ItemType);
            serializer.WriteProperty(writer, "Start", i.Start);
            serializer.WriteProperty(writer, "End", i.End);
            serializer.WriteProperty(writer, "Status", i.Status);         
            writer.WriteEndObject();
            
            
            // No property keys are written when the lookup is null or empty.
            if (i.PropertiesLookup != null && i.PropertiesLookup.Any())
            {
                JsonConverterUtils.WritePropertiesExplicit(writer, serializer, i.PropertiesLookup);
            }

            writer.WriteEndObject();

        }
    }
}
