using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Resources;
using System;
using System.Data;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Shell Temperature Correction Calculator Class which works on DataRow from Inventory
    /// </summary>
    public class InventoryAPIShellTempCorrCalcWrapper : ICalcWrapper
    {
        /// <summary>
        /// One calculator, input and output are reused for every row this wrapper processes.
        /// </summary>
        private APIShellTempCorrCalc _calc;

        private APIShellTempCorrCalcInput _input;

        private APIShellTempCorrCalcOutput _output;

        private InventoryColRef _colRef;

        InventoryDef _def = new InventoryDef();    // Get a new instance of item values definition.

        TankDef _tankDef = new TankDef();          // Get a new instance of tank specific fields definition.

        /// <summary>
        /// Initialize InventoryAPIShellTempCorrCalcWrapper Class.
        /// </summary>
        /// <param name="colRef">Column reference.</param>
        /// <param name="units">Unit system for output.</param>
        public InventoryAPIShellTempCorrCalcWrapper(InventoryColRef colRef, UnitSystem units)
        {
            _calc = new APIShellTempCorrCalc(ResMgr.GetString("TYPE.INVENTORY", "Inventory"));

            _colRef = colRef;

            // Input units come from the inventory temperature and the tank shell expansion factor
            // definitions, so row and item values must be stored in those units.
            _input = new APIShellTempCorrCalcInput(_calc, _def.Temperature.Uom, _tankDef.ShellAreaExpFactor.Uom);

            _output = new APIShellTempCorrCalcOutput();

        }

        /// <summary>
        /// Calculates the shell temperature correction from the input parameters, and update the data row.
        /// </summary>
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            // The temperatures come from the row. The expansion factor, reference temperature and
            // method are tank properties read as of asOfDate.
            _input.SetValues(
                asOfDate,
                item.GetPropertyDecimal(_tankDef.ShellAreaExpFactor.Name, asOfDate),
                row[_colRef.temperature] as decimal?,
                row[_colRef.ambient_temp] as decimal?,
                item.GetPropertyDecimal(_tankDef.ShellReferenceTemp.Name, asOfDate),
                item.GetPropertyCodeListValue(_tankDef.ShellTempCorrM.Name, asOfDate)
                );

            _calc.Calculate(_input, _output);

            if (_output.Info.IsValid)
            {
                // The corrected volume overwrites the value read from the same column, so the
                // column must hold the uncorrected volume when this runs. For example, 1000 *
                // 1.0012 gives 1001.2. A null volume stays null.
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _colRef.flw_wet_oil_vol, _def.FlwWetOilVol, (row[_colRef.flw_wet_oil_vol] as decimal?) * _output.CorrectionFactor);
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _colRef.shell_corr_f, _def.ShellCorrectionFactor, _output.CorrectionFactor);
            }
            else
            {
                // When the correction cannot be computed, both the volume and the factor are
                // cleared so that no stale corrected value remains.
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _colRef.flw_wet_oil_vol);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _colRef.shell_corr_f);
            }

            return _output.Info;
        }

    } // Inventory Calculate.
}
