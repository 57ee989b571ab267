/*
 * Runs a gross-method compressibility calculation. Calculate clears the output, copies the as-of
 * date and validates the input, then maps the method choice to an integer code. It packs five
 * component fractions into a positional array and passes them, with the temperatures and
 * pressures, to a shared CompressibilityFactorCalc. Depending on the return code and error text,
 * it either records an error and stops, or copies the resulting factors and densities into the
 * output as decimals.
 */
using System;
using System.Text;

namespace Velroren.AvocetVM.Calculation.Core
{
	/// <summary>
	/// Gross calculation
	/// </summary>
	public class AGA8GrossCalc : ICalc<AGA8GrossCalcInput, AGA8GrossCalcOutput>
	{
		#region ICalc Members

		/// <summary>
		/// Fixed unit codes exposed through ICalc; Calculate applies no unit conversion to the
		/// values it passes on.
		/// </summary>
		public string TempUom { get { return "K"; } }
		public string PressureUom { get { return "MPa"; } }
		public string DensityUom { get { return "kg/m3"; } }

		public string GravityUom { get { return "SpGrvG"; } }
		public string VolumeHeatContentUom { get { return "kJ/dm3"; } }

		/// <summary>
		/// One calculator instance per AGA8GrossCalc, reused by every Calculate call on it.
		/// </summary>
		private CompressibilityFactorCalc _internalCalc = new CompressibilityFactorCalc();

		/// <summary>
		/// Performs gross calculation.
		/// </summary>
		/// <param name="input">Component fractions, AnalysisTemp, AnalysisPress, AnalysisDensity, FlowingTemp, FlowingPress, BaseTemp, BasePress, StandardTemp, StandardPress.</param>
		/// <param name="output">FlowingCompressibility, FlowingDensity, BaseCompressibility, BaseDensity, StandardCompressibility, StandardDensity.</param>
		public void Calculate(AGA8GrossCalcInput input, AGA8GrossCalcOutput output)
		{
			// Clearing first means a failed call leaves no results from a previous call in the
			// output.
			output.ClearValues();
			output.AsOfDate = input.AsOfDate;
			input.Validate(output.Info);
			// Checked here because the fraction lookups below dereference ComponentFractions
			// without a null test.
			if (input.ComponentFractions == null)
				output.Info.AddError(new CalcError("Component fractions are not set."));

			// Any error from Validate or the null check skips the whole calculation.
			if (output.Info.IsValid)
			{
				// prepare input parameters for calculation
				int calcMethod = 0;
				// Any other enum value leaves the code at 0.
				switch (input.CalcMethod)
				{
					case AGA8GrossCalcMethod.HeatingValueAndCO2FracAndRelativeDensity:
						calcMethod = 1;
						break;

					case AGA8GrossCalcMethod.N2FracAndCO2FracAndRelativeDensity:
						calcMethod = 2;
						break;
				}

				// Positions are fixed: total hydrocarbon, N2, CO2, H2, then CO.
				double[] molFracArray = new double[5];
				molFracArray[0] = Convert.ToDouble(input.ComponentFractions.GetHydrocarbonFraction()); 
				molFracArray[1] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.N2]); 
				molFracArray[2] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.CO2]); 
				molFracArray[3] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.H2]);
				molFracArray[4] = Convert.ToDouble(input.ComponentFractions[ComponentMolecule.CO]); ;

				double cf = 0;
				double bcf = 0;
				double scf = 0;
				double gf = 0;
				double gb = 0;
				double gs = 0;
				double n2 = 0;
				double co2 = 0;
				double h2 = 0;
				double co = 0;
				// These are passed by ref, so the calculator may change them, but they are not
				// read afterwards.
				double stdtemp = Convert.ToDouble(input.StandardTemp.Value);
				double stdpress = Convert.ToDouble(input.StandardPress.Value);
				double volheatcontent = 0;
				// A missing heat content is sent as 0.
				if (input.VolumeHeatContent.HasValue == true)
					volheatcontent = Convert.ToDouble(input.VolumeHeatContent.Value);

				// clear the output exceptions
				System.Text.StringBuilder outErrStr = new System.Text.StringBuilder();
				System.Text.StringBuilder outWarnStr = new System.Text.StringBuilder();

				// After the flowing and base pairs, analysis temperature is passed three times and
				// analysis pressure twice.
				int retCode = _internalCalc.CalculateZFactorUsingGROSS(
					calcMethod,
					Convert.ToDouble(input.AnalysisDensity.Value),
					volheatcontent,

					molFracArray,

					// FlowingTemp, FlowingPress, BaseTemp, BasePress, AnalysisTemp, AnalysisPress,
					Convert.ToDouble(input.FlowingTemp.Value),				
					Convert.ToDouble(input.FlowingPress.Value),
					Convert.ToDouble(input.BaseTemp.Value),					
					Convert.ToDouble(input.BasePress.Value),				
					Convert.ToDouble(input.AnalysisTemp.Value),			
					Convert.ToDouble(input.AnalysisPress.Value),
					
					Convert.ToDouble(input.AnalysisTemp.Value),				
					Convert.ToDouble(input.AnalysisPress.Value),
				
					Convert.ToDouble(input.AnalysisTemp.Value),

					// Standard Temp and Standard Pres
					ref stdtemp,
					ref stdpress,

					// out parameters
					ref cf,				// CompressibilityFactor
					ref bcf,			// BaseCompressibilityFactor
					ref scf,			// StandardCompressibilityFactor
					ref gf,				// Gravity
					ref gb,				// BaseGravity
					ref gs,				// StandardGravity
					ref n2,
					ref co2,
					ref h2,
					ref co,
				
					// Warnings and errors
					ref outErrStr,
					ref outWarnStr);

				// A positive code with error text aborts, leaving only AsOfDate set. With no error
				// text, the warning text is kept as info and results are still copied. A code of
				// zero or less goes straight to the copy.
				if (retCode > 0)
				{
					if (outErrStr.Length > 0)
					{
						output.Info.AddError(new CalcError(outErrStr.ToString()));
						return;
					}
					else
						output.Info.AddInfo(new CalcInfo(outWarnStr.ToString()));
				}

				// Convert.ToDecimal throws OverflowException for NaN, infinity or out-of-range
				// doubles.
				output.FlowingCompressibility = Convert.ToDecimal(cf);
				output.BaseCompressibility = Convert.ToDecimal(bcf);
				output.StandardCompressibility = Convert.ToDecimal(scf);
				// The gravity results gf, gb and gs fill the three density outputs.
				output.FlowingDensity = Convert.ToDecimal(gf);
				output.BaseDensity = Convert.ToDecimal(gb);
				output.StandardDensity = Convert.ToDecimal(gs);
			}
		}

		#endregion
	}
}
