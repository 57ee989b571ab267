/*
 * Two string codes choosing the next or the previous run period.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class ProcessGroupRunPeriod
	{
		public const string Next = "NEXT";
		public const string Previous = "PREVIOUS";
	}
}
