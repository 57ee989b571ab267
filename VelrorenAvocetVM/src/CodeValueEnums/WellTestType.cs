/*
 * Three well test codes: pressure test, production test, and production test with analysis.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class WellTestType
	{
		public const string PressureTest = "PRESS_TEST";
		public const string ProductionTest = "PROD_TEST";
		public const string ProductionTestWAnalysis = "PROD_TEST_ANALYSIS";
	}
}
