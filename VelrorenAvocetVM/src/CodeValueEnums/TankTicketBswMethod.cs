/*
 * Two ticket BSW method codes: WATER or BSW.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TankTicketBswMethod
	{
		public const string Water = "WATER";
		public const string BSW = "BSW";
	}
}
