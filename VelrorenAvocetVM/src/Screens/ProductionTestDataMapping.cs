/*
 * Holds deserialized mapping settings that carry values from columns of a child DataTable to
 * columns of a parent DataTable, plus override maps that tie three columns within one table. A
 * ProductionTestDataMapping owns groups, and each group owns MapDef entries. AfterDeserialize
 * walks that same tree, checking in ItemTypeDefCache that named types and properties exist and
 * that source and target properties share a type, and throwing on the first failure. The
 * CreateOrdinalLookup and CreateOverrideLookup methods turn names into column ordinals by joining
 * a type name, an underscore and a property name; they do not run any of the validation
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using Wintellect.PowerCollections;

namespace Velroren.AvocetVM.Screens
{
    /// <summary>
    /// Root of the mapping tree: it holds only the group list and forwards each call to every group
    /// in list order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProductionTestDataMapping : IAfterDeserialize
    {
        public ProductionTestDataMapping()
        {

        }

        /// <summary>
        /// Both methods below enumerate this list directly, so it must be set before either is
        /// called.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName="MappingGroup")]
        public List<MappingGroupDef> MappingGroups { get; set; }

        /// <summary>
        /// Builds one dictionary shared by all groups, keyed by child column ordinal; when two
        /// groups map the same child column, the earlier group's entry is kept because each group
        /// skips ordinals already present.
        /// </summary>
        public Dictionary<int, Pair<int, ItemPropertyDef>> CreateOrdinalLookup(
            DataTable childTable, DataTable parentTable)
        {
            Dictionary<int, Pair<int, ItemPropertyDef>> lookup =
                new Dictionary<int, Pair<int, ItemPropertyDef>>();
            foreach (MappingGroupDef mappingGroup in MappingGroups)
            {
                mappingGroup.CreateOrdinalLookup(lookup, childTable, parentTable);
            }
            return lookup;
        }

        /// <summary>
        /// Validates groups in list order; the first invalid group stops the walk with its
        /// exception.
        /// </summary>
        public void AfterDeserialize()
        {
            foreach (MappingGroupDef mappingGroup in MappingGroups)
            {
                mappingGroup.AfterDeserialize();
            }
        }
    }

    /// <summary>
    /// One source type, with an optional low-frequency source type, mapped onto one target type
    /// through a list of property maps.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MappingGroupDef : IAfterDeserialize
    {
        private string _sourceTypeName;
        /// <summary>
        /// Optional: an empty value skips its check in AfterDeserialize, and neither
        /// CreateOrdinalLookup nor CheckParentPropertyClass reads it.
        /// </summary>
        private string _lowFreqSourceTypeName;
        private string _targetTypeName;

        public MappingGroupDef()
        {

        }

        [DataMember]
        [XmlElement(ElementName="Map")]
        public List<MapDef> Maps { get; set; }

        [DataMember]
        [XmlAttribute(AttributeName="SourceTypeName")]
        public string SourceTypeNameForXml
        {
            get { return _sourceTypeName; }
            set { _sourceTypeName = value; }
        }

        [DataMember]
        [XmlAttribute(AttributeName = "LowFreqSourceTypeName")]
        public string LowFreqSourceTypeNameForXml
        {
            get { return _lowFreqSourceTypeName; }
            set { _lowFreqSourceTypeName = value; }
        }

        [DataMember]
        [XmlAttribute(AttributeName="TargetTypeName")]
        public string TargetTypeNameForXml
        {
            get { return _targetTypeName; }
            set { _targetTypeName = value; }
        }

        /// <summary>
        /// Adds an entry for each map whose child and parent columns both exist. The child column
        /// name is the source type, an underscore and the source property; the parent column name
        /// is the target type, an underscore and the target property. For example, source type T
        /// with property P gives the child column T_P.
        /// </summary>
        public void CreateOrdinalLookup(Dictionary<int, Pair<int, ItemPropertyDef>> lookup,
            DataTable childTable, DataTable parentTable)
        {
            foreach (MapDef map in Maps)
            {
                string sourceFieldName = SourceTypeNameForXml + "_" + map.SourcePropertyForXml;
                int sourceOrdinal = childTable.Columns.IndexOf(sourceFieldName);
                string targetFieldName = TargetTypeNameForXml + "_" + map.TargetPropertyForXml;
                int targetOrdinal = parentTable.Columns.IndexOf(targetFieldName);
                // Fetched for every map, including maps skipped below, and stored alongside the
                // target ordinal.
                ItemPropertyDef targetPropertyDef = ItemTypeDefCache.GetPropertyDef(
                    TargetTypeNameForXml, map.TargetPropertyForXml);
                // IndexOf returns -1 for a missing column, so maps with a column absent from
                // either table are dropped; a source ordinal already in the dictionary keeps its
                // first target.
                if (sourceOrdinal != -1 && targetOrdinal != -1 && !lookup.ContainsKey(sourceOrdinal))
                {
                    lookup.Add(sourceOrdinal, new Pair<int, ItemPropertyDef>(targetOrdinal, targetPropertyDef));
                }
            }
        }

        /// <summary>
        /// The required names are checked for emptiness first, then each named type and its map
        /// properties, then type agreement, and only then each map's own checks. This means map
        /// properties are looked up in the cache before MapDef.AfterDeserialize checks them for
        /// emptiness.
        /// </summary>
        public void AfterDeserialize()
        {
            CheckExistence("SourceTypeName", SourceTypeNameForXml);
            CheckExistence("TargetTypeName", TargetTypeNameForXml);
            // The low-frequency type, when given, must also have every source property named by
            // the maps.
            CheckSpecification(_sourceTypeName, DestinationType.Source);
            CheckSpecification(_lowFreqSourceTypeName, DestinationType.Source);
            CheckSpecification(_targetTypeName, DestinationType.Target);
            CheckParentPropertyClass();
            foreach (MapDef map in Maps)
            {
                map.AfterDeserialize();
            }
        }

        /// <summary>
        /// Its name is formatted into the error text, so a missing source type gives a message such
        /// as "SourceType X does not exist."
        /// </summary>
        private enum DestinationType
        {
            Source,
            Target
        }

        private void CheckExistence(string key, string typeName)
        {
            if (String.IsNullOrEmpty(typeName))
            {
                throw new Exception(String.Format("{0} cannot be empty", key));
            }
        }

        private void CheckSpecification(string typeName, DestinationType destType)
        {
            // An empty name means nothing to check; the two required names were already tested by
            // CheckExistence.
            if (string.IsNullOrEmpty(typeName)) return;
            // Any failure in the cache lookup is replaced by a message naming the type, and the
            // original exception is not kept.
            try
            {
                ItemTypeDefCache.GetItemDef(typeName);
            }
            catch
            {
                throw new Exception(String.Format("{0}Type {1} does not exist.", destType, typeName));
            }
            foreach (MapDef map in Maps)
            {
                // Assigned before the lookup so the catch can name the property that failed.
                string property = String.Empty;
                try
                {
                    if (destType == DestinationType.Source)
                    {
                        property = map.SourcePropertyForXml;
                    }
                    else
                    {
                        property = map.TargetPropertyForXml;
                    }
                    ItemTypeDefCache.GetPropertyDef(typeName, property);
                }
                catch
                {
                    throw new Exception(String.Format("Property {0} for type {1} does not exist.", property, typeName));
                }
            }
        }

        /// <summary>
        /// Compares only SourceTypeName against TargetTypeName, not the low-frequency type. The
        /// Type values are compared as strings with !=, so two types that differ only in letter
        /// case count as different.
        /// </summary>
        private void CheckParentPropertyClass()
        {
            foreach (MapDef map in Maps)
            {
                ItemPropertyDef def1 = ItemTypeDefCache.GetPropertyDef(SourceTypeNameForXml, map.SourcePropertyForXml);
                ItemPropertyDef def2 = ItemTypeDefCache.GetPropertyDef(TargetTypeNameForXml, map.TargetPropertyForXml);
                if (def1.Type != def2.Type)
                {
                    throw new Exception(string.Format("Source Property {0}.{1} and Target Property {2}.{3} are not of the same type: {4} vs. {5}",
                        SourceTypeNameForXml, map.SourcePropertyForXml, TargetTypeNameForXml, map.TargetPropertyForXml, def1.Type, def2.Type));
                }
            }
        }
    }

    /// <summary>
    /// One source-to-target property pair plus how values are combined, limited to SUM, AVG or
    /// COPY.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MapDef : IAfterDeserialize
    {
        private string _sourceProperty;
        private string _targetProperty;
        /// <summary>
        /// Defaults to SUM, so a map without a SummaryType attribute is summed.
        /// </summary>
        private string _summaryType = "SUM";

        public MapDef()
        {

        }

        [DataMember]
        [XmlAttribute(AttributeName="SourceProperty")]
        public string SourcePropertyForXml
        {
            get { return _sourceProperty; }
            set { _sourceProperty = value; }
        }

        [DataMember]
        [XmlAttribute(AttributeName = "SummaryType")]
        public string SummaryTypeForXml
        {
            get { return _summaryType; }
            // Stores the value upper-cased, so "avg" becomes "AVG"; null or empty resets it to SUM
            // instead of clearing it.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _summaryType = value.ToUpper();
                }
                else
                {
                    _summaryType = "SUM";
                }
            }
        }

        [DataMember]
        [XmlAttribute(AttributeName="TargetProperty")]
        public string TargetPropertyForXml
        {
            get { return _targetProperty; }
            set { _targetProperty = value; }
        }

        public void AfterDeserialize()
        {
            CheckExistence("SourceProperty", SourcePropertyForXml);
            CheckExistence("TargetProperty", TargetPropertyForXml);
            // The comparison ignores case, so "avg" passes, while any other value, such as "MAX",
            // throws with the target property in the message.
            if (!_summaryType.ToUpper().Equals("SUM") && !_summaryType.ToUpper().Equals("AVG") &&
                !_summaryType.ToUpper().Equals("COPY"))
            {
                throw new Exception(string.Format("Summary type {0} for target property {1} is not valid.", 
                    _summaryType, _targetProperty));
            }
        }

        private void CheckExistence(string key, string typeName)
        {
            if (String.IsNullOrEmpty(typeName))
            {
                throw new Exception(String.Format("{0} cannot be empty", key));
            }
        }
    }

    /// <summary>
    /// Maps within one type's table: each entry names a first, a second and a target column of that
    /// same table.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProductionTestOverrideMapping : IAfterDeserialize
    {
        private string _typeName;

        public ProductionTestOverrideMapping()
        {

        }

        [DataMember]
        [XmlAttribute(AttributeName="TypeName")]
        public string TypeNameForXml
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        [DataMember]
        [XmlElement(ElementName = "Map")]
        public List<MapDefOverride> Maps { get; set; }

        /// <summary>
        /// Create a list of keys (first property/ordinal in a set) and 
        /// values (second property/ordinal, target property/ordinal as a
        /// Pair of Pairs). If no maps have been defined, an empty set will be
        /// created.
        /// </summary>
        public Dictionary<int, Pair<int, int>> CreateOverrideLookup(DataTable table)
        {
            Dictionary<int, Pair<int, int>> lookup = new Dictionary<int, Pair<int, int>>();
            // A null table yields an empty lookup before Maps is touched.
            if (table == null)
            {
                return lookup;
            }

            foreach (MapDefOverride map in Maps)
            {
                string property1 = TypeNameForXml + "_" + map.FirstPropertyForXml;
                string property2 = TypeNameForXml + "_" + map.SecondPropertyForXml;
                string target = TypeNameForXml + "_" + map.TargetPropertyForXml;
                // A map is used only when all three of its columns exist in the table.
                if (table.Columns.Contains(property1) && 
                    table.Columns.Contains(property2) &&
                    table.Columns.Contains(target))
                {
                    int ordinal1 = table.Columns[property1].Ordinal;
                    int ordinal2 = table.Columns[property2].Ordinal;
                    int targetOrdinal = table.Columns[target].Ordinal;
                    // The lookup is keyed by the first column's ordinal, and its value holds the
                    // second and target ordinals. For example, with columns T_A at 2, T_B at 5 and
                    // T_C at 7, a map of A, B and C yields the entry 2 → (5, 7).
                    Pair<int, int> val = 
                        new Pair<int, int>(ordinal2, targetOrdinal);
                    // Unlike the group lookup, a repeated first column is overwritten, so the last
                    // map for that column wins.
                    if (!lookup.ContainsKey(ordinal1))
                    {
                        lookup.Add(ordinal1, val);
                    }
                    else
                    {
                        lookup[ordinal1] = val;
                    }
                }
            }
            return lookup;
        }

        /// <summary>
        /// Checks the type first, then all three properties of each map against it, then each map's
        /// own emptiness checks; the first failure throws.
        /// </summary>
        public void AfterDeserialize()
        {
            try
            {
                ItemTypeDefCache.GetItemDef(_typeName);
            }
            catch
            {
                throw new Exception(String.Format("Type {0} does not exist.", _typeName));
            }
            foreach (MapDefOverride map in Maps)
            {
                CheckProperty(_typeName, map.FirstPropertyForXml);
                CheckProperty(_typeName, map.SecondPropertyForXml);
                CheckProperty(_typeName, map.TargetPropertyForXml);
                map.AfterDeserialize();
            }
        }

        /// <summary>
        /// Wraps any lookup failure in a message naming the property and the type.
        /// </summary>
        private void CheckProperty(string typeName, string property)
        {
            try
            {
                ItemTypeDefCache.GetPropertyDef(typeName, property);
            }
            catch
            {
                throw new Exception(String.Format("Property {0} for type {1} does not exist.", property, typeName));
            }
        }
    }

    [Serializable]
    [DataContract]
    public class MapDefOverride : IAfterDeserialize
    {
        private string _firstProperty;
        private string _secondProperty;
        private string _targetProperty;

        public MapDefOverride()
        {

        }

        [DataMember]
        [XmlAttribute(AttributeName="FirstProperty")]
        public string FirstPropertyForXml
        {
            get { return _firstProperty; }
            set { _firstProperty = value; }
        }

        [DataMember]
        [XmlAttribute(AttributeName="SecondProperty")]
        public string SecondPropertyForXml
        {
            get { return _secondProperty; }
            set { _secondProperty = value; }
        }

        [DataMember]
        [XmlAttribute(AttributeName="TargetProperty")]
        public string TargetPropertyForXml
        {
            get { return _targetProperty; }
            set { _targetProperty = value; }
        }

        /// <summary>
        /// Only checks that each of the three names is non-empty; ProductionTestOverrideMapping
        /// checks that the properties exist.
        /// </summary>
        public void AfterDeserialize()
        {
            CheckExistence("FirstProperty", FirstPropertyForXml);
            CheckExistence("SecondProperty", SecondPropertyForXml);
            CheckExistence("TargetProperty", TargetPropertyForXml);
        }

        private void CheckExistence(string key, string typeName)
        {
            if (String.IsNullOrEmpty(typeName))
            {
                throw new Exception(String.Format("{0} cannot be empty", key));
            }
        }
    }
}
