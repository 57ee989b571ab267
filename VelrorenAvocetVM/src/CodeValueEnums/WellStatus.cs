/*
 * Five well status codes, each the upper-case form of its member name.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class WellStatus
	{
		public const string Abandon = "ABANDON";
		public const string Producing = "PRODUCING";
		public const string ShutIn = "SHUT_IN";
		public const string Sold = "SOLD";
		public const string Suspended = "SUSPENDED";
	}
}
