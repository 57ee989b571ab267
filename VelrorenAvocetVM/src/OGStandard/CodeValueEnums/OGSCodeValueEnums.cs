using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.OGStandard.CodeValueEnums
{
	#region UtilsConstants

	/// <summary>
	/// Find code for codeTable: MEASUREMENT_METHOD
	/// </summary>
	public class MeasurementMethod
	{
		/// <summary>
		/// Values are the codes themselves, not display text.
		/// </summary>
		public const string Cumulative = "CUMULATIVE";
		public const string Manual = "MANUAL";
		public const string None = "NONE";
	}

	/// <summary>
	/// Find code for codeTable: CUMULATIVE_METHOD
	/// </summary>
	public class CumulativeMethod
	{		
		/// <summary>
		/// "MANUAL" and "NONE" also appear in MeasurementMethod, so a bare string does not show
		/// which code table it belongs to.
		/// </summary>
		public const string Calculated = "CALC";
		public const string Manual = "MANUAL";
		public const string None = "NONE";
	}

	#endregion
}
