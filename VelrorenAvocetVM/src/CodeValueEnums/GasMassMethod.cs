/*
 * String codes for eight gas mass methods.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class GasMassMethod
	{
		/// <summary>
		/// The member is named AGA390, but its stored code is just AGA3.
		/// </summary>
		public const string AGA390 = "AGA3";
		public const string ChokedFlow = "CHOKE_FL";
		public const string Cumulative = "CUMULATIVE";
		public const string ISO5167 = "ISO5167";
		public const string Manual = "MANUAL";
		public const string None = "NONE";
		public const string ConeFlow = "CONE_FL";
		public const string VolumeAndDensity = "VOL_DENS";
	}
}
