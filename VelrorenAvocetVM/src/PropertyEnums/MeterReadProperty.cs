/*
 * String keys for seven meter read properties; shortened forms include DIFF_PRESS, FLW_GAS_DENS,
 * PRESS and TEMP.
 */
namespace Velroren.AvocetVM.PropertyEnums
{
	public class MeterReadProperty
	{
		public const string Coefficient = "COEFFICIENT";
		public const string DiffPress = "DIFF_PRESS";
		public const string FlowingGasDensity = "FLW_GAS_DENS";
		public const string MassRate = "MASS_RATE";
		public const string Press = "PRESS";
		public const string Temp = "TEMP";
		public const string ZFactor = "ZFACTOR";
	}
}
