/*
 * Three tank type codes: production, product and chemical.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TankType
	{
		public const string Production = "PRODUCTION";
		public const string Product = "PRODUCT";
		public const string Chemical = "CHEMICAL";
	}
}
