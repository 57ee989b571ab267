using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Velroren.AvocetVM.Web
{
    // Additional info for the API.
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Info
    {
        // Required: Version of API
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string version;

        // Optional: Title of API
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string title;

        // Optional: Description of API
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string description;

        // Optional: Terms of Service for API
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string termsOfService;

        // Optional: Contact information
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Contact contact;

        // Optional: License information
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public License license;

        // Optional: Specification extensions
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, object> vendorExtensions;
    }

    /// <summary>
    /// Null fields are left out of the JSON. ItemTypeNameHandling.None keeps $type entries off the
    /// items of this object.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Contact
    {
        // Optional: Name identifying contact person/organization
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string name;

        // Optional: URL pointing to contact information
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string url;

        // Optional: Email address of contact person/organization
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string email;
    }

    /// <summary>
    /// Null fields are omitted, so a License without a name is written without the name key.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class License
    {
        // Required: Name of license used for the API
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string name;

        // Optional: URL pointing to license definition
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string url;
    }

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class PathItem
    {
        // Optional: Pointer to parameter definition in the parameters section
        [JsonProperty("$ref", IsReference = true, NullValueHandling = NullValueHandling.Ignore)]
        public string @ref;

        // Optional: Method GET
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Operation get;

        // Optional: Method PUT
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Operation put;

        // Optional: Method POST
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Operation post;

        // Optional: Method DELETE
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Operation delete;

        // Optional: Method OPTIONS
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Operation options;

        // Optional: Method HEAD
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Operation head;

        // Optional: Method PATCH
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Operation patch;

        // Optional: List of parameters that are applicable for all the operations described under this path
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IList<Parameter> parameters;

        // Optional: Specification extensions
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, object> vendorExtensions;
    }

    /// <summary>
    /// Null fields are omitted. vendorExtensions appears as a nested object named vendorExtensions.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Tag
    {
        // Required: The name of the tag
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string name;

        // Optional: Short description for the tag
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string description;

        // Optional: Additional external documentation for this tag
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ExternalDocs externalDocs;

        // Optional: Specification extensions
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, object> vendorExtensions;
    }

    /// <summary>
    /// Null fields are omitted. url is written only when set, despite its comment.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ExternalDocs
    {
        // Optional: A short description of the target documentation
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string description;

        // Required: The URL for the target documentation
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string url;
    }

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Parameter : PartialSchema
    {
        // Required: The name of the parameter
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string name;

        // Required: The location of the parameter. Possible values are “query”, “header”, “path”, “formData” or “body”.
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string @in;

        // Optional: A short description of the parameter
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string description;

        // Optional: Determines whether or not this parameter is required or optional
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool required;

        // Optional: The definition of the Schema object which defines the type used for the body parameter
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Schema schema;

        // Optional: Specification extensions
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, object> vendorExtensions;
    }
}
