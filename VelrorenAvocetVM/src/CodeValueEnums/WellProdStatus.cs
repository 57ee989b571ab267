/*
 * Four well production status codes; PRODUCING also appears in WellStatus.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class WellProdStatus
	{
		public const string Idle = "IDLE";
		public const string Injecting = "INJECTING";
		public const string Producing = "PRODUCING";
		public const string Soaking = "SOAKING";
	}
}
