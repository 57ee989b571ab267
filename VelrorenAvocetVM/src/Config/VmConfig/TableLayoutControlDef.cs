using System;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
   /// <summary>
   /// A layout control of a table layout map. It has no state beyond the base class.
   /// </summary>
   public class TableLayoutControlDef : LayoutControlDef, IXmlCloneable<TableLayoutControlDef>
   {
      public TableLayoutControlDef()
      {
         
      }

      public TableLayoutControlDef XmlClone(Boolean deep)
      {
         TableLayoutControlDef clone = new TableLayoutControlDef();

         clone.CopyForXmlClone(this, deep);

         return clone;
      }
   }
}
