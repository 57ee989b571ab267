/*
 * Computes a gas compressibility factor from gas density, air density, temperature and pressure.
 * Calculate resets the output, validates the input into the output's messages and, only if no
 * warnings or errors were recorded, derives pseudo-reduced temperature and pressure from the
 * gas-to-air density ratio, runs a Newton-style solve on one variable, and writes the resulting
 * factor. The unit properties tell the input class which units to convert its values into.
 */
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Utilities;
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class GravityCorrelationCalc : ICalc<GravityCorrelationCalcInput, GravityCorrelationCalcOutput>
    {
        #region Constructors

        public GravityCorrelationCalc()
        {
        }

        #endregion

        #region Properties

        public string TempUom { get { return "degR"; } }
        public string PressureUom { get { return "psi"; } }
        public string DensityUom { get { return "lbm/ft3"; } }

        #endregion

        #region ICalc<GravityCorrelationCalcInput,GravityCorrelationCalcOutput> Members

        public void Calculate(GravityCorrelationCalcInput input, GravityCorrelationCalcOutput output)
        {
            output.ClearValues();
            output.AsOfDate = input.AsOfDate;

            input.Validate(output.Info);

            if (output.Info.IsValid)
            {
                //
                // Implements:
                //  Primary Inputs: relative gas density, temperature, and pressure
                //  Primary Outputs: Z factor
                // Step 1: Compute Pressure Ratio and Temperature Ratio
                // Step 2: Compute Z: compressibility
                //
                decimal rGas = input.GasDensity.Value / input.AirDensity.Value;
                decimal temp = input.Temp.Value;
                decimal press = input.Pressure.Value;
                decimal zfactor = 0.0m;
                decimal lastz = 0.0m;
                decimal Fz = 0.0m;
                decimal dFz = 0.0m;

                // With gravity 0.6, TprCalc's cubic gives about 352.68, so 600 degR yields tpr of
                // about 1.701; PprCalc gives 678, so 1000 psi yields ppr of about 1.475.
                decimal tpr = TprCalc(rGas, temp);
                decimal ppr = PprCalc(rGas, press);

                #region Berry's Z Correlation

                //
                // Berry's Z Correlation, Now solve for Z
                //
                //
                decimal A = 0.06423m;
                decimal B = 0.5353m * tpr - 0.6123m;
                decimal C = 0.3151m * tpr - 1.0467m - 0.5783m / ((decimal)Math.Pow((double)tpr, 2));
                decimal D = tpr;
                decimal E = 0.6816m / ((decimal)Math.Pow((double)tpr, 2));
                decimal F = 0.6845m;
                decimal G = 0.27m * ppr;

                // If the loop left this starting value unchanged, Zflow below would equal exactly
                // 1; for the example above it is about 0.234.
                zfactor = 0.27m * ppr / tpr;


                // lastz starts at 0, so the loop runs at least once for any starting value above
                // 0.0001; it has no iteration limit and exits only when one step moves the value
                // by 0.0001 or less.
                while (Math.Abs(zfactor - lastz) > 0.0001m)
                {
                    lastz = zfactor;

                    // Math.Pow and Math.Exp run in double and are cast back; a result outside the
                    // decimal range makes the cast throw OverflowException.
                    dFz = 6 * A * (decimal)Math.Pow((double)zfactor, 5) +
                          3 * B * (decimal)Math.Pow((double)zfactor, 2) +
                          2 * C * zfactor + D + ((E * (decimal)Math.Pow((double)zfactor, 2)) * (3 + F * (decimal)Math.Pow((double)zfactor, 2) * (3 - 2 * F * (decimal)Math.Pow((double)zfactor, 2))) * (decimal)Math.Exp((double)(-F * (decimal)Math.Pow((double)zfactor, 2))));

                    Fz = A * (decimal)Math.Pow((double)zfactor, 6) + B * (decimal)Math.Pow((double)zfactor, 3) + C * (decimal)Math.Pow((double)zfactor, 2) + D * zfactor + E * (decimal)Math.Pow((double)zfactor, 3) * (1 + F * (decimal)Math.Pow((double)zfactor, 2)) * (decimal)Math.Exp((double)(-F * (decimal)Math.Pow((double)zfactor, 2))) - G;

                    // Newton step: the value minus F divided by its derivative; a zero dFz throws
                    // DivideByZeroException.
                    zfactor = lastz - Fz / dFz;
                }

                // The solved variable is not Z itself; Z is recovered as 0.27 times ppr divided by
                // the value times tpr.
                decimal Zflow = 0.27m * ppr / (zfactor * tpr);

                #endregion
                //
                // Write Outputs
                //
                output.CompressibilityFactor = Zflow;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Pseudo-reduced temperature: temp divided by a cubic in gravity; the initial 0.1 is
        /// always overwritten.
        /// </summary>
        private decimal TprCalc(decimal gravity, decimal temp)
        {
            decimal pcal = 0.0m;
            decimal trec = 0.1m;

            // Calculate TPC (pseudo-critical temperature)
            pcal = -7.9254m * (decimal)Math.Pow((double)gravity, 3) - 44.543m * (decimal)Math.Pow((double)gravity,2) + 314.07m * gravity + 181.99m;
            trec = temp / pcal;
            return trec;

        }

        private decimal PprCalc(decimal gravity, decimal pressure)
        {
            decimal pcprs = 0.0m;
            decimal preds = 0.1m;

           pcprs = -140.0m * gravity + 762.0m;
            preds = pressure / pcprs;
            return preds;    
        }

        #endregion
    }
}
