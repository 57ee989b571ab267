using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// Reads and writes System.Type values as type-name strings with the Version, Culture and
    /// PublicKeyToken parts removed.
    /// </summary>
    public class TypeClassConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(System.Type).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The token must be a JSON string.
            string readerText = reader.Value as string;
            // Any name containing this text maps to XElement, whatever assembly it names.
            if (readerText.Contains("Linq.XElement"))
            {
                return typeof( XElement );
            }

            if (readerText.Contains("System.Collections.Generic.IList`1[System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.Object, mscorlib]]"))
            {
                return typeof(IList<Dictionary<string, object>>);
            }


            // The stripped name is wrapped in quotes so Json.NET converts the string to a Type.
            return JsonConvert.DeserializeObject<System.Type>("\"" + StripTypeJson(readerText) + "\"");
        }

        private string StripTypeJson(string str)
        {
            //Parse the string to remove the version, culture and key token parts
            string str2 = string.Empty;
            int i = 0;
            bool skipToEnd = false;
            while (i < str.Length)
            {
                {
                    // Look at the text at i
                    // If a version, culture or key token part starts here then start to skip
                    if (MatchWord(str, i, ", Culture=") || MatchWord(str, i, ", PublicKeyToken=") || MatchWord(str, i, ", Version="))
                    {
                        skipToEnd = true;
                    }
                    else if (skipToEnd)
                    {
                        // We are skipping
                        char ch = str[i];
                        // The end of a part
                        if (ch == ',')
                        {
                            skipToEnd = false;
                            i++; // Skip the comma
                            continue; // Skip the end of this part
                        }
                        // The end of all of it
                        else if (ch == ']')
                        {
                            skipToEnd = false;
                        }
                        // Otherwise we are skipping so keep skipping
                    }

                    if (!skipToEnd)
                    {
                        // Collapse multiple spaces.. mostly
                        if (string.IsNullOrEmpty(str2) ||
                            str2[str2.Length - 1] != ' ' ||
                            str[i] != ' ')
                        {
                            str2 += str[i];
                        }
                    }
                }
                i++;
            }
            return str2;
        }

        private bool MatchWord(string str, int pos, string word)
        {
            // Checking the remaining length first keeps Substring in range near the end of str.
            return str.Length - pos >= word.Length
                && str.Substring(pos, word.Length) == word;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            string json = JsonConvert.SerializeObject(value);
            // Drops the quotes around the serialized name so it can be stripped and then quoted
            // again.
            json = json.Substring(1, json.Length - 2);
            writer.WriteRawValue("\"" + StripTypeJson(json) + "\"");
        }
    }
}
