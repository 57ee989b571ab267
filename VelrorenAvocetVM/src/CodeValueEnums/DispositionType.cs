/*
 * String codes for ten disposition kinds; every value is its member name in upper case, NONE
 * included, so callers can compare raw codes directly.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class DispositionType
	{
		public const string Disposal = "DISPOSAL";
		public const string Flare = "FLARE";
		public const string Fuel = "FUEL";
		public const string Injection = "INJECTION";
		public const string None = "NONE";
		public const string Purchase = "PURCHASE";
		public const string Sales = "SALES";
		public const string Shrink = "SHRINK";
		public const string Transfer = "TRANSFER";
		public const string Vent = "VENT";
	}
}
