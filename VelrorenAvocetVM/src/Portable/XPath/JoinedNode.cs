/*
 * Chains two XPath nodes as a path: each result of Left becomes the context for evaluating Right.
 * The Left and Right setters also make this node the Parent of whichever child is assigned.
 */
using System.Collections.Generic;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class JoinedNode : XPathNode
	{
		private XPathNode m_left;
		private XPathNode m_right;

		public override void Dump(int indent)
		{
			base.Dump(indent);
			DumpString(indent + 1, "Left:");
			Left.Dump(indent + 2);
			DumpString(indent + 1, "Right:");
			Right.Dump(indent + 2);
		}

		public XPathNode Right
		{
			get { return m_right; }
			set
			{
				m_right = value;
				m_right.Parent = this;
			}
		}

		public XPathNode Left
		{
			get { return m_left; }
			set
			{
				m_left = value;
				m_left.Parent = this;
			}
		}

		/// <summary>
		/// Works as a lazy nested loop. If Left gives two elements with three children each and
		/// Right is a child step, six items come out, grouped by left item in order.
		/// </summary>
		protected override IEnumerable<XObjectAbstractor> InnerGetRelevant(XObjectAbstractor context)
		{
			var leftResult = Left.GetRelevant(context);
			foreach (var leftValue in leftResult)
			{				
				foreach (var rightValue in Right.GetRelevant(leftValue))
				{					
					yield return rightValue;						
				}
			}
		}
	}
}
