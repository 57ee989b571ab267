/*
 * Evaluates one XPath axis step. It picks the nodes related to the context according to Axis, then
 * narrows them to those matching Name. A null context, the Unknown axis, or any axis without a
 * case in the switch yields the empty array. Dump writes the step's three settings one level
 * deeper than the base output.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using XPathParser = CodePlex.XPathParser;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class AxisNode : XPathNode
	{
		public XPathParser.XPathAxis Axis { get; set; }
		public XPathNodeType NodeType { get; set; }
		public string Name { get; set; }

		public override void Dump(int indent)
		{
			base.Dump(indent);
			DumpString(indent + 1, "Axis: {0}", Axis);
			DumpString(indent + 1, "NodeType: {0}", NodeType);
			DumpString(indent + 1, "Name: {0}", Name);
		}

		protected override IEnumerable<XObjectAbstractor> InnerGetRelevant(XObjectAbstractor context)
		{
			if (context == null)
				return EmptyAbstractorArray;
			IEnumerable<XObjectAbstractor> result = null;
			// Each case asks the context for one kind of related set. For example, Child calls
			// GetChildren and Parent calls GetParent. Any enum value without a case here leaves
			// result null.
			switch (Axis)
			{
				case XPathParser.XPathAxis.Ancestor:
					result = context.GetAncestors();
					break;
				case XPathParser.XPathAxis.AncestorOrSelf:
					result = context.GetAncestorsOrSelf();
					break;
				case XPathParser.XPathAxis.Attribute:
					result = context.GetAttributes();
					break;
				case XPathParser.XPathAxis.Child:
					result = context.GetChildren();
					break;
				case XPathParser.XPathAxis.Descendant:
					result = context.GetDescendants();
					break;
				case XPathParser.XPathAxis.DescendantOrSelf:
					result = context.GetDescendantsOrSelf();
					break;
				case XPathParser.XPathAxis.FollowingSibling:
					result = context.GetNextSibling();
					break;
				case XPathParser.XPathAxis.Following:
					result = context.GetNext();
					break;
				case XPathParser.XPathAxis.Parent:
					result = context.GetParent();
					break;
				case XPathParser.XPathAxis.PrecedingSibling:
					result = context.GetPreviousSibling();
					break;
				case XPathParser.XPathAxis.Self:
					result = context.GetSelf();
					break;
				case XPathParser.XPathAxis.Root:
					result = context.GetRoot();
					break;
				case XPathParser.XPathAxis.Unknown:
					break;
			}
			// A null result becomes the shared empty array, so callers never get null back.
			if (result == null)
				return EmptyAbstractorArray;
			// The Name filter is applied after the axis for every axis, so the Name value here
			// shapes every step's result.
			return result.GetNamed(Name);
		}
	}
}
