/*
 * Four string codes for a liquid meter's purpose; Disposal is stored as DISP.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class LiquidMeterPurpose
	{
		public const string Disposal = "DISP";
		public const string Check = "CHECK";
		public const string Production = "PRODUCTION";
		public const string Import = "IMPORT";
	}
}
