/*
 * Single-letter codes recording where a value came from; System uses X, not S, which belongs to
 * Scada.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class SourceType
	{
		public const string Acquisition = "A";
		public const string CarryForward = "C";
		public const string DataLoader = "L";
		public const string Scada = "S";
		public const string User = "U";
		public const string System = "X";
	}
}
