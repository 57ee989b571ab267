/*
 * Keeps one process-wide map from property names to alternative names. SetMappedPropertyName
 * stores the alternative, or the name itself when the alternative is null or whitespace.
 * GetMappedPropertyName returns the stored name, or returns its argument unchanged when the name
 * is unknown. A null name makes Dictionary throw ArgumentNullException.
 */
using System.Collections.Generic;

namespace Velroren.AvocetVM.Balancing
{
    public static class PropertyNameMappingUtils
    {
        private static Dictionary<string, string> _properties = new Dictionary<string, string>();

        public static void ClearPropertyNameMappings()
        {
            _properties.Clear();
        }

        public static void SetMappedPropertyName(string name, string alternativeName)
        {
            if (!string.IsNullOrWhiteSpace(alternativeName))
            {
                _properties[name] = alternativeName;
            }
            else
            {
                _properties[name] = name;
            }
        }

        public static string GetMappedPropertyName(string name)
        {
            string mappedName = name;
            if (_properties.ContainsKey(name))
            {
                mappedName = _properties[name];
            }

            return mappedName;
        }
    }
}
