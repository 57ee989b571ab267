/*
 * String codes for eleven gas density methods; several values differ from their member names, so
 * stored data must match the values, not the names.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class GasDensityMethod
	{
		public const string AGA8Detailed = "AGA8-DT";
		public const string AGA8GrossHeatValue = "AGA8-GRS-HV";
		public const string AGA8GrossN2 = "AGA8-GRS-N2";
		public const string Analysis = "ANALYSIS";
		/// <summary>
		/// GravityCorrelation is stored as just GRAVITY.
		/// </summary>
		public const string GravityCorrelation = "GRAVITY";
		public const string ManualFlowing = "MANUAL_FLW";
		public const string ManualStandard = "MANUAL_STD";
		public const string Manual = "MANUAL";
		public const string MassAndVolume = "MASS_VOL";
		public const string None = "NONE";
		public const string RedlichKwong = "RK";
	}
}
