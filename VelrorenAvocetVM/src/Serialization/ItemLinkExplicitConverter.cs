/*
 * Reads and writes an ItemLink in named-key form. The "link" key holds an object whose keys match
 * the link's field names, Status included, and properties go through the explicit helpers in
 * JsonConverterUtils under the "ITEM_LINK" class. Every field is addressed by name, so key order
 * in the JSON does not affect reading, and Status is always present rather than inferred.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.ItemCore;


namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// Explicit version.
    /// Custom converter for serializing and deserializing ItemLinks.
    /// </summary>
    public class ItemLinkExplicitConverter : JsonConverter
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
            JObject link = j.GetValue("link") as JObject;
            // Each key read here is one that WriteJson writes under the same name; renaming it on
            // one side only stops the other from finding it.
            result.LinkId = link["LinkId"].ToString();
            result.LinkType = link["LinkType"].ToString();
            result.FromId = link["FromId"].ToString();
            result.FromType = link["FromType"].ToString();
            result.ToId = link["ToId"].ToString();
            result.ToType = link["ToType"].ToString();
            result.CollectionId = link["CollectionId"].ToString();
            result.CollectionType = link["CollectionType"].ToString();
            result.StartTime = link["StartTime"].ToObject<DateTime>(serializer);
            result.EndTime = link["EndTime"].ToObject<DateTime>(serializer);

            // Status is converted through the serializer, so it is read in the same enum form the
            // serializer writes.
            result.Status = link["Status"].ToObject<ObjectStatus>(serializer);

            // The property reader gets the link's id, type and time range, so each property read
            // is tied to this link.
            JsonConverterUtils.ReadPropertiesExplicit(@"ITEM_LINK", serializer, j, result.LinkId, result.LinkType, result.StartTime, result.EndTime, result.SetProperty);

            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ItemLink i = value as ItemLink;

            writer.WriteStartObject();
            
            writer.WritePropertyName("link");
            writer.WriteStartObject();
            // Fields are written in the same order they are read, though reading depends only on
            // the names.
            serializer.WriteProperty(writer, "LinkId", i.LinkId);
            serializer.WriteProperty(writer, "LinkType", i.LinkType);
            serializer.WriteProperty(writer, "FromId", i.FromId);
            serializer.WriteProperty(writer, "FromType", i.FromType);
            serializer.WriteProperty(writer, "ToId", i.ToId);
            serializer.WriteProperty(writer, "ToType", i.ToType);
            serializer.WriteProperty(writer, "CollectionId", i.CollectionId);
            serializer.WriteProperty(writer, "CollectionType", i.CollectionType);
            serializer.WriteProperty(writer, "StartTime", i.StartTime);
            serializer.WriteProperty(writer, "EndTime", i.EndTime);
            serializer.WriteProperty(writer, "Status", i.Status);
            
            writer.WriteEndObject();
            
            // The properties section is left out entirely when the lookup is null or empty.
            if (i.PropertiesLookup != null && i.PropertiesLookup.Any())
            {
                JsonConverterUtils.WritePropertiesExplicit(writer, serializer, i.PropertiesLookup);
            }

            writer.WriteEndObject();

        }
    }
}
