using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Layer
{
    /// <summary>
    /// Layer definition serialized to XML. Sort() puts its collections into the canonical order
    /// used for storage.
    /// </summary>
    public class MetaDataConfig
    {
        /// <summary>
        /// This is the layer name.
        /// </summary>
        [XmlAttribute]
        public string LayerName { get; set; }
        /// <summary>
        /// This is the layer version. This is used for version control, and is used for upgrade purposes.
        /// </summary>
        [XmlIgnore]
        public Version Version { get; set; }

        /// <summary>
        /// Version itself is ignored by XmlSerializer and written through this string. A null
        /// Version writes no attribute, while setting null or a malformed string throws from the
        /// Version constructor.
        /// </summary>
        [XmlAttribute]
        public string VersionString
        {
            get
            {
                String retStr = null;
                if (Version != null)
                {
                    retStr = Version.ToString();
                }
                return retStr;
            }
            set
            {
                Version = new Version(value);
            }
        }

        /// <summary>
        /// Version of the layer file format. This defines the version of ther schema used to validate the layer definition. This doesn't change often.
        /// </summary>
        [XmlIgnore]
        public Version FormatVersion { get; set; }

        /// <summary>
        /// Same rules as VersionString: null gives no attribute, and a malformed value throws when
        /// read back.
        /// </summary>
        [XmlAttribute]
        public string FormatVersionString
        {
            get
            {
                String retStr = null;
                if (FormatVersion != null)
                {
                    retStr = FormatVersion.ToString();
                }
                return retStr;
            }
            set
            {
                FormatVersion = new Version(value);
            }
        }

        /// <summary>
        /// Layers may have metadata that is not part of any other upgrade path. For example, maybe a new metadata layer introduced a 
        /// new type. If someone upgrades from an earlier layer, then the new type will be upgraded. But what about a fresh new database where 
        /// the user directly upgrades to this most recent version? In that case, we won't look at the older versions that introdued the type,
        /// because those layers are skipped. Therefore, we need another set of compatibility info that specifies what is valid for any version 
        /// of the layer.
        /// </summary>
        public List<LayerDefCompatibilityInfo> CompatibilityInfos { get; set; }

        private List<LayerDefResource> _resources = new List<LayerDefResource>();
        /// <summary>
        /// Assigning null stores an empty list, so the getter never returns null once set. The same
        /// holds for CodeLists, Types, FreeTypeProperties, FreeTypeLinks and FreeTypeRefs.
        /// </summary>
        public List<LayerDefResource> Resources
        {
            [DebuggerStepThrough]
            get { return _resources; }
            set { _resources = value ?? new List<LayerDefResource>(); }
        }
        private List<LayerDefCodeList> _codeLists = new List<LayerDefCodeList>();
        public List<LayerDefCodeList> CodeLists
        {
            [DebuggerStepThrough]
            get { return _codeLists; }
            set { _codeLists = value ?? new List<LayerDefCodeList>(); }
        }

        /// <summary>
        /// The type definitions included in this layer.
        /// </summary>
        private List<LayerDefType> _types = new List<LayerDefType>();
        public List<LayerDefType> Types
        {
            [DebuggerStepThrough]
            get { return _types; }
            [DebuggerStepThrough]
            set { _types = value ?? new List<LayerDefType>(); }
        }

        /// <summary>
        /// The unit of measure type associations included in this layer.
        /// </summary>
        private List<LayerDefTypeUom> _typeUoms;
        /// <summary>
        /// This field starts as null, unlike Types, so the getter returns null until something is
        /// assigned.
        /// </summary>
        public List<LayerDefTypeUom> TypeUoms
        {
            [DebuggerStepThrough]
            get { return _typeUoms; }
            [DebuggerStepThrough]
            set { _typeUoms = value ?? new List<LayerDefTypeUom>(); }
        }

        /// <summary>
        /// The object definitions included in this layer.
        /// </summary>
        public List<LayerDefItem> Items { get; set; }

        /// <summary>
        /// The link definitions included in this layer.
        /// </summary>
        public List<LayerDefLink> Links { get; set; }

        public List<LayerDefTransaction> Transactions { get; set; }

        /// <summary>
        /// Unit of measure catalogs that are included in this layer.
        /// </summary>
        public List<LayerDefUnitOfMeasureCatalog> UomCatalogs { get; set; }

        /// <summary>
        /// Unit of measure mappings that are included in this layer. Here, you define conversions for Values that are not within units of the same type or category. 
        /// For example, if you have a property that stores relative humidity or normalized saturations, you may wish to map these values to the percentage unit of measure.
        /// </summary>
        private List<LayerDefUnitOfMeasureMap> _uomMaps;
        /// <summary>
        /// Starts as null. Assigned values pass through MiscUtils.ToList.
        /// </summary>
        public List<LayerDefUnitOfMeasureMap> UomMaps
        {
            [DebuggerStepThrough]
            get { return _uomMaps; }
            [DebuggerStepThrough]
            set { _uomMaps = MiscUtils.ToList<LayerDefUnitOfMeasureMap>(value); }
        }

        /// <summary>
        /// Simple type properties that are not defined as part of a composite or implicit type.
        /// </summary>
        private List<LayerDefTypeProperty> _freeTypeProperties = new List<LayerDefTypeProperty>();
        public List<LayerDefTypeProperty> FreeTypeProperties
        {
            [DebuggerStepThrough]
            get { return _freeTypeProperties; }
            set { _freeTypeProperties = value ?? new List<LayerDefTypeProperty>(); }
        }

        /// <summary>
        /// Links that are not defined as part of a composite or implicit type.
        /// </summary>
        private List<LayerDefTypeLink> _freeTypeLinks = new List<LayerDefTypeLink>();
        public List<LayerDefTypeLink> FreeTypeLinks
        {
            [DebuggerStepThrough]
            get { return _freeTypeLinks; }
            set { _freeTypeLinks = value ?? new List<LayerDefTypeLink>(); }
        }

        /// <summary>
        /// Refs that are not defined as part of a composite or implicit type.
        /// </summary>
        private List<LayerDefTypeRef> _freeTypeRefs = new List<LayerDefTypeRef>();
        public List<LayerDefTypeRef> FreeTypeRefs
        {
            [DebuggerStepThrough]
            get { return _freeTypeRefs; }
            [DebuggerStepThrough]
            set { _freeTypeRefs = value ?? new List<LayerDefTypeRef>(); }
        }

        /// <summary>
        /// Returns all of the typeProperties from within the Types collection as well as the typeProperties within the FreeTypeProperties collection.
        /// </summary>
        /// <returns></returns>
        public List<LayerDefTypeProperty> GetAllTypeProperties()
        {
            // Results from Types come first, in list order, followed by the free properties. A
            // type whose TypeProperties is null throws here.
            List<LayerDefTypeProperty> typeProps = new List<LayerDefTypeProperty>();
            foreach (LayerDefType layerDefType in _types)
            {
                typeProps.AddRange(layerDefType.TypeProperties);
            }
            typeProps.AddRange(_freeTypeProperties);
            return typeProps;
        }

        /// <summary>
        /// Returns all of the typeLinks from within the Types collection as well as the typeLinks within the FreeTypeLinks collection.
        /// </summary>
        /// <returns></returns>
        public List<LayerDefTypeLink> GetAllTypeLinks()
        {
            List<LayerDefTypeLink> typeLinks = new List<LayerDefTypeLink>();
            foreach (LayerDefType layerDefType in _types)
            {
                typeLinks.AddRange(layerDefType.TypeLinks);
            }
            typeLinks.AddRange(_freeTypeLinks);
            return typeLinks;
        }

        /// <summary>
        /// Returns all of the typeRefs from within the Types collection as well as the typeRefs within the FreeTypeRefs collection.
        /// </summary>
        /// <returns></returns>
        public List<LayerDefTypeRef> GetAllTypeRefs()
        {
            List<LayerDefTypeRef> typeRefs = new List<LayerDefTypeRef>();
            foreach (LayerDefType layerDefType in _types)
            {
                typeRefs.AddRange(layerDefType.TypeRefs);
            }
            typeRefs.AddRange(_freeTypeRefs);
            return typeRefs;
        }

        /// <summary>
        /// Reorders lists in place, so call it only when reordering the live lists is acceptable.
        /// Null collections are skipped, except the three free lists, which the setters keep
        /// non-null. Items and Transactions are not reordered themselves; only their inner lists
        /// are.
        /// </summary>
        public void Sort()
        {
            if (CompatibilityInfos != null)
            {
                this.CompatibilityInfos.Sort(new Comparison<LayerDefCompatibilityInfo>(LayerDefCompatibilityInfo.Compare));
            }
            if (Resources != null)
            {
                this.Resources.Sort(new Comparison<LayerDefResource>(LayerDefResource.Compare));
            }
            if (CodeLists != null)
            {
                this.CodeLists.Sort(new Comparison<LayerDefCodeList>(LayerDefCodeList.Compare));
            }
            if (Types != null)
            {
                this.Types.Sort(new Comparison<LayerDefType>(LayerDefType.Compare));
                // Each type also sorts its own inner lists after the outer list is ordered.
                foreach (var item in Types)
                {
                    item.Sort();
                }
            }
            if (UomCatalogs != null)
            {
                UomCatalogs.Sort(new Comparison<LayerDefUnitOfMeasureCatalog>(LayerDefUnitOfMeasureCatalog.Compare));
            }
            // Uses the field directly. It stays null until UomMaps is assigned.
            if (_uomMaps != null)
            {
                this._uomMaps.Sort(new Comparison<LayerDefUnitOfMeasureMap>(LayerDefUnitOfMeasureMap.Compare));
            }
            if (Items != null)
            {
                foreach (var item in Items)
                {
                    item.Sort();
                }
            }
            if (Transactions != null)
            {
                foreach (var item in Transactions)
                {
                    item.Sort();
                }
            }
            _freeTypeProperties.Sort(new Comparison<LayerDefTypeProperty>(LayerDefTypeProperty.Compare));
            _freeTypeLinks.Sort(new Comparison<LayerDefTypeLink>(LayerDefTypeLink.Compare));
            _freeTypeRefs.Sort(new Comparison<LayerDefTypeRef>(LayerDefTypeRef.Compare));
        }

    }

    public class LayerDefUnitOfMeasureCatalog
    {
        // for XML serialization.
        [XmlAttribute]
        public string CatalogName { get; set; }

        public List<UnitOfMeasure> Uoms = new List<UnitOfMeasure>();

        /// <summary>
        /// Ordinal culture-aware string comparison by catalog name. Null names sort first.
        /// </summary>
        public static int Compare(LayerDefUnitOfMeasureCatalog x, LayerDefUnitOfMeasureCatalog y)
        {
            return string.Compare(x.CatalogName, y.CatalogName);
        }
    }

    public class LayerDefCompatibilityInfo
    {
        [XmlAttribute]
        public string LayerName { get; set; }

        [XmlIgnore()]
        public Version FromVersion { get; set; }

        [XmlAttribute]
        public string FromVersionString
        {
            // Throws if FromVersion is null, so serializing requires both versions to be set.
            get { return this.FromVersion.ToString(); }
            set { this.FromVersion = new Version(value); }
        }


        [XmlIgnore()]
        public Version ToVersion { get; set; }
        [XmlAttribute]
        public string ToVersionString
        {
            get { return this.ToVersion.ToString(); }
            set { this.ToVersion = new Version(value); }
        }

        /// <summary>
        /// Orders by layer name, then by the version text compared as strings. For example, "10.0"
        /// sorts before "9.0".
        /// </summary>
        public static int Compare(LayerDefCompatibilityInfo x, LayerDefCompatibilityInfo y)
        {
            int retcomp = string.Compare(x.LayerName, y.LayerName);
            if (retcomp == 0)
            {
                retcomp = string.Compare(x.FromVersionString, y.FromVersionString);
            }
            return retcomp;
        }
    }

    /// <summary>
    /// Transaction within a layer. The ordering from CompareTo uses event type, then start, then
    /// end, then item id.
    /// </summary>
    public class LayerDefTransaction : IComparable
    {
        [XmlAttribute]
        public string EventType { get; set; }
        [XmlAttribute]
        public string ItemId { get; set; }
        [XmlAttribute]
        public DateTime StartDatetime { get; set; }
        [XmlAttribute]
        public DateTime EndDatetime { get; set; }

        public List<LayerDefPropertyString> PropertyStrings;
        public List<LayerDefPropertyNumber> PropertyNumbers;

        public LayerDefTransaction()
        {
        }

        public LayerDefTransaction(string eventType, string itemId, DateTime startDatetime, DateTime endDateTime, List<LayerDefPropertyString> propertyStrings)
        {
            _Initialize(eventType, itemId, startDatetime, endDateTime, propertyStrings);
        }

        /// <summary>
        /// propertyStrings replaces the new list, so a null argument leaves PropertyStrings null
        /// and PropertyNumbers is never set here.
        /// </summary>
        private void _Initialize(string eventType, string itemId, DateTime startDatetime, DateTime endDateTime, List<LayerDefPropertyString> propertyStrings)
        {
            EventType = eventType;
            ItemId = itemId;
            StartDatetime = startDatetime;
            EndDatetime = endDateTime;
            PropertyStrings = new List<LayerDefPropertyString>();
            PropertyStrings = propertyStrings;
        }

        /// <summary>
        /// Returns the first match, or null. Throws if PropertyStrings is null.
        /// </summary>
        public LayerDefPropertyString GetPropertyString(string propertyName)
        {
            LayerDefPropertyString retVal = null;
            foreach (var item in PropertyStrings)
            {
                if (item.PropertyName == propertyName)
                {
                    retVal = item;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the first match, or null. Throws if PropertyNumbers is null, which it is after
        /// the parameterized constructor.
        /// </summary>
        public LayerDefPropertyNumber GetPropertyNumber(string propertyName)
        {
            LayerDefPropertyNumber retVal = null;
            foreach (var item in PropertyNumbers)
            {
                if (item.PropertyName == propertyName)
                {
                    retVal = item;
                    break;
                }
            }
            return retVal;
        }

        public void Sort()
        {
            if (PropertyStrings != null)
            {
                this.PropertyStrings.Sort(new Comparison<LayerDefPropertyString>(LayerDefPropertyString.Compare));
            }
            if (PropertyNumbers != null)
            {
                this.PropertyNumbers.Sort(new Comparison<LayerDefPropertyNumber>(LayerDefPropertyNumber.Compare));
            }
        }

        /// <summary>
        /// Any object that is not a LayerDefTransaction compares as equal (0). A null EventType or
        /// ItemId on this instance throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is LayerDefTransaction)
            {
                LayerDefTransaction thatTrn = (LayerDefTransaction)obj;
                if (this.EventType.CompareTo(thatTrn.EventType) != 0)
                {
                    return this.EventType.CompareTo(thatTrn.EventType);
                }
                else if (this.StartDatetime.CompareTo(thatTrn.StartDatetime) != 0)
                {
                    return this.StartDatetime.CompareTo(thatTrn.StartDatetime);
                }
                else if (this.EndDatetime.CompareTo(thatTrn.EndDatetime) != 0)
                {
                    return this.EndDatetime.CompareTo(thatTrn.EndDatetime);
                }
                else
                {
                    return this.ItemId.CompareTo(thatTrn.ItemId);
                }
                // for now, we won't compare PropertyNumbers and PropertyStrings
            }
            return 0;
        }
    }
}
