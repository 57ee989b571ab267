// Replacement of the app's server, for running and testing the app here: the JSON wire format.
// It is the app's own: the converter list and settings that AvocetMobileShell/src/BootStrap.cs
// registers for application/json in the web client, so the client reads what this server writes.
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.Serialization;

namespace AvocetMobile.Server
{
    public static class Wire
    {
        public const string JsonMime = "application/json";

        /// <summary>The converters BootStrap.Register gives the web client for application/json, in its order.</summary>
        public static JsonConverter[] Converters()
        {
            return new JsonConverter[]
            {
                new StringEnumConverter(),
                new AvocetObjectMemberConverter(),
                new Velroren.AvocetVM.Serialization.DataSetConverter(),
                new Velroren.AvocetVM.Serialization.DataTableConverter(),
                new DatedObjectConverter(),
                new ItemExplicitConverter(),
                new ItemLinkExplicitConverter(),
                new ItemPropertyConverter(),
                new TypeClassConverter(),
                new XElementConverter()
            };
        }

        public static JsonSerializer CreateSerializer()
        {
            // Same settings as WebApiClient.RegisterMimeSerializerConverters.
            var settings = new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local,
                TypeNameHandling = TypeNameHandling.Auto
            };
            foreach (var converter in Converters())
            {
                settings.Converters.Add(converter);
            }
            return JsonSerializer.Create(settings);
        }

        /// <summary>Writes a reply the way the client's serializer writes a request body.</summary>
        public static string Write(JsonSerializer serializer, object value)
        {
            var sb = new StringBuilder();
            using (var writer = new StringWriter(sb))
            {
                // The root is written as its own type (no $type on it); TypeNameHandling.Auto adds
                // $type only below, where a member is declared as object.
                serializer.Serialize(writer, value, value?.GetType());
            }
            return sb.ToString();
        }

        /// <summary>Error body the client reads: a JSON object with a Message.</summary>
        public static string Error(string message)
        {
            return new JObject { ["Message"] = message }.ToString(Formatting.None);
        }
    }
}
