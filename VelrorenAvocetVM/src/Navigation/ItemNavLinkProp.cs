/*
 * Holds the settings for one link step of an item navigator. The link is identified by a link type
 * plus from, to and connecting column types. The other settings cover column naming, sort, group,
 * select and where, restriction flags, and two lists of property settings. Constructors of
 * increasing length fill these fields, and any flag a constructor is not given starts false.
 * Setters pass each change to the base class's SetValue or SetValueStruct along with the property
 * name. The link definition is looked up from the four key strings on every read, and each list
 * gets a bindable wrapper that is built on first use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;


namespace Velroren.AvocetVM.Navigation
{
    /// <summary>
    /// Carries both Serializable and DataContract; under DataContract only members marked
    /// DataMember belong to the contract, which leaves out itemLink and the bindable wrappers.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ItemNavLinkProp : NotifyAndErrorsBase
    {
        /// <summary>
        /// First of the four key strings that itemLink passes to ItemTypeDefCache, together with
        /// fromColumnType, toColumnType and connColumnType.
        /// </summary>
        private string linkType;
        private string fromColumnType;
        private string toColumnType;
        private string connColumnType;
        private bool includeId;
        private string columnName;
        private bool includeType;
        /// <summary>
        /// No constructor sets showType or typeColumnHeader, so they stay false and null until
        /// assigned through their properties.
        /// </summary>
        private bool showType;
        private string typeColumnHeader;
        private string columnNameType;
        private string sortBy;
        private string groupBy;
        private string selectType;
        private string whereType;
        /// <summary>
        /// Property settings for the linked items and for the link itself; both fields hold
        /// whatever list reference a constructor or setter received.
        /// </summary>
        private List<ItemNavPropertyProp> itemNavPropertyProps;
        private List<ItemNavPropertyProp> linkNavPropertyProps;
        private bool linkToPreviousLinkEntry;
        private bool restrictToLinkedItemTypes;
        private bool restrictToLinkedItems;
        /// <summary>
        /// No constructor sets this, so it stays null until assigned through ItemTrans.
        /// </summary>
        private List<ItemNavTrans> itemTrans;

        /// <summary>
        /// Leaves every field at its default: strings and lists null, flags false. The bindable
        /// wrappers of such an instance are built around null lists unless the lists are assigned
        /// first.
        /// </summary>
        public ItemNavLinkProp()
        {
        }

        /// <summary>
        /// Derives the remaining settings from the key. For example, from type "ORDER" and to type
        /// "LINE" give ColumnName "ORDER_ID", SelectType "LINE" and WhereType "ORDER". Sort and
        /// group are empty, type columns are off, and all three link flags are false.
        /// </summary>
        public ItemNavLinkProp(string plinkType, string pfromColumnType, string ptoColumnType, string pconnColumnType)
        {
            linkType = plinkType;
            fromColumnType = pfromColumnType;
            toColumnType = ptoColumnType;
            connColumnType = pconnColumnType;
            includeId = false;
            // A null from type still yields "_ID", because C# string concatenation treats null as
            // empty.
            columnName = fromColumnType + "_ID";
            includeType = false;
            columnNameType = "";
            sortBy = "";
            groupBy = "";
            selectType = toColumnType;
            whereType = fromColumnType;
            // Fresh empty lists, so bindable wrappers built from an instance made here start over
            // a real, empty list.
            itemNavPropertyProps = new List<ItemNavPropertyProp>();
            linkNavPropertyProps = new List<ItemNavPropertyProp>();
            linkToPreviousLinkEntry = false;
            restrictToLinkedItems = false;
            restrictToLinkedItemTypes = false;
        }
 
        /// <summary>
        /// Takes the naming, sort, group, select and where settings as given instead of deriving
        /// them. Type columns stay off with an empty type column name, and all three link flags
        /// start false.
        /// </summary>
        public ItemNavLinkProp(string plinkType, string pfromColumnType, string ptoColumnType, string pconnColumnType,
            bool pincludeId, string pcolumnName, string psortBy, string pgroupBy, string pselectType, string pwhereType,
            List<ItemNavPropertyProp> pitemNavPropertyProps,
            List<ItemNavPropertyProp> plinkNavPropertyProps)
        {
            linkType = plinkType;
            fromColumnType = pfromColumnType;
            toColumnType = ptoColumnType;
            connColumnType = pconnColumnType;
            includeId = pincludeId;
            columnName = pcolumnName;
            includeType = false;
            columnNameType = "";
            sortBy = psortBy;
            groupBy = pgroupBy;
            selectType = pselectType;
            whereType = pwhereType;
            // The caller's lists are stored by reference, so later additions to them are visible
            // through this object and the other way round.
            itemNavPropertyProps = pitemNavPropertyProps;
            linkNavPropertyProps = plinkNavPropertyProps;
            linkToPreviousLinkEntry = false;
            restrictToLinkedItems = false;
            restrictToLinkedItemTypes = false;
        }

        /// <summary>
        /// Same as the previous overload plus the flag for linking to the previous link entry.
        /// </summary>
        public ItemNavLinkProp(string plinkType, string pfromColumnType, string ptoColumnType, string pconnColumnType,
            bool pincludeId, string pcolumnName, string psortBy, string pgroupBy, string pselectType, string pwhereType,
            List<ItemNavPropertyProp> pitemNavPropertyProps,
            List<ItemNavPropertyProp> plinkNavPropertyProps, bool plinkToPreviousLinkEntry)
        {
            linkType = plinkType;
            fromColumnType = pfromColumnType;
            toColumnType = ptoColumnType;
            connColumnType = pconnColumnType;
            includeId = pincludeId;
            columnName = pcolumnName;
            includeType = false;
            columnNameType = "";
            sortBy = psortBy;
            groupBy = pgroupBy;
            selectType = pselectType;
            whereType = pwhereType;
            itemNavPropertyProps = pitemNavPropertyProps;
            linkNavPropertyProps = plinkNavPropertyProps;
            linkToPreviousLinkEntry = plinkToPreviousLinkEntry;
            restrictToLinkedItems = false;
            restrictToLinkedItemTypes = false;
        }

        /// <summary>
        /// Adds the restrict-to-linked-items flag; restricting to linked item types still starts
        /// false.
        /// </summary>
        public ItemNavLinkProp(string plinkType, string pfromColumnType, string ptoColumnType, string pconnColumnType,
            bool pincludeId, string pcolumnName, string psortBy, string pgroupBy, string pselectType, string pwhereType,
            List<ItemNavPropertyProp> pitemNavPropertyProps,
            List<ItemNavPropertyProp> plinkNavPropertyProps, bool plinkToPreviousLinkEntry, bool prestrictToLinkedItems)
        {
            linkType = plinkType;
            fromColumnType = pfromColumnType;
            toColumnType = ptoColumnType;
            connColumnType = pconnColumnType;
            includeId = pincludeId;
            columnName = pcolumnName;
            includeType = false;
            columnNameType = "";
            sortBy = psortBy;
            groupBy = pgroupBy;
            selectType = pselectType;
            whereType = pwhereType;
            itemNavPropertyProps = pitemNavPropertyProps;
            linkNavPropertyProps = plinkNavPropertyProps;
            linkToPreviousLinkEntry = plinkToPreviousLinkEntry;
            restrictToLinkedItems = prestrictToLinkedItems;
            restrictToLinkedItemTypes = false;
        }

        /// <summary>
        /// Adds the type column settings, an include flag and its column name, placed ahead of the
        /// sort settings in the parameter list.
        /// </summary>
        public ItemNavLinkProp(string plinkType, string pfromColumnType, string ptoColumnType, string pconnColumnType,
            bool pincludeId, string pcolumnName, bool pincludeType, string pcolumnNameType,
            string psortBy, string pgroupBy, string pselectType, string pwhereType,
            List<ItemNavPropertyProp> pitemNavPropertyProps,
            List<ItemNavPropertyProp> plinkNavPropertyProps, bool plinkToPreviousLinkEntry,
            bool prestrictToLinkedItems)
        {
            linkType = plinkType;
            fromColumnType = pfromColumnType;
            toColumnType = ptoColumnType;
            connColumnType = pconnColumnType;
            includeId = pincludeId;
            columnName = pcolumnName;
            includeType = pincludeType;
            columnNameType = pcolumnNameType;
            sortBy = psortBy;
            groupBy = pgroupBy;
            selectType = pselectType;
            whereType = pwhereType;
            itemNavPropertyProps = pitemNavPropertyProps;
            linkNavPropertyProps = plinkNavPropertyProps;
            linkToPreviousLinkEntry = plinkToPreviousLinkEntry;
            restrictToLinkedItems = prestrictToLinkedItems;
            restrictToLinkedItemTypes = false;
        }

        /// <summary>
        /// The only overload that sets restrictToLinkedItemTypes from an argument; every other
        /// constructor leaves it false.
        /// </summary>
        public ItemNavLinkProp(string plinkType, string pfromColumnType, string ptoColumnType, string pconnColumnType,
            bool pincludeId, string pcolumnName, bool pincludeType, string pcolumnNameType,
            string psortBy, string pgroupBy, string pselectType, string pwhereType, ItemLinkDef pitemLink,
            List<ItemNavPropertyProp> pitemNavPropertyProps,
            List<ItemNavPropertyProp> plinkNavPropertyProps, bool plinkToPreviousLinkEntry,
            bool prestrictToLinkedItems, bool prestrictToLinkedItemTypes)
        {
            linkType = plinkType;
            fromColumnType = pfromColumnType;
            toColumnType = ptoColumnType;
            connColumnType = pconnColumnType;
            includeId = pincludeId;
            columnName = pcolumnName;
            includeType = pincludeType;
            columnNameType = pcolumnNameType;
            sortBy = psortBy;
            groupBy = pgroupBy;
            selectType = pselectType;
            whereType = pwhereType;
            itemNavPropertyProps = pitemNavPropertyProps;
            linkNavPropertyProps = plinkNavPropertyProps;
            linkToPreviousLinkEntry = plinkToPreviousLinkEntry;
            restrictToLinkedItems = prestrictToLinkedItems;
            restrictToLinkedItemTypes = prestrictToLinkedItemTypes;
        }


        [DataMember]
        public string LinkType
        {
            get { return linkType; }
            // Changing LinkType or any of the next three key strings changes which definition
            // itemLink returns on its next read.
            set { SetValue(ref linkType, value, "LinkType"); }
        }
        [DataMember]
        public string FromColumnType
        {
            get { return fromColumnType; }
            set { SetValue(ref fromColumnType, value, "FromColumnType"); }
        }
        [DataMember]
        public string ToColumnType
        {
            get { return toColumnType; }
            set { SetValue(ref toColumnType, value, "ToColumnType"); }
        }
        [DataMember]
        public string ConnColumnType
        {
            get { return connColumnType; }
            set { SetValue(ref connColumnType, value, "ConnColumnType"); }
        }
        [DataMember]
        public bool IncludeId
        {
            get { return includeId; }
            // Value-type properties go through SetValueStruct, while reference-type properties go
            // through SetValue.
            set { SetValueStruct(ref includeId, value, "IncludeId"); }
        }
        [DataMember]
        public string ColumnName
        {
            get { return columnName; }
            set { SetValue(ref columnName, value, "ColumnName"); }
        }
        [DataMember]
        public bool IncludeType
        {
            get { return includeType; }
            set { SetValueStruct(ref includeType, value, "IncludeType"); }
        }
        [DataMember]
        public bool ShowType
        {
            get { return showType; }
            set { SetValueStruct(ref showType, value, "ShowType"); }
        }
        
        [DataMember]
        public string TypeColumnHeader
        {
            get
            {
                return typeColumnHeader;
            }
            set
            {
                SetValue(ref typeColumnHeader, value, "TypeColumnHeader");
            }
        }

        [DataMember]
        public string ColumnNameType
        {
            get { return columnNameType; }
            set { SetValue(ref columnNameType, value, "ColumnNameType"); }
        }
        [DataMember]
        public string SortBy
        {
            get { return sortBy; }
            set { SetValue(ref sortBy, value, "SortBy"); }
        }
        [DataMember]
        public string GroupBy
        {
            get { return groupBy; }
            set { SetValue(ref groupBy, value, "GroupBy"); }
        }   
        [DataMember]
        public string SelectType
        {
            get { return selectType; }
            set { SetValue(ref selectType, value, "SelectType"); }
        }
        [DataMember]
        public string WhereType
        {
            get { return whereType; }
            set { SetValue(ref whereType, value, "WhereType"); }
        }
        [DataMember]
        public bool LinkToPreviousLinkEntry
        {
            get { return linkToPreviousLinkEntry; }
            set { SetValueStruct(ref linkToPreviousLinkEntry, value, "LinkToPreviousLinkEntry"); }
        }   
        [DataMember]
        public bool RestrictToLinkedItemTypes
        {
            get { return restrictToLinkedItemTypes; }
            set { SetValueStruct(ref restrictToLinkedItemTypes, value, "RestrictToLinkedItemTypes"); }
        }
        [DataMember]
        public bool RestrictToLinkedItems
        {
            get { return restrictToLinkedItems; }
            set { SetValueStruct(ref restrictToLinkedItems, value, "RestrictToLinkedItems"); }
        }

        /// <summary>
        /// Not stored. Each read asks ItemTypeDefCache for the definition matching the current four
        /// key strings, so it reflects key changes at once. It has no setter and no DataMember, so
        /// it is never written out with the data.
        /// </summary>
        [XmlIgnore]
        public ItemLinkDef itemLink
        {
            get { return ItemTypeDefCache.GetItemLinkDef(linkType, fromColumnType, toColumnType, connColumnType); }
        }


        [DataMember]
        public List<ItemNavPropertyProp> ItemNavPropertyProps
        {
            get 
            { 
                return itemNavPropertyProps; 
            }
            set
            {
                SetValue(ref itemNavPropertyProps, value, "ItemNavPropertyProps");
            }
        }

        [DataMember]
        public List<ItemNavPropertyProp> LinkNavPropertyProps
        {
            get
            {
                return linkNavPropertyProps;
            }
            set
            {
                SetValue(ref linkNavPropertyProps, value, "LinkNavPropertyProps");
            }
        }

        [DataMember]
        public List<ItemNavTrans> ItemTrans
        {
            get
            {
                return itemTrans;
            }
            set
            {
                SetValue(ref itemTrans, value, "ItemTrans");
            }
        }

        /// <summary>
        /// Cached wrapper over itemNavPropertyProps; it is not serialized because it has no
        /// DataMember and its property is XmlIgnore.
        /// </summary>
        private ObservableCollectionWithListSync<ItemNavPropertyProp> itemNavPropertyPropsBindable;
        [XmlIgnore]
        public ObservableCollectionWithListSync<ItemNavPropertyProp> ItemNavPropertyPropsBindable
        {
            get
            {
                // Built once, on first read, around the list held at that moment. Setting
                // ItemNavPropertyProps to a different list later does not rebuild this wrapper.
                if (itemNavPropertyPropsBindable == null)
                {
                    itemNavPropertyPropsBindable = new ObservableCollectionWithListSync<ItemNavPropertyProp>(itemNavPropertyProps);
                }
                return itemNavPropertyPropsBindable;
            }
        }

        private ObservableCollectionWithListSync<ItemNavPropertyProp> linkNavPropertyPropsBindable;
        [XmlIgnore]
        public ObservableCollectionWithListSync<ItemNavPropertyProp> LinkNavPropertyPropsBindable
        {
            get
            {
                // Same lazy pattern as ItemNavPropertyPropsBindable, wrapping the
                // linkNavPropertyProps list held at first read.
                if (linkNavPropertyPropsBindable == null)
                {
                    linkNavPropertyPropsBindable = new ObservableCollectionWithListSync<ItemNavPropertyProp>(linkNavPropertyProps);
                }
                return linkNavPropertyPropsBindable;
            }
        }
    }
}
