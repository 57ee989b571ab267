/*
 * Represents a string literal: whatever the context, it yields one XTextAbstractor wrapping the
 * stored XText, so operators and predicates see it as text.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Portable.XPath 
{
	public class StringNode : XPathNode
	{

		public XText String { get; set; }

		protected override IEnumerable<XObjectAbstractor> InnerGetRelevant (XObjectAbstractor context)
		{
			yield return new XTextAbstractor (String);
		}

		public override void Dump (int indent)
		{
			base.Dump (indent);
			DumpString (indent + 1, "String value:{0}",String);
		}

	}
}
