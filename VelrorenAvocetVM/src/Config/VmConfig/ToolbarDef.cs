/*
 * Holds one toolbar: an id plus an ordered list of items, wired into the config serializer,
 * cloning and element-tree walks. Code edits the items through ToolbarItems, while the serializer
 * works through the ToolbarItemsForXml array. XmlClone copies the id and base state and clones the
 * items only when deep is set. GetElementTree roots a tree at this toolbar and adds each item's
 * own subtree as a child, in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
    /// <summary>
    /// One "toolbar" element: an id and its "menuItem" children.
    /// </summary>
    public class ToolbarDef : VmConfigElementBase, IXmlCloneable<ToolbarDef>
    {
        private string _id;

        /// <summary>
        /// Both properties read this field, and the XML setter swaps in a new list.
        /// </summary>
        private List<ToolbarItemDef> _toolbarItems = new List<ToolbarItemDef>();

        public ToolbarDef()
        {
        }

        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// The serializer skips this list, and the array property carries the items instead.
        /// </summary>
        [XmlIgnore]
        public List<ToolbarItemDef> ToolbarItems
        {
            get
            {
                return this._toolbarItems;
            }
        }

        public ToolbarItemDef[] ToolbarItemsForXml
        {
            get
            {
                // Null for an empty list, so no "menuItem" elements are written.
                if (this._toolbarItems.Count <= 0)
                {
                    return null;
                }

                // Returns a copy, so changes to the array leave the list untouched.
                return this._toolbarItems.ToArray();
            }
            set
            {
                this._toolbarItems = MiscUtils.ToList(value);
            }
        }

        /// <summary>
        /// With deep false the clone has the id and base state but no items.
        /// </summary>
        public ToolbarDef XmlClone(bool deep)
        {
            // The id is set here, before CopyForXmlClone copies the base state.
            var clone = new ToolbarDef
            {
                _id = _id,
            };

            clone.CopyForXmlClone(this, deep);

            if (deep)
            {
                // This replaces the clone's empty initial list with clones made by GetXmlClones.
                clone._toolbarItems = _toolbarItems.GetXmlClones(deep).ToList();
            }

            return clone;
        }

        public override Tree<ISerializableConfigElement> GetElementTree()
        {
            var tree = new Tree<ISerializableConfigElement>(this);
            tree.AddChildren(
                _toolbarItems
                .Select(item => item.GetElementTree())
            );
            return tree;
        }

        public override string ToString()
        {
            // Returns null when no id has been set.
            return this.Id;
        }

        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            var type = typeof(ToolbarDef);
            VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            // Item overrides are registered first so this one XmlAttributeOverrides also
            // serializes the "menuItem" children.
            ToolbarItemDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            // Id is written as an "id" attribute rather than as a child element.
            xao.AppendAttributeAttributeOverride(type, "Id", "id");
            // Items appear as repeated "menuItem" elements.
            xao.AppendElementAttributeOverride(type, "ToolbarItemsForXml", "menuItem");
            return xao;
        }
    }
}
