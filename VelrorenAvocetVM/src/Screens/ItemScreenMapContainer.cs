/*
 * Maps an ItemScreenMaps XML document onto objects for XmlSerializer. The root holds repeated
 * ItemScreenMap elements. Each element ties an itemType attribute to a screen config, its join
 * definitions, optional auto-create rules, launch buttons and default display values. The
 * container groups the maps by item type into a lookup, builds it on first read and keeps it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.ItemCore.JoinDefs;

namespace Velroren.AvocetVM.Screens
{
    /// <summary>
    /// The serializer reads and writes this type as the ItemScreenMaps root element with no
    /// namespace. DebuggerStepThrough makes the debugger step over its members.
    /// </summary>
    [Serializable()]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute("ItemScreenMaps", Namespace="", IsNullable=false)]
    public class ItemScreenMapContainer
    {
        ItemScreenMap[] _itemScreenMaps;
        /// <summary>
        /// Holds the lookup built on first access. It is not rebuilt if ItemScreenMaps is
        /// reassigned later.
        /// </summary>
        ILookup<string, ItemScreenMap> _mapLookup;

        [XmlElementAttribute("ItemScreenMap")]
        public ItemScreenMap[] ItemScreenMaps
        {
            get
            {
                return this._itemScreenMaps;
            }
            set
            {
                this._itemScreenMaps = value;
            }
        }

        //This is a performance improvement since this object is stored in CacheManager.
        public ILookup<string, ItemScreenMap> ItemScreenMapLookup
        {
            get
            {
                if (this._mapLookup == null)
                {
                    // ToLookup keeps every map that shares an ItemType in the same group, and
                    // asking for an unknown type gives an empty sequence. A null array makes
                    // ToLookup throw ArgumentNullException.
                    this._mapLookup = this._itemScreenMaps.ToLookup(k => k.ItemType);
                }

                return this._mapLookup;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(AnonymousType = true)]
    public class ItemScreenMap
    {
        private ItemScreenMapJoinDefs joinDefs;

        private string screenConfig;

        private string itemTypeField;

        private string defaultAppearance;

        /// <summary>
        /// Starts as the empty string, so when the XML has no element for it the property reads as
        /// empty rather than null.
        /// </summary>
        private string defaultStartTime = string.Empty;

        /// <summary>
        /// Has no XmlElement name, so the serializer uses the property name JoinDefs as the element
        /// name.
        /// </summary>
        public ItemScreenMapJoinDefs JoinDefs
        {
            get
            {
                return this.joinDefs;
            }
            set
            {
                this.joinDefs = value;
            }
        }

        /// <summary>
        /// Serialized as a child element named after the property. It stays null when the element
        /// is absent.
        /// </summary>
        public AutoCreateRecordConfig AutoCreateRecordConfig { get; set; }

        /// <summary>
        /// The element name is the lower-case "screenConfig", which differs from the property name.
        /// </summary>
        [XmlElementAttribute("screenConfig")]
        public string ScreenConfig
        {
            get
            {
                return this.screenConfig;
            }
            set
            {
                this.screenConfig = value;
            }
        }

        /// <summary>
        /// Read from the itemType attribute. This value is the key that ItemScreenMapLookup groups
        /// by.
        /// </summary>
        [XmlAttributeAttribute("itemType")]
        public string ItemType
        {
            get
            {
                return this.itemTypeField;
            }
            set
            {
                this.itemTypeField = value;
            }
        }

        /// <summary>
        /// Serialized under the default XmlSerializer rules for lists, because no element name is
        /// given.
        /// </summary>
        public List<LaunchButton> LaunchButtons { get; set; }

        public string DefaultAppearance
        {
            get
            {
                return this.defaultAppearance;
            }
            set
            {
                this.defaultAppearance = value;
            }
        }

        public string DefaultStartTime
        {
            get
            {
                return this.defaultStartTime;
            }
            set
            {
                this.defaultStartTime = value;
            }
        }
    }

    /// <summary>
    /// A button description whose four values are all XML attributes named after the properties.
    /// </summary>
    [Serializable()]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(AnonymousType = true)]
    public class LaunchButton
    {
        [XmlAttributeAttribute("ScreenConfigId")]
        public string ScreenConfigId { get; set; }

        [XmlAttributeAttribute("ResourceId")]
        public string ResourceId { get; set; }

        [XmlAttributeAttribute("DefaultText")]
        public string DefaultText { get; set; }

        [XmlAttributeAttribute("PaneGroup")]
        public string PaneGroup { get; set; }
    }

    /// <summary>
    /// Groups one primary join with optional sibling and link joins. The arrays are written as
    /// repeated elements directly under this element, with no wrapper.
    /// </summary>
    [Serializable()]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(AnonymousType = true)]
    public class ItemScreenMapJoinDefs
    {
        PrimaryJoinDef _primaryJoinDef;

        private SiblingJoinDef[] _siblingJoinDefs;

        private LinkJoinDef[] _linkJoinDefs;

        public PrimaryJoinDef PrimaryJoinDef
        {
            get
            {
                return this._primaryJoinDef;
            }
            set
            {
                this._primaryJoinDef = value;
            }
        }

        [XmlElementAttribute("SiblingJoinDef")]
        public SiblingJoinDef[] SiblingJoinDefs
        {
            get
            {
                return this._siblingJoinDefs;
            }
            set
            {
                this._siblingJoinDefs = value;
            }
        }

        [XmlElementAttribute("LinkJoinDef")]
        public LinkJoinDef[] LinkJoinDefs
        {
            get
            {
                return this._linkJoinDefs;
            }
            set
            {
                this._linkJoinDefs = value;
            }
        }
    }

    /// <summary>
    /// Holds a prefix and a transaction type, both read from attributes named after the properties.
    /// </summary>
    [Serializable()]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(AnonymousType = true)]
    public class ItemScreenMapJoinDefsPrimaryJoinDef
    {
        private string prefixField;

        private string transactionTypeField;

        [XmlAttributeAttribute()]
        public string Prefix
        {
            get
            {
                return this.prefixField;
            }
            set
            {
                this.prefixField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string TransactionType
        {
            get
            {
                return this.transactionTypeField;
            }
            set
            {
                this.transactionTypeField = value;
            }
        }
    }

    /// <summary>
    /// Has the same two attribute-bound values as ItemScreenMapJoinDefsPrimaryJoinDef.
    /// </summary>
    [Serializable()]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(AnonymousType = true)]
    public class ItemScreenMapJoinDefsSiblingJoinDef
    {
        private string prefixField;

        private string transactionTypeField;

        [XmlAttributeAttribute()]
        public string Prefix
        {
            get
            {
                return this.prefixField;
            }
            set
            {
                this.prefixField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string TransactionType
        {
            get
            {
                return this.transactionTypeField;
            }
            set
            {
                this.transactionTypeField = value;
            }
        }
    }
}
