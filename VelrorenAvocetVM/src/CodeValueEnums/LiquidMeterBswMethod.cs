/*
 * Three string codes for a liquid meter's BSW method: mass, none or volume.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class LiquidMeterBswMethod
	{
		public const string Mass = "MASS";
		public const string None = "NONE";
		public const string Volume = "VOL";
	}
}
