/*
 * Four tank ticket method codes, pairing direct entry or gauge with mass or volume.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TankTicketMethod
	{
		public const string DirectEntryMass = "DE_MASS";
		public const string DirectEntryVolume = "DE_VOL";
		public const string GaugeVolume = "GAUGE_VOL";
		public const string GaugeMass = "GAUGE_MASS";
	}
}
