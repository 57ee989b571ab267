using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Screens
{
    [Serializable]
    [DataContract]
    public class ParentChildRelationInfo
    {
        private string _parentColumnName;
        private string _childColumnName;
        private string _comparisonType;

        public ParentChildRelationInfo()
        {
        }

        public ParentChildRelationInfo(
            string parentColumnName,
            string childColumnName,
            string comparisonType)
        {
            _parentColumnName = parentColumnName;
            _childColumnName = childColumnName;
            _comparisonType = comparisonType;
        }

        [DataMember]
        [XmlAttribute]
        public string ParentColumnName
        {
            [DebuggerStepThrough]
            get { return _parentColumnName; }
            [DebuggerStepThrough]
            set { _parentColumnName = value; }
        }

        [DataMember]
        [XmlAttribute]
        public string ChildColumnName
        {
            [DebuggerStepThrough]
            get { return _childColumnName; }
            [DebuggerStepThrough]
            set { _childColumnName = value; }
        }

        [DataMember]
        [XmlAttribute]
        public string ComparisonType
        {
            [DebuggerStepThrough]
            get { return _comparisonType; }
            [DebuggerStepThrough]
            set { _comparisonType = value; }
        }

        /// <summary>
        /// Looks up the declared type of the parent column's property. Returns null when
        /// parentTypeName is null or empty, or when the property is unknown to the type cache.
        /// </summary>
        public string GetResolvedComparisonType(string parentTypeName)
        {
            string type = null;
            if (!String.IsNullOrEmpty(parentTypeName))
            {
                // Column names may carry a "Type_" prefix; it is stripped so the property name
                // matches the cache keys, e.g. "Well_Name" under type "Well" becomes "Name".
                string parentTypeNameWithUnderbar = parentTypeName + "_";
                string parentProperty = _parentColumnName;
                if (parentProperty.StartsWith(parentTypeNameWithUnderbar))
                {
                    parentProperty = parentProperty.Remove(0, parentTypeNameWithUnderbar.Length);
                }
                ItemPropertyDef propertyDef;
                Dictionary<string, ItemPropertyDef> propertyDefs = 
                    ItemTypeDefCache.GetPropertyDefs(parentTypeName);
                if (propertyDefs.TryGetValue(parentProperty, out propertyDef))
                {
                    type = propertyDef.Type;
                }
            }
            return type;
        }
    }

    /// <summary>
    /// Copy of a relation with column ordinals fixed against specific tables, so row comparisons
    /// index by position rather than by name.
    /// </summary>
    public class ParentChildRelationWithResolvedOrds
    {
        public string ParentColumnName;
        public string ChildColumnName;
        public string ComparisonType;
        public int ParentColumnOrdinal;
        public int ChildColumnOrdinal;

        public ParentChildRelationWithResolvedOrds(ParentChildRelationInfo pcInfo, DataTable parent, DataTable child)
        {
            ParentColumnName = pcInfo.ParentColumnName;
            // Throws if the named column is missing from either table, since the indexer returns
            // null and Ordinal is then read.
            ParentColumnOrdinal = parent.Columns[ParentColumnName].Ordinal;
            ChildColumnName = pcInfo.ChildColumnName;
            ChildColumnOrdinal = child.Columns[ChildColumnName].Ordinal;
            ComparisonType = pcInfo.ComparisonType;
        }

        /// <summary>
        /// Return the list of all the PC relationships which have been resolved to be compatible with
        /// the parent and child data tables. Incompatible PCs will simply not be processed.
        /// </summary>
        /// <returns>List of all PCs which can actually be processed relative to the provided parent
        /// and child data tables.</returns>
        public static List<ParentChildRelationWithResolvedOrds>
            GetResolvedList(List<ParentChildRelationInfo> pcInfo, DataTable parent, DataTable child)
        {
            List<ParentChildRelationWithResolvedOrds> retVal = new List<ParentChildRelationWithResolvedOrds>();
            pcInfo.ForEach(x =>
            {
                if (parent.Columns.Contains(x.ParentColumnName) && child.Columns.Contains(x.ChildColumnName))
                {
                    retVal.Add(new ParentChildRelationWithResolvedOrds(x, parent, child));
                }
            });
            return retVal;
        }

        /// <summary>
        /// Test whether the provided row objects adhere to the passed PC conditions.
        /// </summary>
        /// <param name="pcInfos">List of PCs to use to test for compatibility</param>
        /// <param name="parentRow">The parent row to test</param>
        /// <param name="childRow">The child row to test</param>
        public static bool RowsMatch(List<ParentChildRelationWithResolvedOrds> pcInfos, 
            DataRow parentRow, DataRow childRow)
        {
            bool retVal = true;
            foreach (ParentChildRelationWithResolvedOrds pcInfo in pcInfos)
            {
                // The DateTime branch is chosen from the parent value's runtime type; a child
                // value of another type counts as a mismatch.
                if (parentRow[pcInfo.ParentColumnOrdinal].GetType().Name == "DateTime")
                {
                    DateTime parentVal = (DateTime) parentRow[pcInfo.ParentColumnOrdinal];
                    object childVal = childRow[pcInfo.ChildColumnOrdinal];
                    if (!(childVal is DateTime) || parentVal != (DateTime) childVal)
                    {
                        retVal = false;
                    }
                }
                else if (parentRow[pcInfo.ParentColumnOrdinal].ToString() != childRow[pcInfo.ChildColumnOrdinal].ToString())
                {
                    // The loop keeps going after a mismatch; the result is the AND over all
                    // relations, and an empty list gives true.
                    retVal = false;
                }
            }
            return retVal;
        }
    }
}
