/*
 * Implements ISerializer for JSON whose default content type is
 * application/vnd.velroren.avocetvm+json, and builds a fresh Newtonsoft JsonSerializer on every
 * call instead of caching one. Neither direction sets TypeNameHandling, so no $type names are
 * written or bound. No StringEnumConverter is registered. The Item, ItemLink and DataTable
 * converters used here are the non-Explicit ones.
 */
using Newtonsoft.Json;
using Velroren.AvocetVM.Web;
using System;
using System.IO;
using System.Net.Mime;

namespace Velroren.AvocetVM.Serialization
{
    public class NewtonsoftJsonTrimSerializer : ISerializer
    {
        private ContentType _contentType;

        public NewtonsoftJsonTrimSerializer(ContentType contentType)
        {
            this._contentType = contentType;
        }
        public NewtonsoftJsonTrimSerializer()
        {
            this._contentType = new ContentType("application/vnd.velroren.avocetvm+json");
        }

        public ContentType ContentType
        {
            get
            {
                return this._contentType;
            }
        }

        /// <summary>
        /// Same helper as in NewtonsoftJsonSerializer: the caller must already have an object open
        /// on the writer.
        /// </summary>
        public static void WriteProperty(JsonSerializer serializer, JsonWriter writer, string property, object value)
        {
            writer.WritePropertyName(property);
            serializer.Serialize(writer, value);
        }

        
        public object DeserializeFromStream(Stream stream, Type type)
        {
            // The read configuration registers TypeDefinitionsConverter and the write
            // configuration below does not, so the two directions differ for values that converter
            // handles.
            var serializer = new JsonSerializer();
            serializer.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            serializer.Converters.Add(new TypeClassConverter());
            serializer.Converters.Add(new AvocetObjectMemberConverter());
            serializer.Converters.Add(new XElementConverter());
            serializer.Converters.Add(new TypeDefinitionsConverter());
            serializer.Converters.Add(new DataSetConverter());
            serializer.Converters.Add(new DataTableConverter());
            serializer.Converters.Add(new ItemConverter());
            serializer.Converters.Add(new ItemLinkConverter());

            Object result = null;
            var debugMessage = string.Empty;
            // Deserializing straight from the TextReader lets Newtonsoft create its own
            // JsonTextReader. Disposing sr also disposes the stream that DebugStream returned.
            using (StreamReader sr = new StreamReader(ServiceRequestCache.DebugStream(stream, out debugMessage)))
            {
                try
                {
                    result = serializer.Deserialize(sr, type);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }

            return result;
        }

        public void SerializeToStream(Stream stream, object obj, Type type)
        {
            var serializer = new JsonSerializer();
            serializer.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            serializer.Converters.Add(new TypeClassConverter());
            serializer.Converters.Add(new AvocetObjectMemberConverter());
            serializer.Converters.Add(new XElementConverter());
            serializer.Converters.Add(new DataSetConverter());
            serializer.Converters.Add(new DataTableConverter());
            serializer.Converters.Add(new ItemConverter());
            serializer.Converters.Add(new ItemLinkConverter());

            // Disposing the writer flushes the output and closes the caller's stream.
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
    }
}
