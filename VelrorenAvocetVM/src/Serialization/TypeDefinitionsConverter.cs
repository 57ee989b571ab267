/*
 * Writes TypeDefinitions as one JSON object with a member per definition list, and reads it back
 * the same way. The sub type definitions are handled by a copy of the serializer that has a
 * FilterElementBaseConverter in front. On reading, the other six lists are read first, and the new
 * definitions object is handed to that converter. This means the sub type filters are read after
 * the rest of the definitions and with access to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// TypeDefinitions as an object of its lists. The filters of the sub type definitions go
    /// through FilterElementBaseConverter; on reading it is given the definitions being read, so
    /// a filter value gets the type of its property even before the type definition cache holds
    /// them.
    /// </summary>
    public class TypeDefinitionsConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Only the exact TypeDefinitions type is claimed, not derived types.
            return objectType == typeof(TypeDefinitions);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            TypeDefinitions definitions = (TypeDefinitions)value;
            writer.WriteStartObject();
            serializer.WriteProperty(writer, "ItemDefs", definitions.ItemDefs);
            serializer.WriteProperty(writer, "ItemLinkDefs", definitions.ItemLinkDefs);
            serializer.WriteProperty(writer, "ItemPropertyDefs", definitions.ItemPropertyDefs);
            serializer.WriteProperty(writer, "ItemReferenceDefs", definitions.ItemReferenceDefs);
            serializer.WriteProperty(writer, "TransactionLinkDefs", definitions.TransactionLinkDefs);
            serializer.WriteProperty(writer, "ResourceDefs", definitions.ResourceDefs);
            // The write-side filter converter is built without definitions and is used only for
            // this member.
            _WithConverter(serializer, new FilterElementBaseConverter()).WriteProperty(writer, "SubTypeDefinitions", definitions.SubTypeDefinitions);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null yields a null TypeDefinitions instead of an empty one.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            JObject j = JObject.Load(reader);
            // A member missing from the JSON leaves its list null rather than empty.
            var definitions = new TypeDefinitions
            {
                ItemDefs = j["ItemDefs"]?.ToObject<List<ItemDef>>(serializer),
                ItemLinkDefs = j["ItemLinkDefs"]?.ToObject<List<ItemLinkDef>>(serializer),
                ItemPropertyDefs = j["ItemPropertyDefs"]?.ToObject<List<ItemPropertyDef>>(serializer),
                ItemReferenceDefs = j["ItemReferenceDefs"]?.ToObject<List<ItemReferenceDef>>(serializer),
                TransactionLinkDefs = j["TransactionLinkDefs"]?.ToObject<List<TransactionLinkDef>>(serializer),
                ResourceDefs = j["ResourceDefs"]?.ToObject<List<ResourceDef>>(serializer)
            };
            // This must stay after the initializer above, because the converter receives the
            // definitions object with its other lists already filled.
            definitions.SubTypeDefinitions = j["SubTypeDefinitions"]?.ToObject<List<SubTypeDefinition>>(
                _WithConverter(serializer, new FilterElementBaseConverter(definitions)));
            return definitions;
        }

        /// <summary>
        /// A serializer with the same settings and converters, the given one first.
        /// </summary>
        private static JsonSerializer _WithConverter(JsonSerializer serializer, JsonConverter converter)
        {
            // Only these five settings and the converters are copied; any other setting of the
            // given serializer takes the JsonSerializerSettings default in the copy. The new
            // converter is placed first in the list, so it is checked before the existing ones.
            return JsonSerializer.Create(new JsonSerializerSettings
            {
                TypeNameHandling = serializer.TypeNameHandling,
                DateTimeZoneHandling = serializer.DateTimeZoneHandling,
                DefaultValueHandling = serializer.DefaultValueHandling,
                ContractResolver = serializer.ContractResolver,
                Converters = new[] { converter }.Concat(serializer.Converters).ToList()
            });
        }
    }
}
