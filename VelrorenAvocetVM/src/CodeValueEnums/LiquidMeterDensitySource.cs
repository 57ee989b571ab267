/*
 * Three string codes naming where a liquid meter's density comes from.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class LiquidMeterDensitySource
	{
		public const string Analysis = "ANALYSIS";
		public const string Manual = "MANUAL";
		public const string Meter = "METER";
	}
}
