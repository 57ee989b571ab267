/*
 * Four string codes choosing which API correction variant applies, or none.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class LiquidVolumeCorrectionMethod
	{
		public const string API = "API";
		public const string API_81 = "API_81";
		public const string API_2007 = "API_2007";
		public const string None = "NONE";
	}
}
