/*
 * String codes naming five allocation bases; each constant's value equals its member name in upper
 * case.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class AllocationMethod
	{
		public const string Volume = "VOLUME";
		public const string Mass = "MASS";
		public const string Energy = "ENERGY";
		public const string Component = "COMPONENT";
		public const string Product = "PRODUCT";
	}
}
