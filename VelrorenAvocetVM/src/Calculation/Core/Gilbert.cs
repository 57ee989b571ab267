/*
 * Applies the Gilbert choke relation in both directions: LiquidFlowRate_m3d computes constant ×
 * pressure × choke² / √GLR, and GilbertConstant solves the same relation for the constant. Both
 * compute in double and cast back to decimal?.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class Gilbert
    {
        #region LiquidFlowRate_m3d
        public decimal? LiquidFlowRate_m3d( decimal? choke_in64,
                                            decimal? press_kgcm2,
                                            decimal? GilbertConstant,
                                            decimal? glr_m3m3)
        {
            decimal? result = 0;

            // Returns null if any input is null, and 0 when GLR is zero or less. Example: constant
            // 10, pressure 100, choke 8 and GLR 4 give 10 × 100 × 64 / 2 = 32000.
            if (choke_in64 != null &&
                press_kgcm2 != null &&
                GilbertConstant != null &&
                glr_m3m3 != null)
            {
                if (glr_m3m3 > 0.0m)
                {
                    // The explicit double-to-decimal cast throws OverflowException when the result
                    // lies outside the decimal range.
                    result = (decimal?)((double)GilbertConstant.Value *
                        ((double)press_kgcm2.Value * Math.Pow((double)choke_in64.Value, 2)) / Math.Sqrt((double)glr_m3m3.Value)
                    );
                }
                else
                {
                    result = 0m;
                }
            }
            else
            {
                result = null;
            }

            return result;
        }
        #endregion

        #region GilbertConstant
        public decimal? GilbertConstant(decimal? glr_m3m3, decimal? press_kgcm3, decimal? choke_in64, decimal? liquid_flowrate_m3d)
        {
            // Lifted comparisons are false for null, so any null or non-positive choke, pressure
            // or GLR returns null. With rate 32000, GLR 4, pressure 100 and choke 8 the result is
            // 32000 × 2 / 6400 = 10.
            if (choke_in64 > 0 && press_kgcm3 > 0 && glr_m3m3 > 0 && liquid_flowrate_m3d != null)
            {
                return (decimal?)((double)liquid_flowrate_m3d.Value * (Math.Sqrt((double)glr_m3m3.Value) /
                        ((double)press_kgcm3.Value * Math.Pow((double)choke_in64.Value, 2)))
                    );
            }
            return null;
        }
        #endregion
    }
}
