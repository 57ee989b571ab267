/*
 * Describes one screen configuration: an id plus zero or more type-screen entries, on top of the
 * settings inherited from CoreConfigDef. Like its container, it exposes the entries as a list for
 * code and as an array for XML. IsTypeScreenContainer reports whether any entries exist. Cloning
 * and override registration follow the same base-first order as the other definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
   public class ScreenConfigDef : CoreConfigDef, IXmlCloneable<ScreenConfigDef>
   {
      private String _id;
      private List<TypeScreenDef> _typeScreens = new List<TypeScreenDef>();

      public ScreenConfigDef()
      {
         
      }

      public String Id
      {
         get { return _id; }
         set { _id = value; }
      }

      [XmlIgnore]
      public Boolean IsTypeScreenContainer
      {
         // True once at least one typeScreen entry is present; a new instance starts with an empty
         // list and so gives false.
         get { return _typeScreens.Count > 0; }
      }

      [XmlIgnore]
      public List<TypeScreenDef> TypeScreens
      {
         get { return _typeScreens; }
         set { _typeScreens = MiscUtils.ToList<TypeScreenDef>(value); }
      }

      public TypeScreenDef[] TypeScreensForXml
      {
         get { return _typeScreens.Count <= 0 ? null : _typeScreens.ToArray(); }
         set { _typeScreens = MiscUtils.ToList<TypeScreenDef>(value); }
      }

      public ScreenConfigDef XmlClone(Boolean deep)
      {
         ScreenConfigDef clone = new ScreenConfigDef
         {
            _id = _id
         };

         clone.CopyForXmlClone(this, deep);

         if (deep)
         {
            clone._typeScreens = _typeScreens.GetXmlClones(deep).ToList();
         }

         return clone;
      }

      public override String ToString()
      {
         return _id;
      }

      public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         // The return values of these calls are not kept; the method hands back the same xao it
         // was given.
         CoreConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         TypeScreenDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);


         Type cType = typeof(ScreenConfigDef);
         XUtils.AppendAttributeAttributeOverride(xao, cType, "Id", "id");
         XUtils.AppendElementAttributeOverride(xao, cType, "TypeScreensForXml", "typeScreen");

         return xao;
      }

   }
}
