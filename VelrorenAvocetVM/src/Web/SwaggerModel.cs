using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Web
{
    /// <summary>
    /// The API description document the server publishes (Swagger/swaggerDocument). Every call
    /// the client makes must be a key of paths; apiVersion is the server's API version.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class SwaggerModel
    {
        // Optional: Version of the server API, e.g. "1"
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string apiVersion;

        // Required: The available paths and operations for the API
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, PathItem> paths;
    }

    /// <summary>
    /// One HTTP method of a path.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Operation
    {
        // Required: The parameters of the operation (may be empty)
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<Parameter> parameters;
    }

    /// <summary>
    /// The type of a body parameter or a response.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Schema
    {
    }

    /// <summary>
    /// What a parameter and a header share.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class PartialSchema
    {
        // Optional: How the values of an array are put in a query string: "csv" joins them with
        // commas, anything else repeats the parameter for each value
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string collectionFormat;
    }
}
