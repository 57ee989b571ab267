/*
 * Defines one-variable polynomials of degrees 2 to 5 and a two-variable quadratic as calculator
 * templates. Each constructor passes Initialize a name, a formula string, the coefficient names
 * and the variable names. Each Calculate then looks up those same names in the given collections,
 * so the strings in both places must match.
 */
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Functions
{
    public class Polynom2 : CalculatorTemplateBase
    {
		public Polynom2()
		{
            Initialize("Polynom 2nd degree", "y=a*x^2+b*x+c",
				new string[] { "a", "b", "c" },
				new string[] { "x" });
		}

		public override double? Calculate(CalculatorCoefficientCollection c, CalculatorVariableCollection v)
		{
			CalculatorVariable p1 = v["x"];

			// Squares x by multiplying it twice rather than calling MathUtils.Pow; for example
			// a=1, b=-3, c=2 at x=2 gives 4-6+2=0.
			return (c["a"] * p1 * p1) + (c["b"] * p1) + c["c"];
		}
    }

    public class Polynom2Var2 : CalculatorTemplateBase
    {
        public Polynom2Var2()
		{
            Initialize("2 variable Polynom, 2nd degree", "y=a*x^2+b*x+c*z^2+d*z+e",
				new string[] { "a", "b", "c", "d", "e" },
				new string[] { "x", "z" });
		}

		public override double? Calculate(CalculatorCoefficientCollection c, CalculatorVariableCollection v)
		{
			CalculatorVariable p1 = v["x"];
			CalculatorVariable p2 = v["z"];

			// The x and z parts are separate quadratics that share the single constant e and have
			// no x*z cross term; for example a=c=1 with the rest 0, x=3 and z=4 gives 9+16=25.
			return (c["a"] * p1 * p1) + (c["b"] * p1) + (c["c"] * p2 * p2) + (c["d"] * p2) + c["e"];
		}
    }

    public class Polynom3 : CalculatorTemplateBase
    {
		public Polynom3()
		{
            Initialize("Polynom 3rd degree", "y=a*x^3+b*x^2+c*x+d",
				new string[] { "a", "b", "c", "d" },
				new string[] { "x" });
		}

		public override double? Calculate(CalculatorCoefficientCollection c, CalculatorVariableCollection v)
		{
			CalculatorVariable p1 = v["x"];

			return (c["a"] * MathUtils.Pow(p1, 3)) + (c["b"] * MathUtils.Pow(p1, 2)) + (c["c"] * p1) + c["d"];
		}
    }

    public class Polynom4 : CalculatorTemplateBase
    {
		public Polynom4()
		{
            Initialize("Polynom 4th degree", "y=a*x^4+b*x^3+c*x^2+d*x+e",
				new string[] { "a", "b", "c", "d", "e" },
				new string[] { "x" });
		}

		public override double? Calculate(CalculatorCoefficientCollection c, CalculatorVariableCollection v)
		{
			CalculatorVariable p1 = v["x"];

			return (c["a"] * MathUtils.Pow(p1, 4)) + (c["b"] * MathUtils.Pow(p1, 3)) + (c["c"] * MathUtils.Pow(p1, 2)) + (c["d"] * p1) + c["e"];
		}
    }

    public class Polynom5 : CalculatorTemplateBase
    {
		public Polynom5()
		{
            Initialize("Polynom 5th degree", "y=a*x^5+b*x^4+c*x^3+d*x^2+e*x+f",
				new string[] { "a", "b", "c", "d", "e", "f" },
				new string[] { "x" });
		}

		public override double? Calculate(CalculatorCoefficientCollection c, CalculatorVariableCollection v)
		{
			CalculatorVariable p1 = v["x"];

			// Coefficients run from the highest power down, so a multiplies x^5 and f is the
			// constant term, unlike Polynom13 where the index matches the power.
			return (c["a"] * MathUtils.Pow(p1, 5)) + (c["b"] * MathUtils.Pow(p1, 4)) + (c["c"] * MathUtils.Pow(p1, 3)) + (c["d"] * MathUtils.Pow(p1, 2)) + (c["e"] * p1) + c["f"];
		}
    }
}
