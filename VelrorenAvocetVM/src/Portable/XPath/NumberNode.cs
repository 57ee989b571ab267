/*
 * Holds a numeric literal and yields it as one number abstractor, whatever the context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class NumberNode : XPathNode
	{
		public double Number { get; set; }

		public NumberNode() { }

		public override void Dump(int indent)
		{
			base.Dump(indent);
			DumpString(indent + 1, "Number value:{0}", Number);
		}

		/// <summary>
		/// Parses with invariant culture, so "2.5" gives 2.5; unparsable text leaves Number at 0.
		/// </summary>
		public NumberNode(string s)
		{
			double value;
			Double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			this.Number = value;
		}

		protected override IEnumerable<XObjectAbstractor> InnerGetRelevant(XObjectAbstractor context)
		{
			yield return new XNumberAbstractor(this.Number);
		}
	}
}
