/*
 * Declares a color record tied to a code, its text and a culture, and a cache contract that wraps
 * a list of these records with a cache type, a version and an updated flag.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace SharedInterfaces.CacheContracts
{
    [DebuggerDisplay("Code: {Code.ToString()}, Code_Text: {CodeText.ToString()}, Culture: {Culture.ToString()}, Color: {Color.ToString()}")]
    [DataContract]
    [System.Serializable]
    public class SourceColor
    {
        [JsonProperty]
        public string Code;
        [JsonProperty]
        public string CodeText;
        [JsonProperty]
        public string Culture;
        [JsonProperty]
        public string Color;

        /// <summary>
        /// Parameter names equal the field names, so the this prefix is what makes each assignment
        /// target the field.
        /// </summary>
        public SourceColor(string Code, string CodeText, string Culture, string Color)
        {
            this.Code = Code;
            this.CodeText = CodeText;
            this.Culture = Culture;
            this.Color = Color;
        }
    }

    [DataContract]
    [System.Serializable]
    public class SourceColorCacheContract
    {
       [JsonProperty]
        public string CacheType;
        [JsonProperty]
        public string CacheVersion;
        [JsonProperty]
        public bool Updated;
        /// <summary>
        /// Left null until a caller assigns a list.
        /// </summary>
        [JsonProperty]
        public List<SourceColor> Cache;
    }
}
