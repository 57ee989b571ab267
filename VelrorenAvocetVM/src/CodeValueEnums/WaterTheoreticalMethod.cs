/*
 * String codes for sixteen water theoretical methods, sharing most base codes with the gas and oil
 * sets and adding WATER_CUT, WGR and WOR with _ALLOC forms, plus POLYNOM_BSW and POLYNOM_WGR.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class WaterTheoreticalMethod
	{
		public const string AvgTest = "AVG_TEST";
		public const string Estimate = "ESTIMATE";
		public const string FixedRate = "FIXED_RATE";
		public const string LastTest = "LAST_TEST";
		/// <summary>
		/// Measured is stored as METER, as in the gas and oil sets.
		/// </summary>
		public const string Measured = "METER";
		public const string None = "NONE";
		public const string Polynom = "POLYNOM";
		public const string PolynomBSW = "POLYNOM_BSW";
		public const string PolynomWGR = "POLYNOM_WGR";
		public const string TestAndAnalysis = "TEST_AND_ANALYSIS";
		public const string ValidTest = "VALID_TEST";
		public const string WaterCut = "WATER_CUT";
		public const string WGR = "WGR";
		public const string WOR = "WOR";
		public const string WGRAlloc = "WGR_ALLOC";
		public const string WORAlloc = "WOR_ALLOC";
	}
}
