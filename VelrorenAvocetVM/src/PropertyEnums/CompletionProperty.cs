/*
 * String keys for six completion properties; several keys differ from their member names, such as
 * RecoveryMode as RECOVERY and PumpType as WELL_PUMP_TYPE.
 */
namespace Velroren.AvocetVM.PropertyEnums
{
	public class CompletionProperty
	{
		public const string Type = "TYPE";
		public const string Status = "STATUS";
		public const string RecoveryMode = "RECOVERY";
		public const string PumpType = "WELL_PUMP_TYPE";
		public const string InjectionZoneCount = "INJ_ZONE_CNT";
		public const string IsInChemicalInjectionArea = "CHEM_INJ_AREA";
	}
}
