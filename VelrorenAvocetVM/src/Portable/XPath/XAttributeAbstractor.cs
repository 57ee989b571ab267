/*
 * Wraps one XAttribute so the XPath evaluator can navigate from it. Its siblings are the other
 * attributes of the same element, in their declared order. Its ancestors start at the owning
 * element and climb through XContainerAbstractor. Equality compares the wrapped attribute by
 * reference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class XAttributeAbstractor : XObjectAbstractor
	{
		public XAttribute Attribute { get; set; }

		public XAttributeAbstractor (XAttribute attribute)
		{
			this.Attribute = attribute;
		}

		public override string Name {
			get {
				return Attribute.Name.ToString();
			}
		
		}

		public override XObject Value {
			get {
				return Attribute;
			}
		}

		public override IEnumerable<XObjectAbstractor> GetAncestors ()
		{
			return new XContainerAbstractor(Attribute.Parent).GetAncestorsOrSelf();
		}

		public override IEnumerable<XObjectAbstractor> GetNextSibling ()
		{
			XElement parent = Attribute.Parent;
			if (null != parent)
			{
				// Copies the parent's attributes into a list so IndexOf can find this attribute's
				// position. For attributes a, b and c on one element, b's next sibling is c, and c
				// has none.
				var atts = new List<XAttribute>(parent.Attributes());
				int index = atts.IndexOf (Attribute);
				index++;
				if (index < atts.Count)
				{
					yield return new XAttributeAbstractor (atts [index]);
				}
			}
		}

		public override IEnumerable<XObjectAbstractor> GetNext ()
		{
			// Forward traversal from an attribute stops at the following attribute and does not
			// continue into the element's content.
			return GetNextSibling ();
		}
		public override IEnumerable<XObjectAbstractor> GetParent ()
		{
			yield return new XContainerAbstractor (Attribute.Parent);
		}

		public override IEnumerable<XObjectAbstractor> GetPreviousSibling ()
		{
			XElement parent = Attribute.Parent;
			if (null != parent)
			{
				var atts = new List<XAttribute>(parent.Attributes());
				int index = atts.IndexOf (Attribute);
				index--;
				if (index >= 0)
				{
					yield return new XAttributeAbstractor (atts [index]);
				}
			}
		}

		public override IEnumerable<XObjectAbstractor> GetRoot ()
		{
			yield return new XDocumentAbstractor(Attribute.Document);
		}

		public override bool Equals (XObjectAbstractor other)
		{
			bool ret = false;
			if (other is XAttributeAbstractor)
			{
				ret = ((XAttributeAbstractor)other).Attribute == Attribute;
			}
			return ret;
		}

		public override string ToString ()
		{
			return string.Format ("Attribute: {0}='{1}'", Attribute.Name, Attribute.Value);
		}
	}
}
