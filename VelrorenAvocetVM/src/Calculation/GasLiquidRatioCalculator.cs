/*
 * Derives gas-oil and gas-liquid ratios on one DataRow, or fills in a missing volume from a known
 * ratio. Calculate runs the same core routine twice: first with the oil volume and GOR columns,
 * then with the liquid volume and GLR columns. Both passes share the gas volume column and read
 * the row afresh, so a gas volume written by the first pass can feed the second. Every value is
 * converted to m3 or m3/m3 before the arithmetic and back to the column's own unit before it is
 * written.
 */
using System;
using System.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    public class GasLiquidRatioCalculator
    {
        /// <summary>
        /// Column names and property definitions are paired, and each column's unit comes from the
        /// Uom of its matching definition.
        /// </summary>
        string _oilVolColumn;
        string _liquidVolColumn;
        string _gasVolColumn;
        string _gorColumn;
        string _glrColumn;
        ItemPropertyDef _liquidProp;
        ItemPropertyDef _oilProp;
        ItemPropertyDef _gasProp;
        ItemPropertyDef _gorProp;
        ItemPropertyDef _glrProp;

        /// <summary>
        /// Hidden, so an instance can only be built with every column and definition supplied
        /// through the public constructor.
        /// </summary>
        private GasLiquidRatioCalculator()
        {
        }

        public GasLiquidRatioCalculator(string liquidVolColumn, string oilVolColumn, string gasVolColumn, string gorColumn, string glrColumn, ItemPropertyDef liquidProp, ItemPropertyDef oilProp, ItemPropertyDef gasProp, ItemPropertyDef gorProp, ItemPropertyDef glrProp)
        {
            _Initialize(liquidVolColumn, oilVolColumn, gasVolColumn, gorColumn, glrColumn, liquidProp, oilProp, gasProp, gorProp, glrProp);
        }

        void _Initialize(string liquidVolColumn, string oilVolColumn, string gasVolColumn, string gorColumn, string glrColumn, ItemPropertyDef liquidProp, ItemPropertyDef oilProp, ItemPropertyDef gasProp, ItemPropertyDef gorProp, ItemPropertyDef glrProp)
        {
            _liquidVolColumn = liquidVolColumn;
            _oilVolColumn = oilVolColumn;
            _gasVolColumn = gasVolColumn;
            _gorColumn = gorColumn;
            _glrColumn = glrColumn;
            _liquidProp = liquidProp;
            _oilProp = oilProp;
            _gasProp = gasProp;
            _gorProp = gorProp;
            _glrProp = glrProp;
        }

        public bool Calculate(DataRow row)
        {
            bool retVal = false;
            // The non-short-circuit |= makes both passes always run, and the result is true if
            // either pass gets true back from CalcUtils.
            retVal |= _CalculateCore(row, _oilVolColumn, _oilProp, _gorColumn, _gorProp);
            retVal |= _CalculateCore(row, _liquidVolColumn, _liquidProp, _glrColumn, _glrProp);
            return retVal;
        }

        bool _CalculateCore(DataRow row, string liquidVolColumn, ItemPropertyDef liquidProp, string ratioColumn, ItemPropertyDef ratioProp)
        {
            bool retVal = false;

            // All three inputs may be null after conversion; which ones are null picks the branch
            // below.
            var liquidVol = UnitConverterCache.Convert(liquidProp.Uom, "m3", row[liquidVolColumn].ToNullableDecimal());
            var gasVol = UnitConverterCache.Convert(_gasProp.Uom, "m3", row[_gasVolColumn].ToNullableDecimal());
            var ratio = UnitConverterCache.Convert(ratioProp.Uom, "m3/m3", row[ratioColumn].ToNullableDecimal());
            // Starts at 0, so a zero liquid volume stores a ratio of 0 instead of dividing by
            // zero.
            decimal? newRatio = 0;

            if (gasVol != null && liquidVol != null)
            {
                 if (liquidVol != 0)
                 {
                     // For example, 500 m3 gas over 4 m3 oil gives 125 m3/m3, which is converted
                     // back to the ratio property's unit before it is stored.
                     newRatio = gasVol / liquidVol;
                 }   

                retVal = CalcUtils.TrySetValue(row, ratioColumn, ratioProp, UnitConverterCache.Convert("m3/m3", ratioProp.Uom, newRatio));
                
            }
            else if (ratio != null && (gasVol != null || liquidVol != null))
            {
                // The first branch already took the case where both volumes are known, so here
                // exactly one volume is non-null and only one of the two blocks below runs.
                if (gasVol != null)
                {
                    if (ratio != 0)
                    {
                        retVal = CalcUtils.TrySetValue(row, liquidVolColumn, liquidProp, UnitConverterCache.Convert("m3", liquidProp.Uom, gasVol / ratio));
                    }
                    else
                    {
                        // A zero ratio leaves no liquid volume to derive, so the column is
                        // cleared.
                        retVal = CalcUtils.TrySetNull(row, liquidVolColumn);
                    }
                }

                if (liquidVol != null)
                {
                    // Example: 4 m3 liquid at 125 m3/m3 gives 500 m3 gas.
                    retVal = CalcUtils.TrySetValue(row, _gasVolColumn, _gasProp, UnitConverterCache.Convert("m3", _gasProp.Uom, liquidVol * ratio));
                }
            }
            else
            {
                // With too few inputs to derive anything, the ratio column is cleared.
                retVal = CalcUtils.TrySetNull(row, ratioColumn);
            }

            return retVal;
        }
    }
}
