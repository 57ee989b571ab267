/*
 * Groups screen configurations under a config id with an optional extends value, and serializes
 * them as repeated screenConfig elements. Callers work with the ScreenConfigs list, while the XML
 * serializer goes through the array twin, which writes nothing when the list is empty. XmlClone
 * copies the scalars and base state, then clones each child only on a deep clone.
 * AppendXmlAttributeOverrides registers the base and child mappings before this type's own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
   public class ScreenConfigContainerDef : VmConfigElementBase, IXmlCloneable<ScreenConfigContainerDef>
   {
      private String _configId;
      private String _extends;
      private List<ScreenConfigDef> _screenConfigs = new List<ScreenConfigDef>();

      public ScreenConfigContainerDef()
      {
         
      }

      /// <summary>
      /// This is a linear scan by Id using ordinal string equality. It returns the first match, so
      /// entries with a duplicate id after the first are never found, and it returns null when
      /// nothing matches.
      /// </summary>
      public ScreenConfigDef GetScreenConfig(String id)
      {
         return _screenConfigs.FirstOrDefault(item => item.Id == id);
      }

      public String ConfigId
      {
         get { return _configId; }
         set { _configId = value; }
      }

      public String Extends
      {
         get { return _extends; }
         set { _extends = value; }
      }

      [XmlIgnore]
      public List<ScreenConfigDef> ScreenConfigs
      {
         get { return _screenConfigs; }
         set { _screenConfigs = MiscUtils.ToList<ScreenConfigDef>(value); }
      }

      public ScreenConfigDef[] ScreenConfigsForXml
      {
         // Returning null for an empty list keeps the serializer from writing any screenConfig
         // element.
         get { return _screenConfigs.Count <= 0 ? null : _screenConfigs.ToArray(); }
         set { _screenConfigs = MiscUtils.ToList<ScreenConfigDef>(value); }
      }

      public ScreenConfigContainerDef XmlClone(Boolean deep)
      {
         ScreenConfigContainerDef clone = new ScreenConfigContainerDef
         {
            _configId = _configId,
            _extends = _extends
         };

         clone.CopyForXmlClone(this, deep);

         if (deep)
         {
            clone._screenConfigs = _screenConfigs.GetXmlClones(deep).ToList();
         }
         return clone;
      }

      public void Sort()
      {
         // Reorders the list in place by Id, which also changes the order in which screenConfig
         // elements are written.
         _screenConfigs.Sort(item => item.Id);
      }

      public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         xao = VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         xao = ScreenConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         Type cType = typeof(ScreenConfigContainerDef);
         XUtils.AppendAttributeAttributeOverride(xao, cType, "ConfigId", "id");
         XUtils.AppendAttributeAttributeOverride(xao, cType, "Extends", "extends");
         XUtils.AppendElementAttributeOverride(xao, cType, "ScreenConfigsForXml", "screenConfig");

         return xao;
      }
   }
}
