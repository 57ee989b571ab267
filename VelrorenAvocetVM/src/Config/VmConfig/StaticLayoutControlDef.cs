/*
 * A layout control definition with no members of its own; its XmlClone returns a new instance
 * carrying only the state that LayoutControlDef copies through CopyForXmlClone.
 */
using System;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
   public class StaticLayoutControlDef : LayoutControlDef, IXmlCloneable<StaticLayoutControlDef>
   {
      public StaticLayoutControlDef()
      {
         
      }

      public StaticLayoutControlDef XmlClone(Boolean deep)
      {
         StaticLayoutControlDef clone = new StaticLayoutControlDef();

         clone.CopyForXmlClone(this, deep);

         return clone;
      }

   }
}
