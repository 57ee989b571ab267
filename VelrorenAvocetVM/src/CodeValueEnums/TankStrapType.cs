/*
 * Five strap type codes; the two strap kinds use the STRAP_ prefix followed by INCR or VOL.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TankStrapType
	{
		public const string None = "NONE";
		public const string Fixed = "FIXED";
		public const string IncrementStrap = "STRAP_INCR";
		public const string Percentage = "PERCENT";
		public const string VolumeStrap = "STRAP_VOL";
	}
}
