/*
 * Four liquid meter type codes, reusing the same values as the first four GasMeterType codes.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class LiquidMeterType
	{
		public const string DirectEntry = "DE";
		public const string Orifice = "ORIFICE";
		public const string PositiveDisplacement = "PD";
		public const string Turbine = "TURBINE";
	}
}
