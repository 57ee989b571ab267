/*
 * String codes for six liquid meter density methods; the flowing and observed manual variants use
 * MANUAL_FLW and MANUAL_OBS.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class LiquidMeterDensityMethod
	{
		public const string Analysis = "ANALYSIS";
		public const string Manual = "MANUAL";
		public const string ManualFlowing = "MANUAL_FLW";
		public const string ManualObserved = "MANUAL_OBS";
		public const string Default = "DEFAULT";
		public const string None = "NONE";
	}
}
