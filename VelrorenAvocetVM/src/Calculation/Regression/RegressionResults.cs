/*
 * Carries the outcome of a regression: a validity flag, the fitted coefficients, named decimal
 * statistics and an error message, all set once in the constructor and exposed only through
 * getters.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Regression
{
	public class RegressionResults
	{
		private ReadOnlyList<CalculatorCoefficient> _coefficients;
		private bool _isValid;
		/// <summary>
		/// Keyed by statistic name, with decimal values.
		/// </summary>
		private ReadOnlyDictionary<string, decimal> _statistics;
		private string _errorMsg;

		#region Constructors

		public RegressionResults(bool isValid, IEnumerable<CalculatorCoefficient> coefficients,
			IEnumerable<KeyValuePair<string, decimal>> statistics, string errorMsg)
		{
			_isValid = isValid;
			_coefficients = ReadOnlyList.CreateSafe(coefficients);
			// Statistics go through ToDictionary before being wrapped, so this instance reads a
			// dictionary it built rather than the caller's sequence.
			_statistics = new ReadOnlyDictionary<string, decimal>(statistics.ToDictionary());
			_errorMsg = errorMsg;
		}

		#endregion Constructors

		#region Public Properties

		public ReadOnlyList<CalculatorCoefficient> Coefficients
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _coefficients; }
		}

		/// <summary>
		/// Stored exactly as passed; the constructor does not check it against the coefficients or
		/// the error message.
		/// </summary>
		public bool IsValid
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _isValid; }
		}

		public ReadOnlyDictionary<string, decimal> Statistics
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _statistics; }
		}

		public string ErrorMessage
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _errorMsg; }
		}

		#endregion Public Properties
	}
}
