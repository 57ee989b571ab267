/*
 * Describes one item property shown as a grid column in a navigation view: its item type and name,
 * column name, header, alias, sort, grouping, visibility and filter. Type and Name key a lookup in
 * ItemTypeDefCache. The short constructor uses that lookup to fill the column name and header, and
 * ColumnAlias uses it to derive a default alias. PropertyDef repeats the lookup on every read, so
 * it follows any change to Type or Name.
 */
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Navigation
{
    [DataContract]
    [Serializable]
    public class ItemNavPropertyProp : NotifyAndErrorsBase
    {
        string type;
        string name;
        string columnName;
        string columnHeader;
        private string columnAlias;
        string columnHeaderResourceId;
        string sortBy;
        bool groupBy;
        bool visible;
        string filterValue;
        bool filterIncludeNulls;

        public ItemNavPropertyProp()
        {
        }

        /// <summary>
        /// Chains with pname as both column name and header, an empty sort, no grouping, visible,
        /// no filter, nulls excluded and no alias. For example, ItemNavPropertyProp("T", "N")
        /// starts with column name and header "N", and keeps them only when the cache has no
        /// definition for T and N.
        /// </summary>
        public ItemNavPropertyProp(string ptype, string pname)
            :
            this(ptype, pname, pname, pname, string.Empty, false, true, null, false, null)
        {
            // Reads the fields already set by the chained constructor; a missing definition makes
            // propDef null and the defaults are kept.
            ItemPropertyDef propDef = ItemTypeDefCache.GetPropertyDef(type, name);

            if (propDef != null)
            {
                // Fields are written directly, so this override does not pass through SetValue.
                this.columnName = propDef.ExtendedName;
                this.columnHeader = propDef.Label;
            }
        }

        /// <summary>
        /// pcolumnAlias defaults to null, which lets ColumnAlias derive its value from the property
        /// definition.
        /// </summary>
        public ItemNavPropertyProp(string ptype, string pname, string pcolumnName, string pcolumnHeader, string psortBy, bool pgroupBy, bool pvisible,
			string pfilterValue, bool pfilterIncludeNulls, string pcolumnAlias = null)
        {
            this.type = ptype;
            this.name = pname;
            this.columnName = pcolumnName;
            this.columnHeader = pcolumnHeader;
            this.sortBy = psortBy;
            this.groupBy = pgroupBy;
            this.filterValue = pfilterValue;
            this.visible = pvisible;
            this.filterIncludeNulls = pfilterIncludeNulls;
            this.columnAlias = pcolumnAlias;
        }

        [DataMember]
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                SetValue(ref type, value, "Type");
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                SetValue(ref name, value, "Name");
            }
        }

        // extended name
        [DataMember]
        public string ColumnName
        {
            get
            {
                return columnName;
            }
            set
            {
                SetValue(ref columnName, value, "ColumnName");
            }
        }

        // label
        [DataMember]
        public string ColumnHeader
        {
            get
            {
                return columnHeader;
            }
            set
            {
                SetValue(ref columnHeader, value, "ColumnHeader");
            }
        }

        [DataMember]
        public string ColumnAlias
        {
            get
            {
                // If no alias is supplied, infer it from the property definition's datatype and name.
                if (PropertyDef != null && columnAlias == null)
                {
                    // For a definition with Datatype D and Name N this returns "D_N". When there
                    // is no definition and no alias, the result is null. An empty-string alias is
                    // not null, so it is returned as is. Each read queries the cache twice.
                    // Because the DataMember goes through this getter, a derived alias is written
                    // out, and after a round trip it comes back as an explicit alias.
                    return string.Format("{0}_{1}", PropertyDef.Datatype, PropertyDef.Name);
                }
                else
                {
                    return columnAlias;
                }
            }
            set
            {
                SetValue(ref columnAlias, value, "ColumnAlias");
            }
        }

        [DataMember]
        public string ColumnHeaderResourceId
        {
            get
            {
                return columnHeaderResourceId;
            }
            set
            {
                SetValue(ref columnHeaderResourceId, value, "ColumnHeaderResourceId");
            }
        }

        [DataMember]
        public string SortBy
        {
            get
            {
                return sortBy;
            }
            set
            {
                SetValue(ref sortBy, value, "SortBy");
            }
        }

        [DataMember]
        public bool GroupBy
        {
            get
            {
                return groupBy;
            }
            set
            {
                SetValueStruct(ref groupBy, value, "GroupBy");
            }
        }


        [DataMember]
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                SetValueStruct(ref visible, value, "Visible");
            }
        }

        [DataMember]
        public string FilterValue
        {
            get
            {
                return filterValue;
            }
            set
            {
                SetValue(ref filterValue, value, "FilterValue");
            }
        }

        [DataMember]
        public bool FilterIncludeNulls
        {
            get
            {
                return filterIncludeNulls;
            }
            set
            {
                SetValueStruct(ref filterIncludeNulls, value, "FilterIncludeNulls");
            }
        }

        [XmlIgnore]
        [Obsolete("Please use PropertyDef property")]
        public ItemPropertyDef itemPropertyDef
        {
            // Performs the same lookup as PropertyDef, from the current type and name.
            get
            {
                // redirect
                return ItemTypeDefCache.GetPropertyDef(type, name);
            }
        }

        /// <summary>
        /// Nothing is cached here: each read looks up ItemTypeDefCache with the current type and
        /// name. The result may be null, as the null checks in this class expect.
        /// </summary>
        [XmlIgnore]
        public ItemPropertyDef PropertyDef
        {
            get
            {
                // hit the cache directly, may not be set from outside
                return ItemTypeDefCache.GetPropertyDef(type, name);
            }
        }
    }
}
