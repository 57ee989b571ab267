/*
 * Applies the pressure correction to meter ticket rows. Each wrapper feeds a row's temperatures,
 * pressure and density through a PressureCorrectionCalcInput into its own calculator. It then
 * writes the flowed liquid volume times the volume correction factor into liq_vol, or nulls
 * liq_vol when the result is not valid. The US and SI classes differ only in the unit system given
 * to the calculator and in whether the corrected volume is rounded. Input, output and calculator
 * are created once per wrapper and reused for every row, each Calculate call overwriting their
 * values.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class MeterTicketPressureCorrectionUSCalcWrapper : ICalcWrapper
    {
        #region Member Variables
        private ISO9770PressureCompressibilityFactorCalc _calc;
        private PressureCorrectionCalcInput _input;
        private PressureCorrectionCalcOutput _output;
        private TicketColRef _ticketColRef;
        private TicketDef _ticketDef = new TicketDef();
        #endregion

        #region Constructors
        public MeterTicketPressureCorrectionUSCalcWrapper(TicketColRef ticketColRef)
        {
            _calc = new ISO9770PressureCompressibilityFactorCalc(UnitS.US);
            _ticketColRef = ticketColRef;
            // Both pressure units are the ticket pressure unit, so the constant 0 equilibrium
            // pressure passed in Calculate is read in that unit. These are the source units the
            // input converts from.
            _input = new PressureCorrectionCalcInput(_calc, _ticketDef.Temp.Uom, _ticketDef.Press.Uom, _ticketDef.Press.Uom, _ticketDef.Density.Uom);
            _output = new PressureCorrectionCalcOutput(_calc);
        }
        #endregion
        
        #region ICalcWrapper implementation
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            // temp goes in as the observed temperature and temp_line as the flowing one, so the
            // line temperature is used when present. The as decimal? cast yields null for DBNull
            // or any non-decimal cell.
            _input.SetValues (
                asOfDate,
                row[(int)_ticketColRef.temp] as decimal?,
                row[(int)_ticketColRef.temp_line] as decimal?,
                row[(int)_ticketColRef.press] as decimal?,
                0.0M,
                row[(int)_ticketColRef.density] as decimal?
                );
            _calc.Calculate(_input, _output);
            decimal? uncorrectVol = row[(int)_ticketColRef.flw_liq_vol] as decimal?;
            if (_output.Info.IsValid)
            {
                // Math.Round with no digit count rounds to a whole number with halves to even:
                // 1000 × 1.0055 = 1005.5 stores 1006, and 1004.5 would store 1004. A null flowed
                // volume stores null.
                decimal? correctedVol = uncorrectVol.HasValue ? Math.Round(uncorrectVol.Value * _output.VolumeCorrectionFactor.Value) : (decimal?)null;
                // ValuesChanged is OR-ed with the setter's result, so a true from earlier in this
                // call is kept.
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.liq_vol, _ticketDef.LiqVol, correctedVol);
            }
            else
            {
                // A failed calculation clears liq_vol instead of leaving a value computed from
                // older inputs.
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_ticketColRef.liq_vol);
            }
            return _output.Info;
        }
        #endregion
    }

    public class MeterTicketPressureCorrectionSICalcWrapper : ICalcWrapper
    {
        #region Member Variables
        private ISO9770PressureCompressibilityFactorCalc _calc;
        private PressureCorrectionCalcInput _input;
        private PressureCorrectionCalcOutput _output;
        private TicketColRef _ticketColRef;
        private TicketDef _ticketDef = new TicketDef();
        #endregion

        #region Constructors
        public MeterTicketPressureCorrectionSICalcWrapper(TicketColRef ticketColRef)
        {
            _calc = new ISO9770PressureCompressibilityFactorCalc(UnitS.SI);
            _ticketColRef = ticketColRef;
            _input = new PressureCorrectionCalcInput(_calc, _ticketDef.Temp.Uom, _ticketDef.Press.Uom, _ticketDef.Press.Uom, _ticketDef.Density.Uom);
            _output = new PressureCorrectionCalcOutput(_calc);
        }
        #endregion
        
        #region ICalcWrapper implementation
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            _input.SetValues(
                asOfDate,
                row[(int)_ticketColRef.temp] as decimal?,
                row[(int)_ticketColRef.temp_line] as decimal?,
                row[(int)_ticketColRef.press] as decimal?,
                0.0M,
                row[(int)_ticketColRef.density] as decimal?
                );
            _calc.Calculate(_input, _output);
            decimal? uncorrectVol = row[(int)_ticketColRef.flw_liq_vol] as decimal?;
            if (_output.Info.IsValid)
            {
                // Unlike the US wrapper the product is not rounded. The lifted multiplication
                // gives null when the flowed volume is null.
                decimal? correctedVol = uncorrectVol * _output.VolumeCorrectionFactor.Value;
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, (int)_ticketColRef.liq_vol, _ticketDef.LiqVol, correctedVol);
            }
            else
            {
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, (int)_ticketColRef.liq_vol);
            }
            return _output.Info;
        }
        #endregion
    }
}
