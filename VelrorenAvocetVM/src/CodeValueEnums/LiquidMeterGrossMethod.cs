/*
 * String codes for six liquid meter gross methods, covering cumulative and indicated readings by
 * volume, mass or both.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class LiquidMeterGrossMethod
	{
		public const string AGA7 = "AGA7";
		public const string Cumulative = "CUMULATIVE";
		public const string CumulativeMass = "CUM_MASS";
		public const string IndicatedMass = "IND_MASS";
		public const string IndicatedVolume = "IND_VOL";
		public const string IndicatedVolumeAndMass = "IND_VOL_MASS";
	}
}
