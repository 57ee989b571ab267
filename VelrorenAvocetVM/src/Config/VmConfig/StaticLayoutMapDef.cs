/*
 * A layout map that adds a list of static layout controls to the LayoutMapDef fields, serialized
 * as repeated StaticLayoutControl elements. XmlClone overrides the base version, so cloning
 * through a LayoutMapDef reference still returns this type, with its controls on a deep clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
   public class StaticLayoutMapDef : LayoutMapDef
   {
      private List<StaticLayoutControlDef> _staticLayoutControls = new List<StaticLayoutControlDef>();

      public StaticLayoutMapDef()
      {

      }

      public override LayoutMapDef XmlClone(Boolean deep)
      {
         StaticLayoutMapDef clone = new StaticLayoutMapDef();

         clone.CopyForXmlClone(this, deep);

         if (deep)
         {
            clone._staticLayoutControls = _staticLayoutControls.GetXmlClones(deep).ToList();
         }

         return clone;
      }

      public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         Type cType = typeof(StaticLayoutMapDef);
         // The base mappings go in first, and the value this call returns is not used.
         LayoutMapDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         XUtils.AppendElementAttributeOverride(xao, cType, "StaticLayoutControlsForXml", "StaticLayoutControl");

         return xao;
      }

      public StaticLayoutControlDef GetStaticLayoutControl(String id)
      {
         // Returns the first control whose Id matches by ordinal comparison, or null.
         return _staticLayoutControls.FirstOrDefault(item => item.Id == id);
      }

      [XmlIgnore]
      public List<StaticLayoutControlDef> StaticLayoutControls
      {
         get { return _staticLayoutControls; }
      }

      public StaticLayoutControlDef[] StaticLayoutControlsForXml
      {
         // Null for an empty list, so no StaticLayoutControl element is written; the setter
         // replaces the list wholesale.
         get { return (_staticLayoutControls.Count <= 0) ? null : _staticLayoutControls.ToArray(); }
         set { _staticLayoutControls = MiscUtils.ToList<StaticLayoutControlDef>(value); }
      }

  }
}
