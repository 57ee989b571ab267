/*
 * Two tap location codes stored in short form: DOWN and UP.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TapLocation
	{
		public const string Downstream = "DOWN";
		public const string Upstream = "UP";
	}
}
