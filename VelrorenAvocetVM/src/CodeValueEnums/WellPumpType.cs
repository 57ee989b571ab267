/*
 * Six well pump type codes; several values are shortened forms, such as PumpingJack as PUMPJACK
 * and RotaryScrew as ROTARY.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class WellPumpType
	{
		public const string NaturalFlow = "NATURAL";
		public const string Electrical = "ELECTRICAL";
		public const string PumpingJack = "PUMPJACK";
		public const string RotaryScrew = "ROTARY";
		public const string Plunger = "PLUNGER";
		public const string GasLift = "GAS_LIFT";
	}
}
