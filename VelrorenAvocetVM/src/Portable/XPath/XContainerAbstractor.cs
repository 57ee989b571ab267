/*
 * Wraps an element or a document so the evaluator can walk the tree. Children and descendants are
 * element nodes only. Siblings are the immediately adjacent node when it is an element. Ancestors
 * climb parent elements nearest first, excluding self and the document. Each step creates new
 * wrappers, which Equals treats as equal when they hold the same container reference.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class XContainerAbstractor : XObjectAbstractor
	{
		public XContainerAbstractor (XContainer node)
		{
			this.Container = node;
		}

		public XContainer Container { get; set; }

		public override string Name {
			get {
				XElement e = Container as XElement;
				if (null != e)
					return e.Name.ToString ();

				return "";
			}
		}

		public override XObject Value {
			get {
				return Container;
			}
		}

		#region Traverasal
		public override IEnumerable<XObjectAbstractor> GetAncestors ()
		{
			XElement el = Container.Parent;
			while (null != el)
			{
				yield return new XContainerAbstractor (el);
				el = el.Parent;
			}
		}

		public override IEnumerable<XObjectAbstractor> GetAttributes ()
		{
			XElement el = Container as XElement;
			if (null != el)
			{
				foreach (XAttribute a in el.Attributes ())
				{
					yield return new XAttributeAbstractor (a);
				}
			}
		}

		public override IEnumerable<XObjectAbstractor> GetChildren ()
		{
			foreach (XElement e in Container.Elements ())
			{
				yield return new XContainerAbstractor (e);
			}
		}

		public override IEnumerable<XObjectAbstractor> GetDescendants ()
		{
			foreach (XElement e in Container.Descendants ())
			{
				yield return new XContainerAbstractor (e);
			}
		}

		public override IEnumerable<XObjectAbstractor> GetNextSibling ()
		{
			// A text node between two elements means no sibling is returned.
			XElement e = Container.NextNode as XElement;
			if (null != e)
			{
				yield return new XContainerAbstractor (e);
			}
		}

		/// <summary>
		/// Walks forward in document order: the first child node, else the next sibling node, else
		/// the next node of the nearest ancestor that has one. A node that is not a container
		/// counts as absent. For &lt;a&gt;&lt;b&gt;&lt;c/&gt;&lt;/b&gt;&lt;d/&gt;&lt;/a&gt;,
		/// starting at b yields c, then d, and stops because a has no following node.
		/// </summary>
		public override IEnumerable<XObjectAbstractor> GetNext ()
		{
			XContainer el = this.Container;

			while(null != el)
			{
				XContainer next = el.FirstNode as XContainer;
				if (null == next)
					next = el.NextNode as XContainer; 
				if(null == next)
				{
					//down and out
					XElement parent_element  = el.Parent;

					// Climbs until an ancestor has a following node; reaching the root element
					// without finding one ends the walk.
					while(null!= parent_element && parent_element.NextNode == null)
					{
						parent_element = parent_element.Parent;
					}
					if (null != parent_element)
						next = parent_element.NextNode as XContainer;
				}
				if (null != next)
				{
					yield return new XContainerAbstractor (next);
					el = next;
				}
				else
				{
					break;
				}
			} 
		}

		public override IEnumerable<XObjectAbstractor> GetPreviousSibling ()
		{
			XElement e = Container.PreviousNode as XElement;
			if (null != e)
			{
				yield return new XContainerAbstractor (e);
			}
		}

		public override IEnumerable<XObjectAbstractor> GetParent ()
		{
			XElement e = Container.Parent;
			if (null != e)
			{
				yield return new XContainerAbstractor (e);
			}
		}

		public override IEnumerable<XObjectAbstractor> GetRoot ()
		{
			yield return new XDocumentAbstractor(Container.Document);
		}
		#endregion Traverasal

		#region Object
		public override bool Equals (XObjectAbstractor other)
		{
			bool ret = false;
			if (other is XContainerAbstractor)
			{
				ret = ((XContainerAbstractor)other).Container == Container;
			}
			return ret;
		}

		public override string ToString ()
		{
			return string.Format ("Node: Tag={0}", Container);
		}
		#endregion Object
	}
}
