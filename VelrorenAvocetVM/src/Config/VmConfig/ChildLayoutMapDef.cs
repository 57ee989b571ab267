/*
 * Extends LayoutMapDef with a list of ChildLayoutControlDef entries. XmlClone copies the base part
 * through CopyForXmlClone and clones the child controls only for deep clones. An array property
 * exposes the list to XmlSerializer, and AppendXmlAttributeOverrides adds the base overrides
 * before naming each array item ChildLayoutControl.
 */
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	public class ChildLayoutMapDef : LayoutMapDef
	{
		private List<ChildLayoutControlDef> _childLayoutControls = new List<ChildLayoutControlDef>();

		public ChildLayoutMapDef()
		{
		}

		public override LayoutMapDef XmlClone(bool deep)
		{
			var clone = new ChildLayoutMapDef();
			clone.CopyForXmlClone(this, deep);
			if (deep)
			{
				// A shallow clone keeps the empty list from the field initializer, so it never
				// shares this instance's child controls.
				clone._childLayoutControls = DeepCloneableUtils.GetXmlClones(this._childLayoutControls, deep).ToList();
			}
			
			return clone;
		}

		[XmlIgnore]
        public List<ChildLayoutControlDef> ChildLayoutControls
        {
            get { return _childLayoutControls; }
        }

        public new ChildLayoutControlDef[] ChildLayoutControlsForXml
        {
            get
            {
                // Returning null for an empty list means XmlSerializer writes no
                // ChildLayoutControl elements at all.
                if (_childLayoutControls.Count <= 0)
                {
                    return null;
                }
                return _childLayoutControls.ToArray();
            }
            set { _childLayoutControls = MiscUtils.ToList(value); }
        }

		public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, System.Version formatVersion, bool isSerializing)
		{
		    var t = typeof(ChildLayoutMapDef);
		    LayoutMapDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
		    xao.AppendElementAttributeOverride(t, "ChildLayoutControlsForXml", "ChildLayoutControl");
		    return xao;
		}
	}
}
