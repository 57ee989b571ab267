/*
 * String codes for five gas energy methods; VolumeHeat is stored as VOL_HEAT, not its full name.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class GasEnergyMethod
	{
		public const string Cumulative = "CUMULATIVE";
		public const string Manual = "MANUAL";
		public const string MassHeat = "MASS_HEAT";
		public const string None = "NONE";
		public const string VolumeHeat = "VOL_HEAT";
	}
}
