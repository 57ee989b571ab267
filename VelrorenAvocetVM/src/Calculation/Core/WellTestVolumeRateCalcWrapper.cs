/*
 * Computes a well test's liquid volume rate from the row's liquid volume and duration. It then
 * splits that rate into oil and water by the row's bsw_vol_frac. The constructor builds one
 * VolumeRateCalc with its input and output, using units from the well test definition, and reuses
 * them on every call. Values are written to the row only when the calculation is valid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Velroren.AvocetVM.Balancing;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class WellTestVolumeRateCalcWrapper : ICalcWrapper
    {
        #region Fields
        private UnitSystem _unitSystem;
        private WellTestColRef _colRef;

        private VolumeRateCalc _calc;
        private VolumeRateCalcInput _input;
        private VolumeRateCalcOutput _output;

        private WellTestDef _def = new WellTestDef();
        #endregion

        #region Construct / Disposal

        public WellTestVolumeRateCalcWrapper(UnitSystem unitSystem, WellTestColRef colRef)
        {
            this._colRef = colRef;
            this._unitSystem = unitSystem;

            _calc = new VolumeRateCalc(unitSystem);
            _input = new VolumeRateCalcInput(_calc, _def.LiqVol.Uom, _def.Duration.Uom);
            _output = new VolumeRateCalcOutput(_calc, _def.LiqVolRate.Uom);
        }

        #endregion

        /// <summary>
        /// This method wraps the volume rate calc for the well test item.
        /// </summary>
        /// <param name="item">well test item</param>
        /// <param name="asOfDate">as of date is specified</param>
        /// <param name="row">datarow of the item to calculate</param>
        /// <returns></returns>
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            this._input.SetValues(
                asOfDate,
                row[(int)_colRef.liq_vol] as decimal?,
                row[(int)_colRef.duration] as decimal?);

            this._calc.Calculate(_input, _output);

            if (_output.Info.IsValid)
            {
                //Update Well Test
                CalcUtils.TrySetValue(row, (int)_colRef.liq_vol_rate, _def.LiqVolRate, _output.Rate);

                decimal? bsw_vol_frac = row[(int)_colRef.bsw_vol_frac] as decimal?;
                // Weights are ordered oil then water, so a fraction of 0.2 gives 0.8 and 0.2. A
                // null fraction makes both weights null, since 1M - null is null.
                List<decimal?> propWeights = new List<decimal?>(new decimal?[] { 1M - bsw_vol_frac, bsw_vol_frac });
                
                List<decimal?> splitLiqVolRate = CalcUtils.SplitEquals(_output.Rate, propWeights, _def.LiqVolRate);
                decimal? oil_vol_rate = splitLiqVolRate[0];
                // ValuesChanged records whether the oil or water write changed the row. Index 0 is
                // oil and index 1 is water, matching the weight order above.
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.oil_vol_rate, _def.OilVolRate, oil_vol_rate);
                decimal? wat_vol_rate = splitLiqVolRate[1];
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.wat_vol_rate, _def.WatVolRate, wat_vol_rate);
            }
            return this._output.Info;
        }
    }
}
