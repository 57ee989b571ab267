/*
 * String codes for nine product kinds; every value is its member name in upper case, so CO2 and N2
 * stay as written.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class Product
	{
		public const string Condensate = "CONDENSATE";
		public const string Fluid = "FLUID";
		public const string Liquid = "LIQUID";
		public const string Oil = "OIL";
		public const string Water = "WATER";
		public const string Steam = "STEAM";
		public const string Gas = "GAS";
		public const string CO2 = "CO2";
		public const string N2 = "N2";
	}
}
