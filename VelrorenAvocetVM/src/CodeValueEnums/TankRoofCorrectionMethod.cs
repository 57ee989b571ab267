/*
 * Three roof correction codes; DensityDifference is stored as DENS_DIFF.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TankRoofCorrectionMethod
	{
		public const string RoofWeight = "ROOF_WEIGHT";
		public const string DensityDifference = "DENS_DIFF";
		public const string None = "NONE";
	}
}
