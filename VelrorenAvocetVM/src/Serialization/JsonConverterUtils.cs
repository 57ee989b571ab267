/*
 * Reads and writes an item's or link's dated properties as members of the same JSON object that
 * holds its header, in either the explicit or the compact layout, and maps status values to and
 * from strings. The readers skip the header members and look up each property's definition in
 * ItemTypeDefCache by item type and member name. They then build an ItemProperty spanning the
 * item's start and end and hand it to the caller's setProperty callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// What the item and link converters share: the dated properties, which sit in the same JSON
    /// object as the "item" or "link" header, one member per property name, and the status
    /// strings of the compact header.
    /// Explicit layout: "NAME": {"Status": "Unchanged", "Values": [DatedObject, ...]}.
    /// Compact layout: "NAME": [[value, rowId, version], [value, rowId, version, start, end], ...];
    /// start and end are left out when they are the item's own start and end, and the values come
    /// back Unchanged.
    /// </summary>
    public static class JsonConverterUtils
    {
        /// <summary>
        /// Member names treated as the header; _PropertyMembers excludes them, and every other
        /// member is read as a property.
        /// </summary>
        private static readonly string[] _headerNames = { "item", "link" };

        public static void WriteProperty(this JsonSerializer serializer, JsonWriter writer, string property, object value)
        {
            NewtonsoftJsonSerializer.WriteProperty(serializer, writer, property, value);
        }

        public static string GetStatusString(ObjectStatus status)
        {
            return status.ToString();
        }

        public static ObjectStatus GetObjectStatus(string status)
        {
            // Matching ignores case, so "unchanged" and "Unchanged" give the same status; a name
            // that matches no member makes Enum.Parse throw.
            return (ObjectStatus)Enum.Parse(typeof(ObjectStatus), status, true);
        }

        public static void WritePropertiesExplicit(JsonWriter writer, JsonSerializer serializer, Dictionary<string, ItemProperty> properties)
        {
            foreach (var pair in properties)
            {
                writer.WritePropertyName(pair.Key);
                writer.WriteStartObject();
                serializer.WriteProperty(writer, "Status", pair.Value.Status);
                writer.WritePropertyName("Values");
                writer.WriteStartArray();
                foreach (DatedObject value in pair.Value.Values)
                {
                    // Each value is written whole as a DatedObject, matching the
                    // ToObject<DatedObject> read in ReadPropertiesExplicit.
                    serializer.Serialize(writer, value, typeof(DatedObject));
                }
                writer.WriteEndArray();
                writer.WriteEndObject();
            }
        }

        public static void ReadPropertiesExplicit(string itemClass, JsonSerializer serializer, JObject j, string itemId, string itemType, DateTime start, DateTime end, Action<string, ItemProperty> setProperty)
        {
            foreach (JProperty jProperty in _PropertyMembers(j))
            {
                // Status and values are read through the given serializer, so its converters apply
                // to them.
                var status = jProperty.Value["Status"].ToObject<ObjectStatus>(serializer);
                var property = new ItemProperty(itemClass, itemType, itemId, ItemTypeDefCache.GetPropertyDef(itemType, jProperty.Name), start, end, status);
                foreach (JToken value in jProperty.Value["Values"])
                {
                    property.Add(value.ToObject<DatedObject>(serializer));
                }
                setProperty(jProperty.Name, property);
            }
        }

        public static void WriteProperties(JsonWriter writer, JsonSerializer serializer, Dictionary<string, ItemProperty> properties, DateTime start, DateTime end)
        {
            foreach (var pair in properties)
            {
                writer.WritePropertyName(pair.Key);
                writer.WriteStartArray();
                foreach (DatedObject value in pair.Value.Values)
                {
                    writer.WriteStartArray();
                    // The order within a row is fixed (value, row id, version, then the optional
                    // span) because ReadProperties reads the elements back by position.
                    serializer.Serialize(writer, value.Value);
                    serializer.Serialize(writer, value.RowId);
                    serializer.Serialize(writer, value.Version);
                    // A value whose start and end both equal the item's start and end is written
                    // as a three-element row; if either bound differs, both bounds are written,
                    // giving five elements.
                    if (value.Start != start || value.End != end)
                    {
                        serializer.Serialize(writer, value.Start);
                        serializer.Serialize(writer, value.End);
                    }
                    writer.WriteEndArray();
                }
                writer.WriteEndArray();
            }
        }

        public static void ReadProperties(string itemClass, JsonSerializer serializer, JObject j, string itemId, string itemType, DateTime start, DateTime end, Action<string, ItemProperty> setProperty)
        {
            foreach (JProperty jProperty in _PropertyMembers(j))
            {
                ItemPropertyDef propertyDef = ItemTypeDefCache.GetPropertyDef(itemType, jProperty.Name);
                // The definition's type picks the CLR type that value[0] is converted to, since a
                // compact row carries no type of its own.
                Type valueType = PropertyTypes.GetDataType(propertyDef.Type);
                var property = new ItemProperty(itemClass, itemType, itemId, propertyDef, start, end, ObjectStatus.Unchanged);
                // Every element of a compact property must be an array row, or the foreach cast
                // throws.
                foreach (JArray value in jProperty.Value)
                {
                    // A row shorter than five elements carries no span and takes the item's start
                    // and end. For example, [value, rowId, version] gets the item's span, while a
                    // five-element row uses its own elements 3 and 4.
                    bool ownSpan = value.Count < 5;
                    property.Add(new DatedObject(
                        ownSpan ? start : value[3].ToObject<DateTime>(serializer),
                        ownSpan ? end : value[4].ToObject<DateTime>(serializer),
                        propertyDef, value[0].ToObject(valueType, serializer), (string)value[1], (string)value[2]));
                }
                setProperty(jProperty.Name, property);
            }
        }

        /// <summary>
        /// The members of an item or link object other than its header.
        /// </summary>
        private static IEnumerable<JProperty> _PropertyMembers(JObject j)
        {
            return j.Properties().Where(p => !_headerNames.Contains(p.Name)).ToList();
        }
    }
}
