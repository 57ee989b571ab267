/*
 * Turns a meter reading's pulse count and pulse volume factor into an indicated gas volume. The
 * values are read from the row and passed to a turbine calc built for the given unit system. The
 * volume is written back to the row only when the run is valid, and the calc's status is returned
 * either way.
 */
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using System;
using System.Data;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class MeterReadTurbineMeterCalcWrapper : ICalcWrapper
    {
        private UnitSystem _unitSystem;
        private MtrReadColRef _colRef;
        private TurbineMeterCalc _calc;
        private TurbineMeterCalcInput _input;
        private TurbineMeterCalcOutput _output;
        private MtrReadDef _mtrReadDef;

        public MeterReadTurbineMeterCalcWrapper(UnitSystem unitSystem, string transactionType, MtrReadColRef colRef)
        {
            _mtrReadDef = new MtrReadDef(transactionType);

            _colRef = colRef;
            _unitSystem = unitSystem;

            _calc = new TurbineMeterCalc(unitSystem);
            _input = new TurbineMeterCalcInput(_calc, _mtrReadDef.Kfactor.Uom);

            _output = new TurbineMeterCalcOutput(_calc, _mtrReadDef.IndGasVol.Uom);
        }

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            // A cell holding anything other than a decimal reads as null, and the input's
            // validation reports it as missing.
            _input.SetValues(asOfDate, row[(int)_colRef.kfactor] as decimal?, row[(int)_colRef.pulse_count] as decimal?);
            _calc.Calculate(_input, _output);

            if (_output.Info.IsValid)
            {
                CalcUtils.TrySetValue(row, (int)_colRef.ind_gas_vol, _mtrReadDef.IndGasVol, _output.Volume);
            }

            return _output.Info;
        }
    }
}
