/*
 * Converts DatedObject and its subtypes to and from a JSON object with eleven named properties.
 * ReadJson and WriteJson use the same property names in the same order. Value and OriginalValue
 * have no fixed type and take the type chosen from the Type string.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Bson;
using Velroren.AvocetVM.ItemCore;
using Newtonsoft.Json.Linq;

namespace Velroren.AvocetVM.Serialization
{
    public class DatedObjectConverter : JsonConverter
    {

        public override bool CanConvert(Type objectType)
        {
            return typeof(DatedObject).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Loads the whole object into a JObject first, so properties are read by name whatever
        /// their order in the JSON. Every one of the eleven properties must be present, because
        /// each lookup is converted directly.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jObject = JObject.Load(reader);
            DatedObject dto = new DatedObject();
            dto.Type = jObject["Type"].ToObject<string>(serializer);
            dto.Property = jObject["Property"].ToObject<string>(serializer);
            dto.AppDataType = jObject["AppDataType"].ToObject<string>(serializer);
            dto.Version = jObject["Version"].ToObject<string>(serializer);
            dto.RowId = jObject["RowId"].ToObject<string>(serializer);
            dto.Start = jObject["Start"].ToObject<DateTime>(serializer);
            dto.End = jObject["End"].ToObject<DateTime>(serializer);
            // Type must be read before Value and OriginalValue, since
            // PropertyTypes.GetDataType(dto.Type) gives the type they are converted to.
            dto.Value = jObject["Value"].ToObject(PropertyTypes.GetDataType(dto.Type), serializer);
            // OriginalStart and OriginalEnd are nullable, so JSON null is accepted; Start and End
            // are not.
            dto.OriginalStart = jObject["OriginalStart"].ToObject<DateTime?>(serializer);
            dto.OriginalEnd = jObject["OriginalEnd"].ToObject<DateTime?>(serializer);
            dto.OriginalValue = jObject["OriginalValue"].ToObject(PropertyTypes.GetDataType(dto.Type), serializer);
            return dto;
        }

        /// <summary>
        /// Writes the eleven properties ReadJson expects; value must be a DatedObject, since it is
        /// cast with as and used directly.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            DatedObject dto = value as DatedObject;
            writer.WriteStartObject();
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "Type", dto.Type);
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "Property", dto.Property);
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "AppDataType", dto.AppDataType);
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "Version", dto.Version);
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "RowId", dto.RowId);
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "Start", dto.Start);
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "End", dto.End);
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "Value", dto.Value);
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "OriginalStart", dto.OriginalStart);
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "OriginalEnd", dto.OriginalEnd);
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, "OriginalValue", dto.OriginalValue);
            writer.WriteEndObject();
        }
    }
}
