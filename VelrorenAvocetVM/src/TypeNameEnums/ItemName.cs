/*
 * String codes for twenty-two item kinds, from wells and meters to screen and subtype references.
 */
namespace Velroren.AvocetVM.TypeNameEnums
{
	public class ItemName
	{
		public const string Battery = "BATTERY";
		public const string Bore = "BORE";
		public const string Company = "COMPANY";
		public const string Completion = "COMPLETION";
		public const string GasMeter = "GAS_METER";
		public const string LiquidMeter = "LIQUID_METER";
		public const string Network = "NETWORK";
		/// <summary>
		/// The four org unit levels differ only in their trailing digit, from ORG_UNIT1 to
		/// ORG_UNIT4.
		/// </summary>
		public const string OrgUnit1 = "ORG_UNIT1";
		public const string OrgUnit2 = "ORG_UNIT2";
		public const string OrgUnit3 = "ORG_UNIT3";
		public const string OrgUnit4 = "ORG_UNIT4";
		public const string Route = "ROUTE";
		public const string Scada = "SCADA";
		public const string Scenario = "SCENARIO";
		/// <summary>
		/// Reference members end in _REF, and ScreenConfigRef is shortened to SCREEN_CFG_REF.
		/// </summary>
		public const string ScreenConfigRef = "SCREEN_CFG_REF";
		public const string ScreenRef = "SCREEN_REF";
		public const string Stop = "STOP";
		public const string SubTypeRef = "SUBTYPE_REF";
		public const string System = "SYSTEM";
		public const string Tank = "TANK";
		public const string Well = "WELL";
		public const string Zone = "ZONE";
	}
}
