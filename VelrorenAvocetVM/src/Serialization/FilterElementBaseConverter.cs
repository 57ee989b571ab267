/*
 * Reads and writes the filter tree as JSON, building each object as either a single condition or a
 * group of nested elements. ReadJson tells the two apart by whether a "Value" key is present. For
 * a condition, it finds the property definition for the item type and column, first in the
 * TypeDefinitions given to the constructor and then in ItemTypeDefCache, and uses that
 * definition's type to convert Value and DefaultValOnNull. A group reads its FilterElements list
 * back through the serializer. WriteJson emits the shared Not and LogicalOperator keys first, then
 * the keys of whichever subtype the value is.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;


namespace Velroren.AvocetVM.Serialization
{
    // This converter differentiates between FilterEntry and FilterEntryGroup
    public class FilterElementBaseConverter : JsonConverter
    {
        /// <summary>
        /// Optional definitions searched before the cache; null when built with the parameterless
        /// constructor, and then every lookup goes to ItemTypeDefCache.
        /// </summary>
        private TypeDefinitions _typeDefinitions;
        public FilterElementBaseConverter()
        {
        }

        public FilterElementBaseConverter(TypeDefinitions typeDefinitions)
        {
            _typeDefinitions = typeDefinitions;
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches FilterElementBase and anything derived from it, so both subtypes and lists
            // of the base type are handled here.
            return typeof(FilterElementBase).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The whole object is loaded first so keys can be checked by name before choosing
            // which subtype to build.
            JObject j = JObject.Load(reader);
            
            FilterElementBase result = null;

            // Deserialize FilterEntry
            if (j["Value"] != null)
            {
                // A "Value" key marks a single condition; an object without one is read as a
                // group.
                FilterEntry filterEntry = new FilterEntry();
                filterEntry.ItemType = j["ItemType"].ToString();
                filterEntry.Operator = (SQLOperator)j["Operator"].ToObject<SQLOperator>(serializer);
                filterEntry.Column = j["Column"].ToString();
                filterEntry.TableAlias = j["TableAlias"].ToString();

                // The first definition whose Datatype equals the item type and whose Name equals
                // the column wins; later matches are never looked at.
                ItemPropertyDef itemPropertyDef = null;
                if (_typeDefinitions != null && _typeDefinitions.ItemPropertyDefs != null)
                {
                    foreach (ItemPropertyDef ipd in _typeDefinitions.ItemPropertyDefs)
                        if (ipd.Datatype == filterEntry.ItemType && ipd.Name == filterEntry.Column)
                        {
                            itemPropertyDef = ipd;
                            break;
                        }
                }
                // The shared cache is consulted only when the supplied definitions were absent or
                // held no match.
                if (itemPropertyDef == null)
                    itemPropertyDef = ItemTypeDefCache.GetPropertyDef(filterEntry.ItemType, filterEntry.Column);
                // Value is converted to the runtime type mapped from the definition's Type, so its
                // CLR type comes from the definition, not from the JSON token.
                filterEntry.Value = j["Value"].ToObject(PropertyTypes.GetDataType(itemPropertyDef.Type), serializer);

                // A JSON null or empty string leaves DefaultValOnNull unset, since both turn into
                // an empty string here; anything else is converted with the same type as Value.
                if (!string.IsNullOrEmpty(j["DefaultValOnNull"].ToString()))
                {
                    filterEntry.DefaultValOnNull = j["DefaultValOnNull"].ToObject(PropertyTypes.GetDataType(itemPropertyDef.Type), serializer);
                }

                result = filterEntry;
            }
            // Deserialize FilterEntryGroup
            else
            {
                var filterEntryGroup = new FilterEntryGroup();
                // Each child goes back through the serializer, which can resolve it to a condition
                // or a group again, so groups may nest.
                filterEntryGroup.FilterElements = j["FilterElements"].ToObject<List<FilterElementBase>>(serializer);
                result = filterEntryGroup;
            }

            // Not and LogicalOperator apply to both subtypes and are set after the subtype keys;
            // Not stays nullable, so a JSON null stays null.
            result.Not = j["Not"].ToObject<Nullable<bool>>(serializer);
            result.LogicalOperator = (SQLLogicalOperator)j["LogicalOperator"].ToObject<SQLLogicalOperator>(serializer);
            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            FilterElementBase entry = value as FilterElementBase;

            writer.WriteStartObject();

            // Shared keys are written first, but ReadJson looks every key up by name, so key order
            // is not relied on when reading.
            serializer.WriteProperty(writer, "Not", entry.Not);
            serializer.WriteProperty(writer, "LogicalOperator", entry.LogicalOperator);

            FilterEntry f = value as FilterEntry;
            if (f != null)
            {
                serializer.WriteProperty(writer, "Column", f.Column);
                serializer.WriteProperty(writer, "DefaultValOnNull", f.DefaultValOnNull);
                serializer.WriteProperty(writer, "ItemType", f.ItemType);
                serializer.WriteProperty(writer, "Operator", f.Operator);
                serializer.WriteProperty(writer, "TableAlias", f.TableAlias);
                serializer.WriteProperty(writer, "Value", f.Value);
            }

            FilterEntryGroup g = value as FilterEntryGroup;
            if (g != null)
            {
                // Children are serialized through the serializer, so each can pass through
                // WriteJson again.
                serializer.WriteProperty(writer, "FilterElements", g.FilterElements);
            }

            writer.WriteEndObject();
        }
    }

}
