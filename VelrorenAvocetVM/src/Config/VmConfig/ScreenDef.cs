/*
 * Defines one screen: its id, the assembly and type names that identify its implementation, a pane
 * group, and an optional nested internal configuration. The scalars serialize as an id attribute
 * and as child elements named assembly, type and paneGroup, and the nested configuration
 * serializes as a screenConfig element. XmlClone copies the strings directly and clones the nested
 * configuration only on a deep clone.
 */
using System;
using Velroren.AvocetVM.Utilities;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Config.VmConfig
{
   public class ScreenDef : VmConfigElementBase, IXmlCloneable<ScreenDef>
   {
      private String _id;
      private String _assemblyName;
      private String _className;
      private String _paneGroup;
      private ScreenInternalConfigDef _config;

      public ScreenDef()
      {
         
      }

      public String Id
      {
         get { return _id; }
         set { _id = value; }
      }

      public String AssemblyName
      {
         get { return _assemblyName; }
         set { _assemblyName = value; }
      }

      public String ClassName
      {
         get { return _className; }
         set { _className = value; }
      }

      public String PaneGroup
      {
         get { return _paneGroup; }
         set { _paneGroup = value; }
      }

      public ScreenInternalConfigDef Config
      {
         get { return _config; }
         set { _config = value; }
      }

      public ScreenDef XmlClone(Boolean deep)
      {
         ScreenDef clone = new ScreenDef
         {
            _id = _id,
            _assemblyName = _assemblyName,
            _className = _className,
            _paneGroup = _paneGroup
         };

         clone.CopyForXmlClone(this, deep);

         if (deep)
         {
            // Only a deep clone copies Config; a shallow clone leaves Config null rather than
            // sharing the original's instance.
            clone._config = _config.GetXmlCloneSafe(deep);
         }

         return clone;
      }

      public override String ToString()
      {
         // Returns the id, which is null when none was set.
         return Id;
      }

      public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         Type cType = typeof(ScreenDef);

         xao = VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         xao = ScreenInternalConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         XUtils.AppendAttributeAttributeOverride(xao, cType, "Id", "id");
         // Keeps OrigId under its own name as an attribute, beside id.
         XUtils.AppendAttributeAttributeOverride(xao, cType, "OrigId", "OrigId");
         XUtils.AppendElementAttributeOverride(xao, cType, "AssemblyName", "assembly");
         // The ClassName property is written as an element named type.
         XUtils.AppendElementAttributeOverride(xao, cType, "ClassName", "type");
         XUtils.AppendElementAttributeOverride(xao, cType, "PaneGroup", "paneGroup");
         XUtils.AppendElementAttributeOverride(xao, cType, "Config", "screenConfig");

         return xao;
      }
   }
}
