using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Resources;
using System;
using System.Data;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Shell Temperature Correction Calculator Class which works on DataRow from Tank Ticket
    /// </summary>
    public class TankTicketAPIShellTempCorrCalcWrapper : ICalcWrapper
    {
        private APIShellTempCorrCalc _calc;

        private APIShellTempCorrCalcInput _input;

        private APIShellTempCorrCalcOutput _output;

        private TicketColRef _colRef;

        TicketDef _def = new TicketDef();          // Get a new instance of item values definition.

        TankDef _tankDef = new TankDef();          // Get a new instance of tank specific fields definition.

        /// <summary>
        /// Initializes TankTicketAPIShellTempCorrCalcWrapper Class.
        /// </summary>
        /// <param name="colRef">Column reference.</param>
        /// <param name="units">Unit system for output.</param>
        public TankTicketAPIShellTempCorrCalcWrapper(TicketColRef colRef, UnitSystem units)
        {
            // This calculator is tagged with the ticket type name.
            _calc = new APIShellTempCorrCalc(ResMgr.GetString("TYPE.TICKET", "Ticket"));

            _colRef = colRef;

            // Opening and closing share one input, so the opening temperature units are assumed
            // for both readings.
            _input = new APIShellTempCorrCalcInput(_calc, _def.OpenTemp.Uom, _tankDef.ShellAreaExpFactor.Uom);

            _output = new APIShellTempCorrCalcOutput();
        }

        /// <summary>
        /// Calculates the shell temperature correction from the input parameters, and update the data row.
        /// </summary>
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            // The output is shared across rows and across the opening and closing passes, so it is
            // reset before each row.
            _output.ClearValues();
            _output.Info.Clear();

            // Calculate opening values.
            _input.SetValues(
                asOfDate,
                item.GetPropertyDecimal(_tankDef.ShellAreaExpFactor.Name, asOfDate),
                row[_colRef.open_temp] as decimal?,
                row[_colRef.open_amb_temp] as decimal?,
                item.GetPropertyDecimal(_tankDef.ShellReferenceTemp.Name, asOfDate),
                item.GetPropertyCodeListValue(_tankDef.ShellTempCorrM.Name, asOfDate)
                );

            // The opening and closing passes use the same tank properties and differ only in the
            // row temperatures they read.
            _calc.Calculate(_input, _output);

            // Calculate the corrected volume at opening.
            if (_output.Info.IsValid)
            {
                // The opening volume column is read and then overwritten with the corrected value,
                // so it must hold the uncorrected volume on entry. A null volume yields null.
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _colRef.open_f_liq_vol, _def.OpenFLiqVol, (row[_colRef.open_f_liq_vol] as decimal?) * _output.CorrectionFactor);
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _colRef.open_sh_tmp_cf, _def.OpenShTmpCf, _output.CorrectionFactor);
            }
            else
            {
                // An invalid opening result clears only the opening fields and does not stop the
                // closing pass.
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _colRef.open_f_liq_vol);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _colRef.open_sh_tmp_cf);
            }

            // Calculate closing values.
            _input.SetValues(
                asOfDate,
                item.GetPropertyDecimal(_tankDef.ShellAreaExpFactor.Name, asOfDate),
                row[_colRef.close_temp] as decimal?,
                row[_colRef.close_amb_temp] as decimal?,
                item.GetPropertyDecimal(_tankDef.ShellReferenceTemp.Name, asOfDate),
                item.GetPropertyCodeListValue(_tankDef.ShellTempCorrM.Name, asOfDate)
                );

            // The output is not cleared between passes, so the closing result replaces the opening
            // result in the same object.
            _calc.Calculate(_input, _output);

            // Calculate the corrected volume at closing.
            if (_output.Info.IsValid)
            {
                // The closing volume column is read and then overwritten with the corrected value.
                // For example, a volume of 500 with a factor of 0.9995 gives 499.75.
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _colRef.close_f_liq_vol, _def.CloseFLiqVol, (row[_colRef.close_f_liq_vol] as decimal?) * _output.CorrectionFactor);
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _colRef.close_sh_tmp_cf, _def.CloseShTmpCf, _output.CorrectionFactor);
            }
            else
            {
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _colRef.close_f_liq_vol);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _colRef.close_sh_tmp_cf);
            }

            // ValuesChanged has been combined with |= across both passes, so a change in either
            // pass is reported.
            return _output.Info;
        }

    } // Tank Ticket Calculate.
}
