/*
 * Applies an API volume correction to one inventory data row. It picks its density input from the
 * row according to the item's density method, runs the calculator, and writes the correction
 * factors, density and corrected wet oil volume back into row columns. The calculator, input and
 * output objects are built once in the constructor and reused on every Calculate call, so each
 * call overwrites the previous input. Calculate resolves the correction method first, fills the
 * input, runs the calculation, and only then reads CalcMethod to choose which factors to store.
 */
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;
using System;
using System.Text;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class InventoryAPIVolumeCorrectionCalcWrapper : ICalcWrapper
    {
        private APIVolumeCorrectionCalc _calc;
    	private APIVolumeCorrectionCalcInput _input;
	private APIVolumeCorrectionCalcOutput _output;
        private InventoryColRef _colRef;
        private InventoryDef _def = new InventoryDef();
        private TankDef _tankDef = new TankDef();
 
        public InventoryAPIVolumeCorrectionCalcWrapper(InventoryColRef colRef, UnitSystem units)
        {
	    _calc = new APIVolumeCorrectionCalc(units);
            _colRef = colRef;
            // Input units come from the inventory definition fields, except the fourth unit, which
            // is the fixed literal "1/degF".
            _input = new APIVolumeCorrectionCalcInput(_calc, _def.FlwOilDens.Uom, _def.Temperature.Uom, _def.Pressure.Uom, "1/degF", _def.FlwLiqVol.Uom);
            _output = new APIVolumeCorrectionCalcOutput(_calc, _def.OilDens.Uom);
        }

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, System.Data.DataRow row)
        {
            decimal? tcf = null;
            bool alreadyCalcedDensity = false;
            // This runs before the input is filled, on every call; the switch below reads the
            // calculator's CalcMethod only after Calculate has run.
            _calc.ResolveCorrectionMethod(item, asOfDate, false);

            var densCalcMethod = item.GetPropertyCodeListValue("DENSITY_M", asOfDate, string.Empty);

            // If the method is not MANUAL_OBS and the row already holds an oil density, that
            // density is fed in directly and flagged so it is not overwritten later. Otherwise the
            // density is derived from observed temperature and flowing oil density.
            if (densCalcMethod != "MANUAL_OBS" && row.IsNull((int)_colRef.oil_dens) == false)
            {
                alreadyCalcedDensity = true;
                // Pressure is never read from the row: zero psig is converted into the input's
                // pressure unit, so both branches correct at zero gauge pressure.
                _input.SetValues(asOfDate, row[(int)_colRef.temperature] as decimal?, UnitConverterCache.Convert("psig", _input.PressureUom, 0m), row[(int)_colRef.oil_dens] as decimal?);
            }
            else
            {
                // The six-value form takes observed temperature, zero gauge observed pressure and
                // flowing density, then the row temperature and zero gauge pressure again.
                _input.SetValues(asOfDate, row[(int)_colRef.obs_temp] as decimal?, UnitConverterCache.Convert("psig", _input.ObsPressUom, 0m), row[(int)_colRef.flw_oil_dens] as decimal?, row[(int)_colRef.temperature] as decimal?, UnitConverterCache.Convert("psig", _input.PressureUom, 0m));
            }

            _calc.Calculate(_input, _output);

            // On an invalid result the else branch clears the factors and volume instead of
            // leaving earlier values in the row.
            if (_output.Info.IsValid)
            {
                switch (_calc.CalcMethod)
                {
                    case "API":
                      // Only the temperature factor is written here; press_corr_fact keeps
                      // whatever the row held.
                      tcf = _output.CTLRounded;
                      _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.temp_corr_fact, _def.TempCorrFact, tcf);
                        break;

                    case "API_81":
                      // The volume factor is the product of the rounded factors, rounded again to
                      // 4 places. For example, CTL 0.9952 × CPL 1.0003 = 0.99549856, which rounds
                      // to 0.9955.
                      tcf = _output.CTLRounded.Value * _output.CPLRounded.Value;
                      tcf = MathUtils.Round(tcf, 4, MathUtils.MidpointRounding.AwayFromZero);
                      _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.temp_corr_fact, _def.TempCorrFact, _output.CTLRounded);
                      _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.press_corr_fact, _def.PressCorrFact, _output.CPLRounded);
                        break;

                    case "API_2007":
                      // The combined temperature-and-pressure factor goes into the temperature
                      // factor column.
                      tcf = _output.CTPLRounded;
                      _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.temp_corr_fact, _def.TempCorrFact, _output.CTPLRounded);
                        break;
                }

		// The density is written only when it was derived, so a density taken from the row stays
		// untouched.
		if (alreadyCalcedDensity == false)
	                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.oil_dens, _def.OilDens, _output.DensityRounded);                              

                var flw_wet_oil_vol = row[(int)_colRef.flw_wet_oil_vol] as decimal?;
                if (flw_wet_oil_vol != null)
                {
                    // This uses nullable multiplication. If CalcMethod matched no case, tcf is
                    // still null and the product is null. For example, 1000 × 0.9955 gives 995.5.
                    _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_colRef.wet_oil_vol, _def.WetOilVol, flw_wet_oil_vol * tcf);
                }
                else
                {
                    _output.Info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowLiquidVolume", "flowing liquid volume")));
                    _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_colRef.wet_oil_vol);
                }
            }
            else
            {
		// A density taken from the row survives a failed calculation; only a derived density is
		// cleared.
		if (alreadyCalcedDensity == false)
	                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_colRef.oil_dens);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_colRef.temp_corr_fact);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_colRef.press_corr_fact);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_colRef.wet_oil_vol);
            }
	
            return _output.Info;
        }
    }

}
