/*
 * String codes for seven lift types; FreeFlow is stored as FREE, and the others are upper-case
 * forms of their names.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class LiftType
	{
		public const string ESP = "ESP";
		public const string FreeFlow = "FREE";
		public const string Plunger = "PLUNGER";
		public const string Rod = "ROD";
		public const string GasLift = "GAS_LIFT";
		public const string PCP = "PCP";
		public const string JET = "JET";
	}
}
