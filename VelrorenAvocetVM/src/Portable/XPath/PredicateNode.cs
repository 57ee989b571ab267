/*
 * Filters the results of Node by a bracketed Condition. A condition that evaluates to a number
 * with no context selects one node by position. Any other condition is evaluated once per node,
 * with that node as context, and the node is kept when the first result is truthy.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velroren.AvocetVM.Portable.XPath 
{
	public class PredicateNode : XPathNode
	{
		public PredicateNode ()
		{
		}

		public XPathNode Node {get;set;}
		public XPathNode Condition {get;set;}

		public override void Dump (int indent)
		{
			base.Dump (indent);
			DumpString (indent + 1, "Node:");
			Node.Dump (indent + 2);
			DumpString (indent + 1, "Condition:");
			Condition.Dump (indent + 2);
		}

		protected override IEnumerable<XObjectAbstractor> InnerGetRelevant (XObjectAbstractor context)
		{
			// Is it a [n]
			XNumberAbstractor index = Condition.GetRelevant (null).OfType<XNumberAbstractor> ().FirstOrDefault();
			IEnumerable<XObjectAbstractor> nodes = Node.GetRelevant (context);
			if (null != index)
			{
				// Position is 1-based and truncated: [2] and [2.7] both pick the second node. An
				// index of 0 or below, or past the end, yields nothing.
				XObjectAbstractor xn = nodes.ElementAtOrDefault ((int)index.Number - 1);
				if (null != xn)
				{
					yield return xn;
				}
			} else
			{
				foreach (XObjectAbstractor o in nodes)
				{
					XObjectAbstractor ret = Condition.GetRelevant (o).FirstOrDefault (); // We're just after on/off
					if (null != ret && ret.ToBool ())
					{
						yield return o;
					}
				}
			}
		}

	}
}
