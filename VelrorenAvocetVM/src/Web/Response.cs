/*
 * Data classes shaped after the Swagger 2.0 response, header, XML and security-scheme objects,
 * read and written by Json.NET through their public fields. Every field is marked to be left out
 * of serialized JSON when null, so an unset value produces no key rather than an explicit null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Web
{
    /// <summary>
    /// Member values of this class are written without $type names, overriding any
    /// TypeNameHandling.Auto in the serializer settings in use.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Response
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string description;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Schema schema;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, Header> headers;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public object examples;
    }

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Header : PartialSchema
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string description;
    }

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Xml
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string name;
        /// <summary>
        /// The @ prefix only lets the keyword serve as a field name; the JSON key is namespace.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string @namespace;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string prefix;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Boolean? attribute;	// Declares the property as an attribute instead of an element.Default value is false.
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Boolean? wrapped;		// MAY be used only for an array definition. Signifies whether the array is wrapped (for example, <books><book/><book/></books>) or unwrapped (<book/><book/>)
    }
    /// <summary>
    /// Has no JsonObject attribute, so unlike the classes above its member values follow the
    /// serializer's own type-name setting.
    /// </summary>
    public class SecurityScheme
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string type;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string description;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string name;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string @in;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string flow;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string authorizationUrl;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string tokenUrl;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, string> scopes;
        /// <summary>
        /// Serialized as one nested object under the vendorExtensions key, not spread into
        /// top-level keys.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, object> vendorExtensions;
    }
}
