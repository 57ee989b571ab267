/*
 * Holds a boolean XPath value. Comparison operators return the shared True and False instances.
 * Its Value is the text 'True' or 'False', which never parses as a number.
 */
using System.Xml.Linq;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class XBooleanAbstractor : XObjectAbstractor
	{

		public static readonly XBooleanAbstractor True = new XBooleanAbstractor(true);
		public static readonly XBooleanAbstractor False = new XBooleanAbstractor(false);

		public XBooleanAbstractor (bool value)
		{
			this.BoolValue = value;
		}

		public bool BoolValue { get; set; }

		public override string Name {
			get {
				return "";
			}
		}

		public override XObject Value {
			get {
				return new XText(BoolValue.ToString());
			}
		}

		public override bool ToBool ()
		{
			return BoolValue;
		}

		public static XBooleanAbstractor FromBool (bool b)
		{
			return b ? True : False;
		}
	}
}
