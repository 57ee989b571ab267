using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Functions
{
	/// <summary>
	/// The calculator function: y=a*log(x)+b
	/// </summary>
	public class Logarithmic : CalculatorTemplateBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Logarithmic"/> class.
		/// </summary>
		public Logarithmic()
		{
			Initialize("Logarithmic (natural)", "y=a*log(x)+b", new string[] { "a", "b" }, new string[] { "x" });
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
            // The natural logarithm is used; the result for x at or below zero depends on
            // MathUtils.Log.
            return (double?)c["a"] * MathUtils.Log((double?)var0) + (double?)c["b"];
		}

		#endregion
    }
}
