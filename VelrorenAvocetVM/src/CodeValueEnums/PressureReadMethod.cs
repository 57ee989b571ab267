/*
 * String codes for six pressure read methods; the suffixes _A, _G and _PCT separate absolute,
 * gauge and percent variants.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class PressureReadMethod
	{
		public const string AverageRootAbsolute = "AVG_ROOT_A";
		public const string AverageRootGauge = "AVG_ROOT_G";
		public const string LinearAbsolute = "LINEAR_A";
		public const string LinearGauge = "LINEAR_G";
		public const string LinearPercent = "LINEAR_PCT";
		public const string None = "NONE";
	}
}
