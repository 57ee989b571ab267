/*
 * Six well type codes; several values differ from the member names, such as Injector stored as
 * INJECTION and Producer as PRODUCTION.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class WellType
	{
		public const string Disposal = "DISPOSAL";
		public const string Injector = "INJECTION";
		public const string Observer = "OBSERVATION";
		public const string ProdInj = "PROD_INJ";
		public const string Producer = "PRODUCTION";
		public const string Source = "SOURCE";
	}
}
