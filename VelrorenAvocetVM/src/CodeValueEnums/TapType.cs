/*
 * Four tap type codes; DAndDOver2 is stored as DANDDOVER2.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TapType
	{
		public const string Flange = "FLANGE";
		public const string Pipe = "PIPE";
		public const string Corner = "CORNER";
		public const string DAndDOver2 = "DANDDOVER2";
	}
}
