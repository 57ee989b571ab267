/*
 * Holds an ordered list of references to screen configurations, serialized as repeated
 * screenConfig elements whose text is the referenced id. Code reads the list through
 * ScreenConfigReferences, which has no setter, while the serializer fills it through the array
 * twin. XmlClone copies the references only on a deep clone, and ToString gives a count for
 * display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
   public class ScreenConfigReferenceContainerDef : IXmlCloneable<ScreenConfigReferenceContainerDef>
   {
      private List<ScreenConfigReferenceDef> _screenConfigReferences = new List<ScreenConfigReferenceDef>();

      public ScreenConfigReferenceContainerDef()
      {
         
      }

      [XmlIgnore]
      public List<ScreenConfigReferenceDef> ScreenConfigReferences
      {
         get { return _screenConfigReferences; }
      }

      public ScreenConfigReferenceDef[] ScreenConfigReferencesForXml
      {
         // Null for an empty list, so no screenConfig element is written; on read, the setter
         // replaces the whole list.
         get { return (_screenConfigReferences.Count <= 0) ? null : _screenConfigReferences.ToArray(); }
         set { _screenConfigReferences = MiscUtils.ToList<ScreenConfigReferenceDef>(value); }
      }

      public ScreenConfigReferenceContainerDef XmlClone(Boolean deep)
      {
         ScreenConfigReferenceContainerDef clone = new ScreenConfigReferenceContainerDef();

         // There is no base state to copy, so with deep false the clone keeps the empty list from
         // its field initializer.
         if (deep)
         {
            clone._screenConfigReferences = _screenConfigReferences.GetXmlClones(deep).ToList();

         }

         return clone;
      }

      public override String ToString()
      {
         return String.Format("ScreenConfigReference Count: {0}", _screenConfigReferences.Count);
      }

      public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         Type cType = typeof(ScreenConfigReferenceContainerDef);
         ScreenConfigReferenceDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
         XUtils.AppendElementAttributeOverride(xao, cType, "ScreenConfigReferencesForXml", "screenConfig");

         return xao;
      }
   }
}
