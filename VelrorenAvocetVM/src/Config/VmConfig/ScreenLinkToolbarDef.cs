/*
 * Links a screen id to a toolbar definition, on top of the base-class fields. The id is written as
 * an attribute named type and the toolbar as a nested toolbar element. XmlClone copies the id and
 * base state, and clones the toolbar only on a deep clone.
 */
using System;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.Config.VmConfig
{
   public class ScreenLinkToolbarDef : VmConfigElementBase, IXmlCloneable<ScreenLinkToolbarDef>
   {
      private String _id;
      private ToolbarDef _toolbar;

      public ScreenLinkToolbarDef()
      {
         
      }

      public String Id
      {
         get { return _id; }
         set { _id = value; }
      }

      public ToolbarDef Toolbar
      {
         get { return _toolbar; }
         set { _toolbar = value; }
      }

      public ScreenLinkToolbarDef XmlClone(Boolean deep)
      {
         ScreenLinkToolbarDef clone = new ScreenLinkToolbarDef
         {
            _id = _id
         };

         clone.CopyForXmlClone(this, deep);

         if (deep)
         {
            // A shallow clone leaves Toolbar null instead of sharing the original's instance.
            clone._toolbar = _toolbar.GetXmlCloneSafe(deep);
         }

         return clone;
      }

      public override string ToString()
      {
         return Id;
      }

      public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
      {
         Type cType = typeof(ScreenLinkToolbarDef);

         VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         ToolbarDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

         // The Id property serializes under the attribute name type, not id, so XML must use type
         // to set it.
         XUtils.AppendAttributeAttributeOverride(xao, cType, "Id", "type");
         XUtils.AppendAttributeAttributeOverride(xao, cType, "OrigId", "OrigId");
         XUtils.AppendElementAttributeOverride(xao, cType, "Toolbar", "toolbar");

         return xao;
      }
   }
}
