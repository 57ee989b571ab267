/*
 * Fixed string codes for three materials, exposed as compile-time constants.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class AgaMaterial
	{
		public const string CarbonSteel = "CARB_STEEL";
		public const string Monel = "MONEL";
		public const string StainlessSteel = "STAIN_STEEL";
	}
}
