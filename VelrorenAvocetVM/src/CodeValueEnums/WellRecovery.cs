/*
 * Five well recovery codes; the flood members are stored as WATER_FLOOD and CO2_FLOOD.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class WellRecovery
	{
		public const string Natural = "NATURAL";
		public const string SAGD = "SAGD";
		public const string WaterFlood = "WATER_FLOOD";
		public const string CO2Flood = "CO2_FLOOD";
		public const string Circulate = "CIRCULATE";
	}
}
