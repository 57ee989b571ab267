/*
 * Applies an API volume correction to one meter-reading data row. The item's density method picks
 * the temperature, pressure and density inputs, the calculator runs, and correction factors,
 * liquid density and corrected liquid volume are written back to the row. The definition is built
 * from the transaction type, and the calculator, input and output objects are created once and
 * reused on every call. Unlike the factor writes, the final volume step runs whether or not the
 * calculation was valid. Each row write OR-accumulates its returned flag into ValuesChanged.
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
public class MtrReadAPIVolumeCorrectionCalcWrapper : ICalcWrapper
    {
        private APIVolumeCorrectionCalc _calc;
    	private APIVolumeCorrectionCalcInput _input;
    	private APIVolumeCorrectionCalcOutput _output;
	private Velroren.AvocetVM.Data.ColRef.MtrReadColRef _readColRef;
        private Velroren.AvocetVM.ItemCore.DomainDefs.MtrReadDef _readDef;
 
        public MtrReadAPIVolumeCorrectionCalcWrapper(string transactionType, Velroren.AvocetVM.Data.ColRef.MtrReadColRef readColRef, UnitSystem units)
        {
		_readDef = new MtrReadDef(transactionType);
            _calc = new APIVolumeCorrectionCalc(units);
            _readColRef = readColRef;
            // Input units come from the meter-read definition built just above, except the fourth
            // unit, which is the fixed literal "1/degF".
            _input = new APIVolumeCorrectionCalcInput(_calc, _readDef.FlwLiqDens.Uom, _readDef.Temp.Uom, _readDef.Press.Uom, "1/degF", _readDef.FlwLiqVol.Uom);
            _output = new APIVolumeCorrectionCalcOutput(_calc, _readDef.LiqDens.Uom);
        }

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, System.Data.DataRow row)
        {
            decimal? tcf = null;
            bool alreadyCalcedDensity = false;

            // This is called before the input is filled on each call; CalcMethod is read only
            // after Calculate.
            _calc.ResolveCorrectionMethod(item, asOfDate, false);

            var densCalcMethod = item.GetPropertyCodeListValue("DENS_M", asOfDate, string.Empty);

            // There are three input paths. A stored liquid density is used directly unless the
            // method is MANUAL_OBS or MANUAL_FLW. MANUAL_OBS derives density at the observed
            // temperature. Any other case derives it with the row temperature as both the observed
            // and the base temperature. The row pressure is used throughout.
            if (densCalcMethod != "MANUAL_OBS" && densCalcMethod != "MANUAL_FLW" && row[(int)_readColRef.liq_dens] != DBNull.Value)
            {
                alreadyCalcedDensity = true;
                _input.SetValues(asOfDate, row[(int)_readColRef.temp] as decimal?, row[(int)_readColRef.press] as decimal?, row[(int)_readColRef.liq_dens] as decimal?);
            }
            else if (densCalcMethod == "MANUAL_OBS")
            {
                _input.SetValues(asOfDate, row[(int)_readColRef.obs_temp] as decimal?, row[(int)_readColRef.press] as decimal?, row[(int)_readColRef.flw_liq_dens] as decimal?, row[(int)_readColRef.temp] as decimal?, row[(int)_readColRef.press] as decimal?);
            }
            else
            {
                // The same temp column is passed twice, so observed and base conditions coincide.
                _input.SetValues(asOfDate, row[(int)_readColRef.temp] as decimal?, row[(int)_readColRef.press] as decimal?, row[(int)_readColRef.flw_liq_dens] as decimal?, row[(int)_readColRef.temp] as decimal?, row[(int)_readColRef.press] as decimal?);
            }

            _calc.Calculate(_input, _output);

            if (_output.Info.IsValid)
            {
                switch (_calc.CalcMethod)
                {
                    case "API":
                      // Only the temperature factor is stored; press_corr_fact is left as the row
                      // held it.
                      tcf = _output.CTLRounded;
                      _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_readColRef.temp_corr_fact, _readDef.TempCorrFact, tcf);
                        break;

                    case "API_81":
                      // The rounded factors are multiplied and rounded again to 4 places. For
                      // example, 0.9952 × 1.0003 = 0.99549856, which becomes 0.9955.
                      tcf = _output.CTLRounded.Value * _output.CPLRounded.Value;
                      tcf = MathUtils.Round(tcf, 4, MathUtils.MidpointRounding.AwayFromZero);

                      _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_readColRef.temp_corr_fact, _readDef.TempCorrFact, _output.CTLRounded);                      
                      _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_readColRef.press_corr_fact, _readDef.PressCorrFact, _output.CPLRounded);                      
                        break;

                    case "API_2007":
                      // The combined factor is stored in the temperature factor column.
                      tcf = _output.CTPLRounded;
                      _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_readColRef.temp_corr_fact, _readDef.TempCorrFact, _output.CTPLRounded);                      
                        break;
                }

                // This write happens on every valid run, including when the density came from the
                // row.
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_readColRef.liq_dens, _readDef.LiqDens, _output.DensityRounded);                              
            }
            else
            {
			// After a failure a stored density is kept, while derived density, volume and both
			// factors are cleared.
			if (alreadyCalcedDensity == false)
	                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_readColRef.liq_dens);
			_output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_readColRef.liq_vol);
		        _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_readColRef.temp_corr_fact);
		        _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_readColRef.press_corr_fact);
            }

            // This runs after both branches. After a failure tcf is null, so the product and
            // liq_vol are null. A missing flowing volume adds a warning even then.
            var flwLiqVol = row[(int)_readColRef.flw_liq_vol] as decimal?;
            if (flwLiqVol != null)
            {
                // For example, a flowing volume of 500 × 0.9955 gives 497.75; if tcf is null the
                // result is null.
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_readColRef.liq_vol, _readDef.LiqVol, flwLiqVol * tcf);                      
            }
            else
            {
                _output.Info.AddWarning(new MissingInputCalcWarning(ResMgr.GetString("Calc.Generic.FlowLiquidVolume", "flowing liquid volume")));
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_readColRef.liq_vol);
            }
          
	
            return _output.Info;
        }
    }

}
