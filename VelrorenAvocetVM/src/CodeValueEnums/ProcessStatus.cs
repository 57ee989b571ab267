/*
 * Three process outcome codes; Cancel is stored as CANCELLED.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class ProcessStatus
	{
		public const string Ok = "OK";
		public const string Error = "ERROR";
		public const string Cancel = "CANCELLED";
	}
}
