/*
 * Two short ticket record type codes, T and TWI.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TicketRecordType
	{
		public const string NoOpenAndClose = "T";
		public const string WithOpenAndClose = "TWI";
	}
}
