using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Functions
{
	/// <summary>
	/// The calculator function: y=a*log10(x)+b
	/// </summary>
    public class Log10 : CalculatorTemplateBase
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="Log10"/> class.
		/// </summary>
        public Log10()
        {
            Initialize("Logarithmic (10 base)", "y=a*log10(x)+b", new string[] { "a", "b" }, new string[] { "x" });
        }

		#region ICalculatorTemplate Members

		/// <summary>
		/// Calculates the specified c.
		/// </summary>
		/// <param name="c">The c.</param>
		/// <param name="v">The v.</param>
		public override double? Calculate(CalculatorCoefficientCollection c, CalculatorVariableCollection v)
        {
            CalculatorVariable var0 = v["x"];
            // The result for x at or below zero depends on MathUtils.Log10; a null x gives null.
            return (double?)c["a"] * MathUtils.Log10((double?)var0) + (double?)c["b"];
        }

        #endregion
    }
}
