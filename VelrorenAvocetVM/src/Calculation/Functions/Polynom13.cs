/*
 * Evaluates a 13th-degree polynomial in x: the constructor registers a name, a formula string,
 * coefficient names a0 to a13 and the variable x, and Calculate looks up those same names and sums
 * each coefficient times x raised to its index.
 */
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Functions
{
    public class Polynom13 : CalculatorTemplateBase
    {
        public Polynom13()
        {
            Initialize("Polynom 13th degree", "y=a0*+a1*x+a2*x^2+a3*x^3+a4*x^4+a5*x^5+a6*x^6+a7*x^7+a8*x^8+a9*x^9+a10*x^10+a11*x^11+a12*x^12+a13*x^13",
                new string[] { "a0", "a1", "a2", "a3", "a4", "a5", "a6", "a7", "a8", "a9", "a10", "a11", "a12", "a13" },
                new string[] { "x" });
        }

        public override double? Calculate(CalculatorCoefficientCollection c, CalculatorVariableCollection v)
        {
            CalculatorVariable p1 = v["x"];
            // Here a0 is the constant term, so with a0=1, a1=2, all other coefficients 0 and x=3
            // the result is 1+2*3=7.
            return (c["a0"] + (c["a1"] * p1) + (c["a2"] * MathUtils.Pow(p1, 2)) + (c["a3"] * MathUtils.Pow(p1, 3)) + (c["a4"] * MathUtils.Pow(p1, 4)) + (c["a5"] * MathUtils.Pow(p1, 5)) + (c["a6"] * MathUtils.Pow(p1, 6)) + (c["a7"] * MathUtils.Pow(p1, 7)) + (c["a8"] * MathUtils.Pow(p1, 8)) + (c["a9"] * MathUtils.Pow(p1, 9)) + (c["a10"] * MathUtils.Pow(p1, 10)) + (c["a11"] * MathUtils.Pow(p1, 11)) + (c["a12"] * MathUtils.Pow(p1, 12)) + (c["a13"] * MathUtils.Pow(p1, 13)));
        }
    }
}
