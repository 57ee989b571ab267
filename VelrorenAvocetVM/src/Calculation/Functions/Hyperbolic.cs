namespace Velroren.AvocetVM.Calculation.Functions
{
	/// <summary>
	/// The calculator function: y=a+(b/x)
	/// </summary>
	public class Hyperbolic : CalculatorTemplateBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Hyperbolic"/> class.
		/// </summary>
		public Hyperbolic()
		{
			Initialize("Hyperbolic", "y=a+(b/x)", new string[] { "a", "b" }, new string[] { "x" });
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
			// Dividing by zero x would give infinity, so null is returned instead.
			if (var0.Value == 0)
			{
				return null; // indeterminate, so return null
			}
            // Example: a = 3, b = 4, x = 2 gives 3 + 2 = 5.
            return (double?)c["a"] + ((double?)c["b"] / (double?)var0);
		}

		#endregion

	}
}
