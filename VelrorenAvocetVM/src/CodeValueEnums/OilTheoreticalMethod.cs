/*
 * String codes for twelve oil theoretical methods, parallel to the gas set but with CGR codes in
 * place of GOR ones.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class OilTheoreticalMethod
	{
		public const string AvgTest = "AVG_TEST";
		public const string Estimate = "ESTIMATE";
		public const string CGR = "CGR";
		public const string CGRAlloc = "CGR_ALLOC";
		public const string FixedRate = "FIXED_RATE";
		public const string LastTest = "LAST_TEST";
		/// <summary>
		/// Measured is stored as METER.
		/// </summary>
		public const string Measured = "METER";
		public const string None = "NONE";
		public const string Polynom = "POLYNOM";
		public const string PolynomCGR = "POLYNOM_CGR";
		public const string TestAndAnalysis = "TEST_AND_ANALYSIS";
		public const string ValidTest = "VALID_TEST";
	}
}
