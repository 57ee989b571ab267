/*
 * Collects screen definitions and serializes them as repeated screen elements beneath the
 * base-class fields. GetScreen looks a screen up by id, Sort reorders the list by id, and XmlClone
 * copies base state and, on a deep clone, each screen. AppendXmlAttributeOverrides registers the
 * base and ScreenDef mappings before its own, so nested screens take their names from the same
 * override set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
   public class ScreenContainerDef : VmConfigElementBase, IXmlCloneable<ScreenContainerDef>
   {
      private List<ScreenDef> _screens = new List<ScreenDef>();

      public ScreenContainerDef()
      {
         
      }

      public ScreenDef GetScreen(String id)
      {
         // Returns the first screen whose Id matches by ordinal comparison, or null; a duplicate
         // after the first is never returned.
         return _screens.FirstOrDefault(item => item.Id == id);
      }

      [XmlIgnore]
      public List<ScreenDef> Screens
      {
         get { return _screens; }
         set { _screens = MiscUtils.ToList<ScreenDef>(value); }
      }

      public ScreenDef[] ScreensForXml
      {
         // An empty list serializes as no screen elements at all.
         get { return _screens.Count <= 0 ? null : _screens.ToArray(); }
         set { _screens = MiscUtils.ToList<ScreenDef>(value); }
      }

      public void Sort()
      {
         _screens.Sort(item => item.Id);
      }

      public ScreenContainerDef XmlClone(Boolean deep)
      {
         ScreenContainerDef clone = new ScreenContainerDef();

         clone.CopyForXmlClone(this, deep);

         if (deep)
         {
            clone._screens = _screens.GetXmlClones(deep).ToList();
         }
         return clone;
      }

      public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         Type cType = typeof(ScreenContainerDef);

         xao = VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         xao = ScreenDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
         
         XUtils.AppendElementAttributeOverride(xao, cType, "ScreensForXml", "screen");
         
         return xao;
      }
   }
}
