using System;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// Conversion functions related to Barrels Oil Equivalent.
    /// </summary>
    public class BOEVolume
    {
        /// <summary>
        /// Convert MCF of natural gas to volume in BOE (approximation)
        /// </summary>
        /// <param name="gasMcf"></param>
        /// <returns></returns>
        public static decimal GasMcfToBOE(decimal gasMcf)
        {
            // Six MCF count as one BOE, so 12 MCF gives 2 BOE.
            return gasMcf / 6m;
        }

        /// <summary>
        /// Convert E3M3 (1,000 cubic meter) of natural gas to volume in BOE (approximation)
        /// </summary>
        /// <param name="gasE3M3"></param>
        /// <returns></returns>
        public static decimal GasE3M3ToBOE(decimal gasE3M3)
        {
            return _GasE3M3ToBOE(gasE3M3, 2);
        }

        /// <summary>
        /// Convert E3M3 (1,000 cubic meter) of natural gas to volume in BOE (approximation)
        /// </summary>
        /// <param name="gasE3M3"></param>
        /// <param name="convDecimals"></param>
        /// <returns></returns>
        public static decimal GasE3M3ToBOE(decimal gasE3M3, int convDecimals)
        {
            return _GasE3M3ToBOE(gasE3M3, convDecimals);
        }

        /// <summary>
        /// Converts E3M3 (1,000 cubic meter) of natural gas to volume in BOE with a conversion factor that is not rounded.
        /// </summary>
        /// <param name="gasE3M3"></param>
        /// <returns></returns>
        public static decimal GasE3M3ToBOEUnrounded(decimal gasE3M3)
        {
            return _GasE3M3ToBOE(gasE3M3, null);
        }

        /// <summary>
        /// A null scale leaves the factor unrounded, and any other value rounds the factor, never
        /// the result.
        /// </summary>
        private static decimal _GasE3M3ToBOE(decimal gasE3M3, int? conversionScale)
        {
            // With two decimals this rounds to 35.49, and unrounded it stays 35.49373, so results
            // from the rounded and unrounded overloads differ slightly.
            var unroundedConversionFactor = 35.49373m;
            decimal conversionFactor =
                conversionScale.HasValue ? Math.Round(unroundedConversionFactor, conversionScale.Value) : unroundedConversionFactor;

            // The factor converts E3M3 to MCF and dividing by 6 converts MCF to BOE, so 10 E3M3 at
            // the default factor 35.49 gives 354.9 / 6 = 59.15 BOE.
            return (gasE3M3 * conversionFactor) / 6m;
        }

        /// <summary>
        /// Convert volume of liquid from cubic meters to volume in BOE
        /// </summary>
        /// <param name="liqM3"></param>
        /// <returns></returns>
        public static decimal LiquidM3ToBOE(decimal liqM3)
        {
            //1 m3 = 6.29287 BOE
            return LiquidM3ToBOE(liqM3, 2);
        }

        /// <summary>
        /// Convert volume of liquid from cubic meters to volume in BOE
        /// </summary>
        /// <param name="liqM3"></param>
        /// <param name="convDecimals">Apply rounding of the single conversion factor</param>
        /// <returns></returns>
        public static decimal LiquidM3ToBOE(decimal liqM3, int convDecimals)
        {
            //1 m3 = 6.29287 BOE
            Decimal conversionFactor = (decimal)Math.Round(6.29287000, convDecimals);

            // Only the factor is rounded, so with two decimals 10 m3 gives 10 * 6.29 = 62.9 BOE.
            return liqM3 * conversionFactor;
        }
    }
}
