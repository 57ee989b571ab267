/*
 * String codes for five tank density sources; ManualObserved is stored as MANUAL_OBS.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TankDensitySource
	{
		public const string Analysis = "ANALYSIS";
		public const string Manual = "MANUAL";
		public const string ManualObserved = "MANUAL_OBS";
		public const string Default = "DEFAULT";
		public const string None = "NONE";
	}
}
