/*
 * Applies the floating roof volume correction to a tank ticket row twice, once for the opening
 * level and once for the closing level. Each pass loads the same densities, temperature and roof
 * properties from the row and tank item, differing only in the level column. It runs
 * APIFloatRoofCalc, adds the correction to the matching flowing liquid volume and stores the
 * correction in its own column. Both passes reuse the one input and output pair, so the closing
 * pass overwrites what the opening pass left in them, and the info returned is the output's after
 * the closing pass.
 */
using System;
using System.Data;

using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class TankTicketAPIFloatRoofCalcWrapper : ICalcWrapper 
    {
        private APIFloatRoofCalc _calc;
        private APIFloatRoofCalcInput _input;
        private APIFloatRoofCalcOutput _output;
        private TicketColRef _colRef;

        TicketDef _def = new TicketDef();
        TankDef _tankDef = new TankDef();

        public TankTicketAPIFloatRoofCalcWrapper( TicketColRef colRef, UnitSystem units)
        {
            _calc = new APIFloatRoofCalc(units);
            _colRef = colRef;
            // Ticket level, temperature and density units come from the ticket definition and the
            // roof units from the tank definition; these stay fixed for the wrapper's life.
            _input = new APIFloatRoofCalcInput(_calc, _def.OpenLvl.Uom, _def.Temp.Uom, _def.Density.Uom, _tankDef.RoofRefDens.Uom, 
                                                _tankDef.RoofWeight.Uom, _tankDef.RoofCorrVolAboveRefDens.Uom );
            _output = new APIFloatRoofCalcOutput(_calc, _def.OpenRfCVol.Uom );
        }

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            // Opening pass, driven by open_lvl; the closing pass below repeats these arguments
            // with close_lvl.
            _input.SetValues( asOfDate, row[(int)_colRef.density] as Decimal?, row[(int)_colRef.flw_density] as Decimal?,
                               row[(int)_colRef.temp] as Decimal?, row[(int)_colRef.open_lvl] as Decimal?,
                               item.GetPropertyDecimal(_tankDef.RoofMinLevel.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofWeight.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofRefDens.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofCorrVolBelowRefDens.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofCorrVolAboveRefDens.Name, asOfDate, null),
                               item.GetPropertyCodeListValue(_tankDef.RoofCorrM.Name, asOfDate, "Undefined"));
            _calc.Calculate(_input, _output);
            var openLiqVol = row[(int)_colRef.open_f_liq_vol] as Decimal?;
            // Passes only when the calc is valid and the corrected open volume is not negative:
            // open volume 50 with correction -10 stores 40 and -10; a missing open volume counts
            // as 0 in this test.
            if (_output.Info.IsValid && ((openLiqVol ?? 0) + _output.CorrectionVolume) >= 0)
            {
                // The single | keeps both columns written even when the first call reports a
                // change.
                _output.Info.ValuesChanged = _output.Info.ValuesChanged |
                     CalcUtils.TrySetValue(row, (int)_colRef.open_f_liq_vol, _def.OpenFLiqVol, openLiqVol + _output.CorrectionVolume) |
                     CalcUtils.TrySetValue(row, (int)_colRef.open_rf_c_vol, _def.OpenRfCVol, _output.CorrectionVolume);
            }
            else
            {
                // Both open columns are nulled so no stale corrected volume remains when the
                // result is rejected.
                _output.Info.ValuesChanged = _output.Info.ValuesChanged |
                      CalcUtils.TrySetNull(row, (int)_colRef.open_f_liq_vol) |
                      CalcUtils.TrySetNull(row, (int)_colRef.open_rf_c_vol);
                if (_output.Info.IsValid)
                {
                    _output.Info.Errors.Add(new CalcError(ResMgr.GetStringFormat("Calculation.RoofCorrection.InvalidData", "Invalid roof correction data on {0}, correction vol {1} is more than inventory {2}", item.GetPropertyString(_tankDef.Name.Name, asOfDate, "Undefined"), _output.CorrectionVolume, openLiqVol)));
                }
            }

            // Closing pass: same properties, now with close_lvl; it runs whatever the opening pass
            // produced and writes into the same _output.
            _input.SetValues(asOfDate, row[(int)_colRef.density] as Decimal?, row[(int)_colRef.flw_density] as Decimal?,
                               row[(int)_colRef.temp] as Decimal?, row[(int)_colRef.close_lvl] as Decimal?,
                               item.GetPropertyDecimal(_tankDef.RoofMinLevel.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofWeight.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofRefDens.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofCorrVolBelowRefDens.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofCorrVolAboveRefDens.Name, asOfDate, null),
                               item.GetPropertyCodeListValue(_tankDef.RoofCorrM.Name, asOfDate, "Undefined"));
            _calc.Calculate(_input, _output);
            var closeLiqVol = row[(int)_colRef.close_f_liq_vol] as Decimal?;
            // Same test for the closing volume: a null correction volume makes the sum null, which
            // compares as false and sends this pass to the null branch.
            if (_output.Info.IsValid && ((closeLiqVol ?? 0) + _output.CorrectionVolume) >= 0)
            {
                _output.Info.ValuesChanged = _output.Info.ValuesChanged |
                     CalcUtils.TrySetValue(row, (int)_colRef.close_f_liq_vol, _def.CloseFLiqVol, closeLiqVol + _output.CorrectionVolume) |
                     CalcUtils.TrySetValue(row, (int)_colRef.close_rf_c_vol, _def.CloseRfCVol, _output.CorrectionVolume);
            }
            else
            {
                _output.Info.ValuesChanged = _output.Info.ValuesChanged |
                      CalcUtils.TrySetNull(row, (int)_colRef.close_f_liq_vol) |
                      CalcUtils.TrySetNull(row, (int)_colRef.close_rf_c_vol);

                // The error is added only when the calc reported valid, so it marks the
                // negative-volume or null-correction outcome of the closing pass.
                if (_output.Info.IsValid)
                {
                    _output.Info.Errors.Add(new CalcError(ResMgr.GetStringFormat("Calculation.RoofCorrection.InvalidData", "Invalid roof correction data on {0}, correction vol {1} is more than inventory {2}", item.GetPropertyString(_tankDef.Name.Name, asOfDate, "Undefined"), _output.CorrectionVolume, closeLiqVol)));
                }
            }
            return _output.Info;
        }
    }
}
