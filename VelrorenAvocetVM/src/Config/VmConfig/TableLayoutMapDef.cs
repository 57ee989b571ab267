/*
 * Describes a layout map whose child controls live in one list. Code reaches that list through
 * TableLayoutControls, and the XML serializer reaches it through the TableLayoutControlsForXml
 * array. XmlClone copies the base state through CopyForXmlClone and clones the controls only when
 * deep is set. AppendXmlAttributeOverrides first registers the base map and control overrides,
 * then maps the array to repeated "TableLayoutControl" elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
   /// <summary>
   /// A "TableLayoutMap" element with its "TableLayoutControl" children.
   /// </summary>
   public class TableLayoutMapDef : LayoutMapDef
   {
      /// <summary>
      /// Both properties read this field, and the XML setter replaces it with a new list instead of
      /// filling it.
      /// </summary>
      private List<TableLayoutControlDef> _tableLayoutControls = new List<TableLayoutControlDef>();

      public TableLayoutMapDef()
      {

      }

      /// <summary>
      /// The controls are copied only on a deep clone.
      /// </summary>
      public override LayoutMapDef XmlClone(Boolean deep)
      {
         TableLayoutMapDef clone = new TableLayoutMapDef();

         clone.CopyForXmlClone(this, deep);

         if (deep)
         {
            // A shallow clone keeps the empty list from the field initializer, so it never shares
            // this map's list.
            clone._tableLayoutControls = _tableLayoutControls.GetXmlClones(deep).ToList();
         }

         return clone;
      }

      public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         Type cType = typeof(TableLayoutMapDef);
         LayoutMapDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
         // Registering the control type's overrides here lets one XmlAttributeOverrides cover the
         // child elements as well.
         LayoutControlDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         XUtils.AppendElementAttributeOverride(xao, cType, "TableLayoutControlsForXml", "TableLayoutControl");

         return xao;
      }

      /// <summary>
      /// The serializer skips this list, and the array property below carries the children instead.
      /// </summary>
      [XmlIgnore]
      public List<TableLayoutControlDef> TableLayoutControls
      {
         get { return _tableLayoutControls; }
      }

      /// <summary>
      /// Returns null when empty, so no "TableLayoutControl" elements are written.
      /// </summary>
      public TableLayoutControlDef[] TableLayoutControlsForXml
      {
         // ToArray returns a copy, so edits to the returned array do not reach the list.
         get { return (_tableLayoutControls.Count <= 0) ? null : _tableLayoutControls.ToArray(); }
         set { _tableLayoutControls = MiscUtils.ToList<TableLayoutControlDef>(value); }
      }
   }
}
