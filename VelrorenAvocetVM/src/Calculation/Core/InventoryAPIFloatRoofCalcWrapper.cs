/*
 * Applies a floating roof volume correction to one inventory data row. Calculate loads oil
 * densities, temperature and level from the row, and roof properties from the tank item as of the
 * date, into a reused input object. It then runs APIFloatRoofCalc and adds the resulting
 * correction volume to the row's flowing wet oil volume, also storing the correction on its own.
 * Units for every value come from the inventory and tank definitions fixed in the constructor.
 */
using System;
using System.Data;

using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class InventoryAPIFloatRoofCalcWrapper : ICalcWrapper 
    {
        private APIFloatRoofCalc _calc;
        private APIFloatRoofCalcInput _input;
        private APIFloatRoofCalcOutput _output;
        private InventoryColRef _colRef;

        InventoryDef _def = new InventoryDef();
        TankDef _tankDef = new TankDef();

        public InventoryAPIFloatRoofCalcWrapper( InventoryColRef colRef, UnitSystem units)
        {
            _calc = new APIFloatRoofCalc(units);
            _colRef = colRef;
            _input = new APIFloatRoofCalcInput(_calc, _def.Level.Uom, _def.Temperature.Uom, _def.OilDens.Uom, _tankDef.RoofRefDens.Uom, 
                                                _tankDef.RoofWeight.Uom, _tankDef.RoofCorrVolAboveRefDens.Uom );
            _output = new APIFloatRoofCalcOutput(_calc, _def.RoofCorrectionVolume.Uom );
        }

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            _input.SetValues(  asOfDate, row[(int)_colRef.oil_dens] as Decimal?, row[(int)_colRef.flw_oil_dens] as Decimal?,
                               row[(int)_colRef.temperature] as Decimal?, row[(int)_colRef.level] as Decimal?,
                               item.GetPropertyDecimal(_tankDef.RoofMinLevel.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofWeight.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofRefDens.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofCorrVolBelowRefDens.Name, asOfDate, null),
                               item.GetPropertyDecimal(_tankDef.RoofCorrVolAboveRefDens.Name, asOfDate, null),
                               item.GetPropertyCodeListValue(_tankDef.RoofCorrM.Name, asOfDate, "Undefined"));
            _calc.Calculate(_input, _output);
            var flwWetOilVol = row[(int)_colRef.flw_wet_oil_vol] as Decimal?;
            // A correction that would drive the volume below zero, or a null correction volume,
            // fails this test: volume 100 with correction -120 gives -20, so both columns are
            // nulled.
            if (_output.Info.IsValid && ((flwWetOilVol ?? 0) + _output.CorrectionVolume) >= 0)
            {
                // The non-short-circuit | makes both TrySetValue calls run, so both columns are
                // always written and the change flags are combined.
                _output.Info.ValuesChanged = _output.Info.ValuesChanged |
                     CalcUtils.TrySetValue(row, (int)_colRef.flw_wet_oil_vol, _def.FlwWetOilVol, flwWetOilVol + _output.CorrectionVolume) |
                     CalcUtils.TrySetValue(row, (int)_colRef.roof_corr_vol, _def.RoofCorrectionVolume, _output.CorrectionVolume);
            }
            else
            {
                _output.Info.ValuesChanged = _output.Info.ValuesChanged |
                      CalcUtils.TrySetNull(row, (int)_colRef.flw_wet_oil_vol) |
                      CalcUtils.TrySetNull(row, (int)_colRef.roof_corr_vol);
                // The error is added only when the calc itself reported valid, so this message
                // marks the negative-volume or null-correction outcome.
                if (_output.Info.IsValid)
                {
                    _output.Info.Errors.Add(new CalcError(ResMgr.GetStringFormat("Calculation.RoofCorrection.InvalidData", "Invalid roof correction data on {0}, correction vol {1} is more than inventory {2}", item.GetPropertyString(_tankDef.Name.Name, asOfDate, "Undefined"), _output.CorrectionVolume, flwWetOilVol)));
                }
            }
            return _output.Info;
        }
    }
}
