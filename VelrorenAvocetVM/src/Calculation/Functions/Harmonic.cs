namespace Velroren.AvocetVM.Calculation.Functions
{
	/// <summary>
	/// The calculator function: y=a/(1+b*x)
	/// </summary>
	public class Harmonic : CalculatorTemplateBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Harmonic"/> class.
		/// </summary>
		public Harmonic()
		{
			Initialize("Harmonic", "y=a/(1+b*x)", new string[] { "a", "b" }, new string[] { "x" });
		}

		#region ICalculatorTemplate Members

		/// <summary>
		/// Calculates the specified c.
		/// </summary>
		/// <param name="c">The c.</param>
		/// <param name="v">The v.</param>
		public override double? Calculate(CalculatorCoefficientCollection c, CalculatorVariableCollection v)
		{
			CalculatorVariable v0 = v["x"];
            // Example: b = -0.5 and x = 2 give a denominator of zero, so the result is null and no
            // division takes place.
            double? denominator = 1 + ((double?)c["b"] * v0.Value);

            if (denominator == 0)
            {
                return null; // denominator cannot be 0
            }
            // A null coefficient or x gives a null result.
            return (double?)c["a"] / (1 + ((double?)c["b"] * (double?)v0));
		}

		#endregion

    }
}
