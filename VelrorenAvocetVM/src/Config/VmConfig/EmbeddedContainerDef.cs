using System;
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.Utilities;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Config.VmConfig
{
    /// <summary>
    /// Holds control maps, control-map groups and layout maps for one embedded config. It is
    /// written as a "config" element.
    /// </summary>
    public class EmbeddedContainerDef : VmConfigElementBase
    {
        #region Fields (5)

        /// <summary>
        /// _layoutMaps keeps the order the items were added or read. _layoutMapLookup indexes the
        /// same items by Id, and the add and remove helpers keep the two in step.
        /// </summary>
        List<ControlMapDef> _controlMaps;
        List<ControlMapGroupDef> _controlMapGroups;
        Dictionary<String, LayoutMapDef> _layoutMapLookup;
        List<LayoutMapDef> _layoutMaps;

        string _id;

        #endregion Fields

        #region Constructors (1)

        public EmbeddedContainerDef()
        {
            _controlMaps = new List<ControlMapDef>();
            _controlMapGroups = new List<ControlMapGroupDef>();
            _layoutMapLookup = new Dictionary<string, LayoutMapDef>();
			_layoutMaps = new List<LayoutMapDef>();
        }
        #endregion Constructors

        #region Properties (12)

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Appends the XML attribute overrides.
        /// </summary>
        /// <returns>The XML attribute overrides.</returns>
        /// <param name="xao">Xao.</param>
        /// <param name="formatVersion">Format version.</param>
        /// <param name="isSerializing">If set to <c>true</c> is serializing.</param>
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
        {
            // The container types are also mapped to "config", so every container type here reads
            // and writes under the same element name.
            LayoutMapContainerDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            ControlMapContainerDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            var type = typeof(EmbeddedContainerDef);
            xao.AppendTypeAttributeOverride(type, "config");
            xao.AppendElementAttributeOverride(type, "ControlMapGroupsForXml", "ControlMapGroup");
            xao.AppendElementAttributeOverride(type, "ControlMapsForXml", "ControlMap");
            // A single property can hold several LayoutMapDef subclasses. Each subclass gets its
            // own element name so the reader can tell which type to create.
            xao.AppendElementAttributeOverride(type, "LayoutMapsForXml", new XmlElementAttribute(typeof(TableLayoutMapDef)) { ElementName = "TableLayoutMap" }, new XmlElementAttribute(typeof(ChildLayoutMapDef)) { ElementName = "ChildLayoutMap" }, new XmlElementAttribute(typeof(StaticLayoutMapDef)) { ElementName = "StaticLayoutMap" });
            xao.AppendTypeAttributeOverride(typeof(ControlMapContainerDef), "config");
            xao.AppendTypeAttributeOverride(typeof(LayoutMapContainerDef), "config");
            return xao;
        }
        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The child element.</param>
        public void DeleteControlMap(ControlMapDef item)
        {
            _RemoveControlMap(item);
        }
        void _RemoveControlMap(ControlMapDef item)
        {
            if (item != null)
            {
                // List.Remove takes out only the first matching entry. If an item was added twice,
                // one copy stays.
                _controlMaps.Remove(item);
            }
        }

        /// <summary>
        /// Appends the specified item.
        /// </summary>
        /// <param name="item">Item.</param>
        public void AddControlMap(ControlMapDef item)
        {
            _AddControlMap(item);
        }
        void _AddControlMap(ControlMapDef item)
        {
            if (item != null)
            {
                _controlMaps.Add(item);
            }
        }

        /// <summary>
        /// Gets the children in the original order.
        /// </summary>
        /// <returns>A read-only collection of items.</returns>
        [XmlIgnore]
        public ReadOnlyCollectionWrapper<ControlMapDef> ControlMaps { get { return new ReadOnlyCollectionWrapper<ControlMapDef>(_controlMaps); } }
        /// <summary>
        /// Gets the children in the original order, detached from XML issues.
        /// </summary>
        /// <returns>A read-only collection of items.</returns>
        [XmlIgnore]
        public ReadOnlyCollectionWrapper<ControlMapDef> ControlMapsOrdered { get { return new ReadOnlyCollectionWrapper<ControlMapDef>(_controlMaps); } }

        /// <summary>
        /// Gets and sets Xml-Readable contents of the Children
        /// </summary>
        /// <value>The child groups XML.</value>
        public ControlMapDef[] ControlMapsForXml
        {
            // Unlike the other definitions, this returns an empty array rather than null, so an
            // empty list is still written out.
            get { return _controlMaps.ToArray(); }
            set
            {
                // Setting the property replaces the whole list. Null items in the array are
                // skipped by _AddControlMap.
                _controlMaps.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        _AddControlMap(item);
                    }
                }
            }
        }
        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The child element.</param>
        public void DeleteControlMapGroup(ControlMapGroupDef item)
        {
            _RemoveControlMapGroup(item);
        }
        void _RemoveControlMapGroup(ControlMapGroupDef item)
        {
            if (item != null)
            {
                _controlMapGroups.Remove(item);
            }
        }

        /// <summary>
        /// Appends the specified item.
        /// </summary>
        /// <param name="item">Item.</param>
        public void AddControlMapGroup(ControlMapGroupDef item)
        {
            _AddControlMapGroup(item);
        }
        void _AddControlMapGroup(ControlMapGroupDef item)
        {
            if (item != null)
            {
                _controlMapGroups.Add(item);
            }
        }

        /// <summary>
        /// Gets the children in the original order.
        /// </summary>
        /// <returns>A read-only collection of items.</returns>
        [XmlIgnore]
        public ReadOnlyCollectionWrapper<ControlMapGroupDef> ControlMapGroups { get { return new ReadOnlyCollectionWrapper<ControlMapGroupDef>(_controlMapGroups); } }
        /// <summary>
        /// Gets the children in the original order, detached from XML issues.
        /// </summary>
        /// <returns>A read-only collection of items.</returns>
        [XmlIgnore]
        public ReadOnlyCollectionWrapper<ControlMapGroupDef> ControlMapGroupsOrdered { get { return new ReadOnlyCollectionWrapper<ControlMapGroupDef>(_controlMapGroups); } }

        /// <summary>
        /// Gets and sets Xml-Readable contents of the Children
        /// </summary>
        /// <value>The child groups XML.</value>
        public ControlMapGroupDef[] ControlMapGroupsForXml
        {
            get { return _controlMapGroups.ToArray(); }
            set
            {
                _controlMapGroups.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        _AddControlMapGroup(item);
                    }
                }
            }
        }
		/// <summary>
		/// Get the LayoutMapDef with the specified id from within this container, if it exists.
		/// </summary>
		/// <returns>The layout map.</returns>
		/// <param name="id">The LayoutMapDef's unique identifier.</param>
		public LayoutMapDef GetLayoutMap(String id)
		{
            // A null id returns null instead of throwing from Dictionary.TryGetValue.
            LayoutMapDef result = null;
            if (id != null)
            {
                _layoutMapLookup.TryGetValue(id, out result); 
            }
            return result;
		}
        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The child element.</param>
        public void DeleteLayoutMap(LayoutMapDef item)
        {
            _RemoveLayoutMap(item);
        }
        void _RemoveLayoutMap(LayoutMapDef item)
        {
            if (item != null)
            {
                // This removes the lookup entry by Id even if another map with the same Id has
                // since replaced it in the lookup.
                _layoutMapLookup.Remove(item.Id);
                _layoutMaps.Remove(item);
            }
        }

        /// <summary>
        /// Appends the specified item.
        /// </summary>
        /// <param name="item">Item.</param>
        public void AddLayoutMap(LayoutMapDef item)
        {
            _AddLayoutMap(item);
        }
        void _AddLayoutMap(LayoutMapDef item)
        {
            if (item != null)
            {
                // With a duplicate Id, the later map wins in the lookup, but both stay in
                // _layoutMaps. For example, adding A(id "x") then B(id "x") gives
                // GetLayoutMap("x") == B and two ordered entries. An item with a null Id makes the
                // indexer throw.
                _layoutMapLookup[item.Id] = item;
                _layoutMaps.Add(item);
            }
        }

        /// <summary>
        /// Gets the children from the lookup.
        /// </summary>
        /// <returns>A read-only collection of items.</returns>
        [XmlIgnore]
        public ReadOnlyCollectionWrapper<LayoutMapDef> LayoutMaps { get { return new ReadOnlyCollectionWrapper<LayoutMapDef>(_layoutMapLookup.Values); } }
        /// <summary>
        /// Gets the children in the original order, detached from XML issues.
        /// </summary>
        /// <returns>A read-only collection of items.</returns>
        [XmlIgnore]
        public ReadOnlyCollectionWrapper<LayoutMapDef> LayoutMapsOrdered { get { return new ReadOnlyCollectionWrapper<LayoutMapDef>(_layoutMaps); } }

        /// <summary>
        /// Gets and sets Xml-Readable contents of the Children
        /// </summary>
        /// <value>The child groups XML.</value>
        public LayoutMapDef[] LayoutMapsForXml
        {
            get { return _layoutMaps.ToArray(); }
            set
            {
                // Both collections are cleared together so the lookup never keeps maps that are
                // missing from the ordered list.
                _layoutMapLookup.Clear();
                _layoutMaps.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        _AddLayoutMap(item);
                    }
                }
            }
        }
        #endregion Properties
		#region Methods (1)
        public override string ToString()
        {
            // Returns null when no Id has been set.
            return _id;
        }

		#endregion Methods
    }
}
