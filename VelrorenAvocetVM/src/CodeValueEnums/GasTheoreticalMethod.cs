/*
 * String codes for twelve gas theoretical methods, most of them mirrored in the oil and water
 * method classes.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class GasTheoreticalMethod
	{
		public const string AvgTest = "AVG_TEST";
		public const string Estimate = "ESTIMATE";
		public const string FixedRate = "FIXED_RATE";
		public const string GOR = "GOR";
		public const string GORAlloc = "GOR_ALLOC";
		public const string LastTest = "LAST_TEST";
		/// <summary>
		/// Measured is stored as METER, the same code the oil and water classes use for their
		/// Measured member.
		/// </summary>
		public const string Measured = "METER";
		public const string None = "NONE";
		public const string Polynom = "POLYNOM";
		public const string PolynomGOR = "POLYNOM_GOR";
		public const string TestAndAnalysis = "TEST_AND_ANALYSIS";
		public const string ValidTest = "VALID_TEST";
	}
}
