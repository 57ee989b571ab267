/*
 * Adds a typed XmlClone to LayoutControlDef: it creates a fresh ChildLayoutControlDef and lets the
 * inherited CopyForXmlClone fill it from this instance.
 */
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
    public class ChildLayoutControlDef : LayoutControlDef, IXmlCloneable<ChildLayoutControlDef>
    {
        public ChildLayoutControlDef()
        {
        }

        public new ChildLayoutControlDef XmlClone(bool deep)
        {
            var clone = new ChildLayoutControlDef();
            clone.CopyForXmlClone(this, deep);
            return clone;
        }
    }
}
