/*
 * Holds a numeric XPath value and converts other values to numbers using the invariant culture, so
 * 2.5 always prints as '2.5'.
 */
using System.Globalization;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class XNumberAbstractor : XObjectAbstractor
	{

		public XNumberAbstractor(double d)
		{
			this.Number = d;
		}

		public double Number { get; set; }

		public override string Name {
			get {
				return "";
			}
		}

		public override XObject Value {
			get {
				return new XText(Number.ToString(CultureInfo.InvariantCulture));
			}
		}

		public static XNumberAbstractor FromAbstractor (XObjectAbstractor a)
		{
			// if abstractor is a number abstractor, just return it directly
			if (a is XNumberAbstractor)
				return (XNumberAbstractor)a;
			XNumberAbstractor num = null;

			// Otherwise try to get a number out of what it represents
			double d;
			XObject v = a.Value;
			string s = v is XElement ? ((XElement)v).Value : v is XAttribute ? ((XAttribute)v).Value : v is XText ? ((XText)v).Value : v.ToString ();
			// NumberStyles.Float allows surrounding whitespace, a sign, a decimal point and an
			// exponent. So ' 1e3 ' gives 1000, while '1,000' or 'abc' leaves the result null.
			if (double.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				num = new XNumberAbstractor (d);
			}
			return num;
		}

		public override bool Equals (XObjectAbstractor other)
		{
			bool ret = false;
			if (other is XNumberAbstractor)
			{
				ret = ((XNumberAbstractor)other).Number == Number;
			} else
			{
				double d;
				// Text is parsed the same way, so 3 equals the text '3.0'. Other kinds, such as
				// attributes, are never equal to a number.
				if (other is XTextAbstractor)
				{
					if (double.TryParse (((XTextAbstractor)other).String.ToString (), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					{
						ret = d == Number;
					}
				}
			}
			return ret;
		}

		public override string ToString ()
		{
			return string.Format ("Number: {0}", Number);
		}

		public override bool ToBool ()
		{
			// Only positive numbers are true; 0, negatives and NaN are false.
			return Number > 0;
		}
	}
}
