/*
 * Two ticket type codes: RECEIPT and DELIVERY.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TicketType
	{
		public const string Receipt = "RECEIPT";
		public const string Delivery = "DELIVERY";
	}
}
