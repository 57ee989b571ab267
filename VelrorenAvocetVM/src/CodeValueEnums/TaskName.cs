/*
 * Three allocation task codes for daily, monthly and hourly runs.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class TaskName
	{
		public const string DailyAllocation = "ALLOC_DAY";
		public const string MonthlyAllocation = "ALLOC_MTH";
		public const string HourlyAllocation = "ALLOC_HOUR";
	}
}
