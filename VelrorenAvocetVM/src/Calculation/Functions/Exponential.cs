using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Functions
{
	/// <summary>
	/// The calculator function: y=a*e^(b*x)
	/// </summary>
	public class Exponential : CalculatorTemplateBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Exponential"/> class.
		/// </summary>
		public Exponential()
		{
			Initialize("Exponential", "y=a*exp(b*x)", new string[] { "a", "b" }, new string[] { "x" });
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
			// A null coefficient or variable gives a null result, because nullable arithmetic
			// passes nulls along.
			return (double?)c["a"] * MathUtils.Exp((double?)c["b"] * (double?)var0);
		}

		#endregion

    }
}
