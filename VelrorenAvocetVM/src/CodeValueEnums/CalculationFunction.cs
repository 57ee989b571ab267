/*
 * String codes for ten curve or fit function choices, each value prefixed WELL_.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class CalculationFunction
	{
		public const string Exponential = "WELL_EXP";
		public const string Harmonic = "WELL_HARMON";
		public const string Hyperbolic = "WELL_HYPER";
		public const string Linear = "WELL_LIN";
		public const string Logarithmic = "WELL_LOG";
		/// <summary>
		/// The polynomial codes end in their degree, so 2nd through 5th and 13th map to the
		/// suffixes _2 to _5 and _13.
		/// </summary>
		public const string Polynomial2nd = "WELL_POLY_2";
		public const string Polynomial3rd = "WELL_POLY_3";
		public const string Polynomial4th = "WELL_POLY_4";
		public const string Polynomial5th = "WELL_POLY_5";
		public const string Polynomial13th = "WELL_POLY_13";
	}
}
