/*
 * Wraps a whole XDocument as the top of the tree. Its children are the root element, its
 * descendants are every element, and its root is itself. Forward traversal yields the root element
 * followed by that element's GetNext walk. Two wrappers are equal when they hold the same document
 * reference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Portable.XPath
{
	class XDocumentAbstractor : XObjectAbstractor
	{
		public XDocumentAbstractor (XDocument doc)
		{
			this.Document = doc;
		}

		public XDocument Document { get; set; }

		public override string Name {
			get {
				return "";
			}
		}

		public override XObject Value {
			get {
				return Document;
			}
		}

		#region Traverasal
		public override IEnumerable<XObjectAbstractor> GetChildren ()
		{
			foreach (XElement e in Document.Elements ())
			{
				yield return new XContainerAbstractor (e);
			}
		}

		public override IEnumerable<XObjectAbstractor> GetDescendants ()
		{
			foreach (XElement e in Document.Descendants ())
			{
				yield return new XContainerAbstractor (e);
			}
		}

		public override IEnumerable<XObjectAbstractor> GetRoot ()
		{
			yield return this;
		}

		public override IEnumerable<XObjectAbstractor> GetNext ()
		{
			// A document with no root element yields nothing going forward.
			var el = GetChildren ().FirstOrDefault ();
			if (null != el)
			{
				yield return el;
				foreach (XObjectAbstractor next in el.GetNext())
				{
					yield return next;
				}
			}
		}

		public override bool Equals (XObjectAbstractor other)
		{
			bool ret = false;
			if (other is XDocumentAbstractor)
			{
				ret = ((XDocumentAbstractor)other).Document == Document;
			}
			return ret;
		}

		public override string ToString ()
		{
			return "Document";
		}
		#endregion Traverasal
	}
}
