/*
 * String codes for ten gas volume methods.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class GasVolumeMethod
	{
		public const string AGA3_85 = "AGA3_85";
		public const string AGA7 = "AGA7";
		public const string Chart = "CHART";
		public const string Cumulative = "CUMULATIVE";
		/// <summary>
		/// The _FLW and _MTR suffixes keep the flowing and meter variants distinct from the plain
		/// CUMULATIVE and MANUAL codes.
		/// </summary>
		public const string CumulativeFlowing = "CUMULATIVE_FLW";
		public const string Manual = "MANUAL";
		public const string ManualFlowing = "MANUAL_FLW";
		public const string ManualMeter = "MANUAL_MTR";
		public const string MassAndDensity = "MASS_DENS";
		public const string None = "NONE";
	}
}
