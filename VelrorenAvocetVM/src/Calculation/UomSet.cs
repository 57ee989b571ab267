using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Calculation
{
    [System.Serializable]
    public class UomSet
    {
        private string _name;
        private Dictionary<string, string> _lookup = new Dictionary<string, string>();

        public UomSet() { }

        public UomSet(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Lets the dictionary serialize as an array of (property class, unit id) pairs; a jagged
        /// array, as the XML serializer does not take multidimensional ones. The setter adds to the
        /// existing entries and throws on a duplicate property class.
        /// </summary>
        public string[][] __XML_Mapping
        {
            get
            {
                var uoms = new string[_lookup.Count][];
                int i = 0;
                foreach (KeyValuePair<string, string> kvp in _lookup)
                {
                    uoms[i] = new string[] { kvp.Key, kvp.Value };
                    i++;
                }

                return uoms;
            }

            set
            {
                for (int i = 0; i < value.Length; i++)
                {
                    _lookup.Add(value[i][0], value[i][1]);
                }
            }
        }

        /// <summary>
        /// Name - used to identify them in PropertyClasses.
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Returns null when the property class is null or not mapped, instead of throwing.
        /// </summary>
        [XmlIgnore]
        public string this[string propertyClass]
        {
            get
            {
                string value = null;
                if (propertyClass != null)
                {
                    _lookup.TryGetValue(propertyClass, out value);
                }

                return value;
            }
        }

        /// <summary>
        /// Overwrites any unit already mapped to the property class.
        /// </summary>
        public void LoadValue(string propertyClass, string uomId)
        {
            _lookup[propertyClass] = uomId;
        }

        public static UomSet ResolveUomSet(params UomSet[] uomSet)
        {
            return null;
        }

        public class ApplicationUomSet
        {
        }
    }
}
