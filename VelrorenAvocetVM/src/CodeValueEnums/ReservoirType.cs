/*
 * String codes for nine reservoir types, split by prefix into CONV_ and UNCONV_ groups.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class ReservoirType
	{
		public const string ConventionalDryGas = "CONV_DRY_GAS";
		public const string ConventionalGasCap = "CONV_GAS_CAP";
		public const string ConventionalOil = "CONV_OIL";
		/// <summary>
		/// Values are abbreviated and some are cut short, for example ConventionalRetroCond is
		/// CONV_RETRO_CON, so compare against the constant rather than a spelled-out name.
		/// </summary>
		public const string ConventionalRetroCond = "CONV_RETRO_CON";
		public const string UnconventionalCBM = "UNCONV_CBM";
		public const string UnconventionalHeavyOilContinuous = "UNCONV_HO_CONT";
		public const string UnconventionalHeavyOilCyclic = "UNCONV_HO_CYCL";
		public const string UnconventionalOilSand = "UNCONV_OIL_SAND";
		public const string UnconventionalShaleGas = "UNCONV_SHALE";
	}
}
