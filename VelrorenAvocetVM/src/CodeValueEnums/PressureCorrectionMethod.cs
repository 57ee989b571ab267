/*
 * Three string codes for pressure correction: API, ISO9770 or none.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class PressureCorrectionMethod
	{
		public const string API = "API";
		public const string ISO9770 = "ISO9770";
		public const string None = "NONE";
	}
}
