/*
 * Reads and writes a single ItemProperty: identity fields, the owning item's time range, a status
 * and an array of DatedObject values. Reading first gets the property definition for the item type
 * and property name. When DataConfig.DynamicCachingEnabled is set it uses the asynchronous cache
 * call and waits on it; otherwise it uses the synchronous one. It then builds the property and
 * adds each value in array order. Any failure after the identity fields are read is rethrown as a
 * JsonSerializationException that names the property.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Data;

namespace Velroren.AvocetVM.Serialization
{
    public class ItemPropertyConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(ItemProperty).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject j = JObject.Load(reader);
          
            string itemClass = j["ItemClass"].ToObject<string>(serializer);
            string itemType = j["ItemType"].ToObject<string>(serializer);
            string itemId = j["ItemId"].ToObject<string>(serializer);
            // PropertyName is read before the try block so the error message in the catch can
            // include it.
            string propertyName = j["PropertyName"].ToObject<string>();

            ItemProperty result = null;
            try
            {
                ItemPropertyDef itemPropertyDef;
                // The flag only selects which of the two cache lookups supplies the definition
                // passed to the ItemProperty constructor.
                if (DataConfig.DynamicCachingEnabled)
                {
                    var taskPullItemTypeDef = ItemTypeDefCache.GetPropertyDefAsync(itemType, propertyName);
                    // Blocking on the task keeps ReadJson synchronous; a fault in the task comes
                    // out of Wait as an AggregateException and is rethrown by the catch below.
                    taskPullItemTypeDef.Wait();
                    itemPropertyDef = taskPullItemTypeDef.Result;
                }
                else
                {
                    itemPropertyDef = ItemTypeDefCache.GetPropertyDef(itemType, propertyName);
                }
                
                // These three are converted without the serializer, so its settings, such as date
                // or enum handling, do not apply to them.
                DateTime itemStartTime = j["ItemStartTime"].ToObject<DateTime>();
                DateTime itemEndTime = j["ItemEndTime"].ToObject<DateTime>();
                ObjectStatus status = j["Status"].ToObject<ObjectStatus>();
                
                result = new ItemProperty(itemClass, itemType, itemId, itemPropertyDef, itemStartTime, itemEndTime, status);

                // Each array element is converted to DatedObject through the serializer and added
                // in JSON array order.
                foreach (JToken jToken in j["Values"])
                {
                    DatedObject item = jToken.ToObject<DatedObject>(serializer);
                    result.Add(item);
                }
            }
            catch (Exception ex)
            {
                // The caught exception is kept as the inner exception, so callers can still see
                // the cause.
                throw new JsonSerializationException("Could not read item property '" + propertyName + "'.", ex);
            }
            return result;
        }
        
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ItemProperty prop = value as ItemProperty;
            writer.WriteStartObject();
            serializer.WriteProperty(writer, "ItemClass", prop.ItemClass);
            serializer.WriteProperty(writer, "ItemType", prop.ItemType);
            // ItemId comes from GetItemId() and is read back under the same "ItemId" key.
            serializer.WriteProperty(writer, "ItemId", prop.GetItemId());
            serializer.WriteProperty(writer, "PropertyName", prop.PropertyName);
            serializer.WriteProperty(writer, "ItemStartTime", prop.ItemStartTime);
            serializer.WriteProperty(writer, "ItemEndTime", prop.ItemEndTime);
            serializer.WriteProperty(writer, "Status", prop.Status);
            writer.WritePropertyName("Values");
            writer.WriteStartArray();

            // Values are written in collection order, the same order ReadJson adds them back.
            foreach (DatedObject val in prop.Values)
            {
                serializer.Serialize(writer, val); // DatedObject
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }
    }
}
