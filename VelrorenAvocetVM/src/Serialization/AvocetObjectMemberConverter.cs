using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// Wire format of object-typed values. The app and its server register the same converters,
    /// and these are the one place that decides the JSON:
    /// - A value in an object-typed place (NameValuePair.Value, InvokerParameter.Parms[i],
    ///   InvokerReturn.ReturnValue, the values of a Dictionary&lt;string, object&gt;, the items of
    ///   an object[] or List&lt;object&gt;, a DataTable column of type object) is written as
    ///   {"$type": "TYPE NAME", "$value": VALUE}, VALUE being what the value's own type writes
    ///   (a DataTable as DataTableConverter writes it, an Item as ItemExplicitConverter does, a
    ///   decimal as a number...). It is read back as the same type. null stays null.
    ///   TYPE NAME is what Type.GetType reads: "System.Decimal", "System.DateTime",
    ///   "System.Data.DataTable, System.Data.Common", "Velroren.AvocetVM.ItemCore.Item, Velroren.AvocetVM",
    ///   "System.Collections.Generic.List`1[[Velroren.AvocetVM.Utilities.NameValuePair, Velroren.AvocetVM]], System.Private.CoreLib".
    /// - NameValuePair, InvokerParameter and InvokerReturn are objects of their data members, e.g.
    ///   {"Key": "screenId", "ContentType": "Regular", "Value": {"$type": "System.String", "$value": "S1"}}.
    /// - An object-typed place that holds a plain JSON value is read as that value (string, long,
    ///   double, bool, DateTime; an object or array as a JToken), and Json.NET's own
    ///   {"$type": "TYPE NAME", MEMBERS} as that type.
    /// DataTable and DataSet: see DataTableConverter and DataSetConverter.
    /// </summary>
    public class AvocetObjectMemberConverter : JsonConverter
    {
        private static readonly Type[] _memberHolderTypes = { typeof(NameValuePair), typeof(InvokerParameter), typeof(InvokerReturn) };

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(object) || _memberHolderTypes.Contains(objectType)
                || _IsObjectDictionary(objectType) || _IsObjectList(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is IDictionary<string, object> dictionary)
            {
                writer.WriteStartObject();
                foreach (var pair in dictionary)
                {
                    writer.WritePropertyName(pair.Key);
                    WriteTyped(writer, pair.Value, serializer);
                }
                writer.WriteEndObject();
            }
            else if (value is IList<object> list)
            {
                writer.WriteStartArray();
                foreach (object item in list)
                {
                    WriteTyped(writer, item, serializer);
                }
                writer.WriteEndArray();
            }
            else if (_memberHolderTypes.Contains(value.GetType()))
            {
                _WriteMembers(writer, value, serializer);
            }
            else
            {
                // a bare System.Object
                writer.WriteStartObject();
                writer.WriteEndObject();
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (objectType == typeof(object))
            {
                return ReadTyped(reader, serializer);
            }
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            if (_IsObjectDictionary(objectType))
            {
                var dictionary = objectType.IsInterface ? new Dictionary<string, object>() : (IDictionary<string, object>)Activator.CreateInstance(objectType);
                reader.Read();
                while (reader.TokenType == JsonToken.PropertyName)
                {
                    dictionary[(string)reader.Value] = ReadValue(reader, typeof(object), serializer);
                    reader.Read();
                }
                return dictionary;
            }
            if (_IsObjectList(objectType))
            {
                var items = new List<object>();
                reader.Read();
                while (reader.TokenType != JsonToken.EndArray)
                {
                    items.Add(ReadTyped(reader, serializer));
                    reader.Read();
                }
                if (objectType.IsArray)
                {
                    return items.ToArray();
                }
                var list = objectType.IsInterface ? new List<object>() : (IList<object>)Activator.CreateInstance(objectType);
                items.ForEach(list.Add);
                return list;
            }
            return _ReadMembers(reader, objectType, serializer);
        }

        /// <summary>
        /// Writes a value of an object-typed place: {"$type": ..., "$value": ...} or null.
        /// </summary>
        public static void WriteTyped(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null || value is DBNull)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteStartObject();
            writer.WritePropertyName("$type");
            writer.WriteValue(GetTypeName(value.GetType()));
            writer.WritePropertyName("$value");
            serializer.Serialize(writer, value, value.GetType());
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads a value of an object-typed place; the reader is on its first token.
        /// </summary>
        public static object ReadTyped(JsonReader reader, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                case JsonToken.Undefined:
                    return null;
                case JsonToken.StartArray:
                    return JToken.ReadFrom(reader);
                case JsonToken.StartObject:
                    break;
                default:
                    return reader.Value;
            }
            reader.Read();
            if (reader.TokenType == JsonToken.PropertyName && (string)reader.Value == "$type")
            {
                Type type = Type.GetType(reader.ReadAsString(), true);
                reader.Read();
                if (reader.TokenType == JsonToken.PropertyName && (string)reader.Value == "$value")
                {
                    object value = ReadValue(reader, type, serializer);
                    reader.Read();
                    return value;
                }
                return _LoadMembers(reader).ToObject(type, serializer);
            }
            return _LoadMembers(reader);
        }

        /// <summary>
        /// Moves to the next value and reads it as the given type; strings and decimals are read
        /// from their text as written.
        /// </summary>
        public static object ReadValue(JsonReader reader, Type type, JsonSerializer serializer)
        {
            if (type == typeof(string))
            {
                return reader.ReadAsString();
            }
            if (type == typeof(decimal))
            {
                return reader.ReadAsDecimal();
            }
            reader.Read();
            if (type == typeof(object))
            {
                return ReadTyped(reader, serializer);
            }
            return reader.TokenType == JsonToken.Null ? null : serializer.Deserialize(reader, type);
        }

        /// <summary>
        /// The name Type.GetType reads back: the full name, with the assembly's simple name except
        /// for the framework's core types.
        /// </summary>
        public static string GetTypeName(Type type)
        {
            return type.Assembly == typeof(object).Assembly && !type.IsGenericType ? type.FullName
                : _GetNameWithoutAssembly(type) + ", " + type.Assembly.GetName().Name;
        }

        private static string _GetNameWithoutAssembly(Type type)
        {
            if (type.IsArray)
            {
                return _GetNameWithoutAssembly(type.GetElementType()) + "[]";
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition().FullName + "["
                    + string.Join(",", type.GetGenericArguments().Select(a => "[" + _GetNameWithoutAssembly(a) + ", " + a.Assembly.GetName().Name + "]")) + "]";
            }
            return type.FullName;
        }

        private static void _WriteMembers(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var contract = (JsonObjectContract)serializer.ContractResolver.ResolveContract(value.GetType());
            writer.WriteStartObject();
            foreach (JsonProperty property in contract.Properties.Where(p => !p.Ignored && p.Readable))
            {
                writer.WritePropertyName(property.PropertyName);
                object memberValue = property.ValueProvider.GetValue(value);
                if (property.PropertyType == typeof(object))
                {
                    WriteTyped(writer, memberValue, serializer);
                }
                else
                {
                    serializer.Serialize(writer, memberValue, property.PropertyType);
                }
            }
            writer.WriteEndObject();
        }

        private static object _ReadMembers(JsonReader reader, Type objectType, JsonSerializer serializer)
        {
            var contract = (JsonObjectContract)serializer.ContractResolver.ResolveContract(objectType);
            object result = contract.DefaultCreator();
            reader.Read();
            while (reader.TokenType == JsonToken.PropertyName)
            {
                JsonProperty property = contract.Properties.GetClosestMatchProperty((string)reader.Value);
                if (property == null || property.Ignored || !property.Writable)
                {
                    reader.Skip();
                }
                else
                {
                    property.ValueProvider.SetValue(result, ReadValue(reader, property.PropertyType, serializer));
                }
                reader.Read();
            }
            return result;
        }

        /// <summary>
        /// The remaining members of an object whose first member has been read; the reader ends
        /// on the object's end.
        /// </summary>
        private static JObject _LoadMembers(JsonReader reader)
        {
            var members = new JObject();
            while (reader.TokenType == JsonToken.PropertyName)
            {
                string name = (string)reader.Value;
                reader.Read();
                members[name] = JToken.ReadFrom(reader);
                reader.Read();
            }
            return members;
        }

        private static bool _IsObjectDictionary(Type type)
        {
            return typeof(IDictionary<string, object>).IsAssignableFrom(type);
        }

        private static bool _IsObjectList(Type type)
        {
            return type == typeof(object[]) || (!type.IsArray && typeof(IList<object>).IsAssignableFrom(type));
        }
    }
}
