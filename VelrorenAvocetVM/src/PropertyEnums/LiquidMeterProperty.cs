/*
 * Two liquid meter property keys: TYPE and CUMULATIVE.
 */
namespace Velroren.AvocetVM.PropertyEnums
{
	public class LiquidMeterProperty
	{
		public const string Type = "TYPE";
		public const string Cumulative = "CUMULATIVE";
	}
}
