/*
 * Implements ISerializer for JSON over streams with one Newtonsoft JsonSerializer per instance,
 * built lazily and shared by both directions through GetSerializer. Reading and writing therefore
 * always use the same settings, converter list and type binder. Type names embedded in the JSON
 * are resolved through AvocetSerializationBinder, which accepts only Velroren types, a few simple
 * system types, arrays of these and generic collections built from them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Velroren.AvocetVM.Web;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mime;

namespace Velroren.AvocetVM.Serialization
{
    public class NewtonsoftJsonSerializer : ISerializer
    {
        private ContentType _contentType;
        private JsonSerializer _jsonSerializer;

        public NewtonsoftJsonSerializer(ContentType contentType)
        {
            this._contentType = contentType;
        }
        public NewtonsoftJsonSerializer()
        {
            this._contentType = new ContentType("application/json");
        }
        
        public ContentType ContentType
        {
            get
            {
                return this._contentType;
            }
        }

        /// <summary>
        /// Writes one name/value pair into an object that the caller has already opened on the
        /// writer. The value goes through the given serializer, so that serializer's converters
        /// apply to it.
        /// </summary>
        public static void WriteProperty(JsonSerializer serializer, JsonWriter writer, string property, object value)
        {
            writer.WritePropertyName(property);
            serializer.Serialize(writer, value);
        }


        public object DeserializeFromStream(Stream stream, Type type)
        {
            Object result = null;
            var debugMessage = string.Empty;
            // Reads from whatever stream ServiceRequestCache.DebugStream returns rather than from
            // the original. Disposing the StreamReader also disposes that stream.
            using (StreamReader sr = new StreamReader(ServiceRequestCache.DebugStream(stream, out debugMessage)))
            {
                using (JsonReader reader = new JsonTextReader(sr))
                {
                    try
                    {
                        result = GetSerializer().Deserialize(reader, type);
                    }
                    catch(Exception e)
                    {
                        throw e;
                    }
                }
            }

            return result;
        }
        
        public void SerializeToStream(Stream stream, object obj, Type type)
        {
            var serializer = GetSerializer();

            // Disposing the StreamWriter flushes the JSON and also closes the caller's stream, so
            // the stream cannot be written to after this returns.
            using (StreamWriter sr = new StreamWriter(stream))
            {
                try
                {
                    serializer.Serialize(sr, obj);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        private JsonSerializer GetSerializer()
        {
            // The serializer is built on the first call and stored, so every later call reuses
            // that instance and its settings.
            if (_jsonSerializer == null)
            {
                var serializer = new JsonSerializer();
                // IgnoreAndPopulate leaves out members that hold their default value when writing,
                // and fills members missing from the JSON with their defaults when reading.
                serializer.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
                serializer.DateTimeZoneHandling = DateTimeZoneHandling.Local;
                // Auto writes a $type name only when an object's runtime type differs from its
                // declared type. When reading, each such name is checked by the binder below.
                serializer.TypeNameHandling = TypeNameHandling.Auto;
                serializer.SerializationBinder = new AvocetSerializationBinder();

                // Newtonsoft uses the first converter in this list whose CanConvert accepts a
                // type, so the order matters where two converters could claim the same type.
                var converters = new List<JsonConverter>
                           {
                               new StringEnumConverter()
                               , new AvocetObjectMemberConverter()
                               , new DataSetConverter()
                               , new DataTableExplicitConverter()
                               , new DatedObjectConverter()
                               , new ItemExplicitConverter()
                               , new ItemLinkExplicitConverter()
                               , new ItemPropertyConverter()
                               , new TypeClassConverter()
                               , new XElementConverter()
                               , new LocalIsoDateTimeConverter()
                               , new TypeDefinitionsConverter()
                           };
                converters.ForEach(c => serializer.Converters.Add(c));
                     _jsonSerializer = serializer;
            }
            return _jsonSerializer;
        }

        internal class AvocetSerializationBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);
                if (!IsAllowed(type))
                    throw new JsonSerializationException("Type not permitted: " + typeName);
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type, and generic types by their definition plus
            /// every type argument. For example, List&lt;Velroren.X&gt; passes, int[] passes and
            /// Nullable&lt;Guid&gt; passes through the Nullable exception. Dictionary&lt;string,
            /// System.Uri&gt; fails because Uri is neither a listed simple type nor in a Velroren
            /// namespace.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray) return IsAllowed(type.GetElementType());
                if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Guid)) return true;
                var ns = type.Namespace ?? string.Empty;
                // Requiring the dot keeps a namespace such as VelrorenOther from counting as one
                // of Velroren's own namespaces.
                bool ownNamespace = ns == "Velroren" || ns.StartsWith("Velroren.", StringComparison.Ordinal);
                if (type.IsGenericType)
                {
                    if (!ownNamespace && ns != "System.Collections.Generic" && type.GetGenericTypeDefinition() != typeof(Nullable<>)) return false;
                    foreach (var arg in type.GetGenericArguments())
                        if (!IsAllowed(arg)) return false;
                    return true;
                }
                return ownNamespace;
            }
        }
    }
}
