/*
 * Evaluates the straight line y=a*x+b from coefficients a and b and the variable x it registers
 * with Initialize.
 */
namespace Velroren.AvocetVM.Calculation.Functions
{
	public class Linear : CalculatorTemplateBase
	{
		public Linear()
		{
			Initialize("Linear", "y=a*x+b", new string[] { "a", "b" }, new string[] { "x" });
		}

		#region ICalculatorTemplate Members

		public override double? Calculate(CalculatorCoefficientCollection c, CalculatorVariableCollection v)
		{
			CalculatorVariable var0 = v["x"];
			// Nullable arithmetic means any null operand gives null; a=2, x=3, b=1 gives 2*3+1=7.
			return (double?)c["a"] * (double?)var0 + (double?)c["b"];
		}

		#endregion

    }
}
