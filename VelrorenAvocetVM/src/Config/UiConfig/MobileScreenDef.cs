/*
 * Describes one mobile screen: the item type, change interval and transaction type it serves, and
 * the assembly and type names for its screen and controller. It also holds an internal screen
 * config and an optional item filter. XmlClone copies the definition either shallowly or deeply.
 * AppendXmlAttributeOverrides maps the properties to XML attributes and elements, including the
 * two kinds of entry a filter list can hold.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Velroren.AvocetVM.Config.VmConfig;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.UiConfig
{
    public class MobileScreenDef : VmConfigElementBase, IXmlCloneable<MobileScreenDef>
    {
        public string Id { get; set; }
        public string ItemType { get; set; }
        public string ChangeInterval { get; set; }
        public string TransactionType { get; set; }

        public string ScreenAssembly { get; set; }
        public string ScreenTypeName { get; set; }
        public string ControllerAssembly { get; set; }
        public string ControllerTypeName { get; set; }

        public ScreenInternalConfigDef ScreenConfig { get; set; }
        // Item filter to determine what items the screen applies to within an item type
        public ItemFilterDef ItemFilterDef { get; set; }

        #region *** IXMLCloneable Implementation ***

        /// <summary>
        /// ItemFilterDef is copied by reference. ScreenConfig is copied
        /// only on a deep clone.
        /// </summary>
        public MobileScreenDef XmlClone(bool deep)
        {
            // The strings and the filter reference are copied the same way in both clone modes.
            var rslt = new MobileScreenDef()
            {
                Id = Id,
                ItemType = ItemType,
                ChangeInterval = ChangeInterval,
                TransactionType = TransactionType,
                ItemFilterDef = ItemFilterDef,
                ScreenAssembly = ScreenAssembly,
                ScreenTypeName = ScreenTypeName,
                ControllerAssembly = ControllerAssembly,
                ControllerTypeName = ControllerTypeName
            };

            // CopyForXmlClone carries over the source's layer tag. In a shallow clone ScreenConfig
            // stays null rather than sharing the source's instance.
            rslt.CopyForXmlClone(this, deep);
            if (deep)
                rslt.ScreenConfig = DeepCloneableUtils.GetXmlCloneSafe(ScreenConfig, deep);

            return rslt;
        }

        public override string ToString()
        {
            // Returns Id, which is null if it was never set.
            return Id;
        }

        public new static System.Xml.Serialization.XmlAttributeOverrides AppendXmlAttributeOverrides(System.Xml.Serialization.XmlAttributeOverrides xao, System.Version formatVersion, bool isSerializing)
        {
            // The base method adds its entries to xao and returns that same object, so its return
            // value can be ignored here.
            VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            ScreenInternalConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

            var type = typeof(MobileScreenDef);

            // Id, ItemType, ChangeInterval and TransactionType become XML attributes with
            // camel-case names. The assembly, type, config and filter members below become child
            // elements, and ItemFilterDef keeps its property name as its element name.
            xao.AppendAttributeAttributeOverride(type, "Id", "id");
            xao.AppendAttributeAttributeOverride(type, "ItemType", "itemType");
            xao.AppendAttributeAttributeOverride(type, "ChangeInterval", "changeInterval");
            xao.AppendAttributeAttributeOverride(type, "TransactionType", "transactionType");
            xao.AppendElementAttributeOverride(type, "ScreenAssembly", "screenAssembly");
            xao.AppendElementAttributeOverride(type, "ScreenTypeName", "screenType");
            xao.AppendElementAttributeOverride(type, "ControllerAssembly", "controllerAssembly");
            xao.AppendElementAttributeOverride(type, "ControllerTypeName", "controllerType");
            xao.AppendElementAttributeOverride(type, "ScreenConfig", "screenConfig");
            xao.AppendElementAttributeOverride(type, "ItemFilterDef", "ItemFilterDef");

            // Both entry types are listed so the serializer can tell them apart by element name:
            // FilterEntryGroup or FilterEntry. Setting IsNullable means a null entry is written
            // with xsi:nil instead of being dropped.
            var xaias = new List<XmlArrayItemAttribute>
                {
                    new XmlArrayItemAttribute("FilterEntryGroup", typeof(FilterEntryGroup)){IsNullable = true},
                    new XmlArrayItemAttribute("FilterEntry", typeof(FilterEntry)){IsNullable = true}
               };

            // The same item list serves the top-level filter list, wrapped in ArrayOfFilterEntry,
            // and each group's own FilterElements. A group can therefore hold entries and further
            // groups nested to any depth.
            xao.AppendArrayAttributeOverride(typeof(ItemFilterDef), "FilterElements", "ArrayOfFilterEntry", xaias);
            xao.AppendArrayAttributeOverride(typeof(Data.FilterEntryGroup), "FilterElements", "FilterElements", xaias);

            return xao;
        }
        #endregion
    }
}
