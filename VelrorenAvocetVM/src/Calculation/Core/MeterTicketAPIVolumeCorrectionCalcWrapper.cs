/*
 * Applies an API volume correction to a meter ticket row. The item's correction method is resolved
 * first, and the item's DENS_M setting decides which row columns feed the shared calc object,
 * which fills _output. The resulting factor and density are written back to the row. That factor
 * is then combined with the row's mtr_factor into a four-place factor that scales flw_liq_vol into
 * liq_vol. The calc, input and output objects are built once in the constructor and reused by
 * every Calculate call, so calls on one instance share that state.
 */
using System;

using System.Data;
using System.Text;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Provides API Volume correction calculation on a batch ticket.
    /// </summary>
    public class MeterTicketAPIVolumeCorrectionCalcWrapper : ICalcWrapper
    {
        /// <summary>
        /// Calculation engine built with the caller's unit system; its CalcMethod decides which
        /// factor the switch in Calculate takes.
        /// </summary>
        private APIVolumeCorrectionCalc _calc = null;
        private APIVolumeCorrectionCalcInput _input = null;
        private APIVolumeCorrectionCalcOutput _output = null;

        private TicketColRef _ticketColRef = null;
        private TicketDef _ticketDef = new TicketDef();

        public MeterTicketAPIVolumeCorrectionCalcWrapper(TicketColRef ticketColRef, UnitSystem units)
        {
            _calc = new APIVolumeCorrectionCalc(units);
            _ticketColRef = ticketColRef;
            // Input units come from the ticket domain definition: flowing density, temperature,
            // pressure, the fixed "1/degF" unit and flowing volume, so the calc reads row values
            // in the ticket columns' units.
            _input = new APIVolumeCorrectionCalcInput(_calc,
                                                      _ticketDef.FlwDensity.Uom,
                                                      _ticketDef.Temp.Uom,
                                                      _ticketDef.Press.Uom,
                                                      "1/degF",
                                                      _ticketDef.FlwLiqVol.Uom);
            // Output density uses the unit of the ticket's density column, which is where a valid
            // result's DensityRounded is written.
            _output = new APIVolumeCorrectionCalcOutput(_calc, _ticketDef.Density.Uom);
        }

        /// <summary>
        /// Calculate the calculated values.
        /// </summary>
        /// <param name="item">The input item variables for the calculation.</param>
        /// <param name="row">The data row containing the stored ticket data.</param>
        /// <returns>A CalcResultInfo object containing the result of the calculation.</returns>
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            // Holds the factor chosen by the calc method. It stays null after an invalid
            // calculation or a method other than the three handled, and then only mtr_factor can
            // supply a factor further down.
            decimal? ctl = null;
            // Set when the row's stored density was an input, so a failed calculation does not
            // erase that density.
            bool onceOff = false;

            // calculate temperature and/or pressure correction factors
            _calc.ResolveCorrectionMethod(item, asOfDate, true);

            // Three input layouts are possible. The stored-density layout is used for any DENS_M
            // other than the two manual codes, including null, as long as the row has a density.
            // MANUAL_OBS uses observed columns. Every other case uses flowing columns, including
            // MANUAL_FLW and rows without a density.
            string densM = item.GetPropertyCodeListValue("DENS_M", asOfDate);
            if (densM != "MANUAL_OBS" 
                && densM != "MANUAL_FLW"
                && row[_ticketColRef.density] != DBNull.Value)
            {
                //Density and meter values will be used
                onceOff = true;
                // The four-argument form passes temp_line, press and the stored density. The
                // six-argument forms pass a temperature, press and flw_density, then a second
                // temperature and pressure pair.
                _input.SetValues(asOfDate,
                                 row[_ticketColRef.temp_line] as decimal?,
                                 row[_ticketColRef.press] as decimal?,
                                 row[_ticketColRef.density] as decimal?);
            }
            else if (densM == "MANUAL_OBS")
            {
                //Use normal columns for the manual computation
                _input.SetValues(asOfDate,
                                 row[_ticketColRef.temp] as decimal?,
                                 row[_ticketColRef.press] as decimal?,
                                 row[_ticketColRef.flw_density] as decimal?,
                                 row[_ticketColRef.temp_line] as decimal?,
                                 row[_ticketColRef.press] as decimal?);
            }
            else
            {
                //Flowing density and flowing values will be used instead of observed values
                _input.SetValues(asOfDate,
                                 row[_ticketColRef.temp_line] as decimal?,
                                 row[_ticketColRef.press] as decimal?,
                                 row[_ticketColRef.flw_density] as decimal?,
                                 row[_ticketColRef.temp_line] as decimal?,
                                 row[_ticketColRef.press] as decimal?);
            }
            // Runs only after SetValues. Results and validity land in _output, and its Info object
            // is what this method returns.
            _calc.Calculate(_input, _output);

            if (_output.Info.IsValid)
            {
                // API uses the unrounded CTL. API_81 multiplies CTL by CPL and stores each in its
                // own column. API_2007 uses the rounded CTPL. Each |= keeps ValuesChanged true
                // once any write reports a change.
                switch (_calc.CalcMethod)
                {
                    case "API":
                        ctl = _output.CTL;
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.temp_corr_fact, _ticketDef.TempCorrFact, ctl);
                        break;
                    case "API_81":
                        if (_output.CTL.HasValue && _output.CPL.HasValue)
                            ctl = _output.CTL.Value * _output.CPL.Value;
                        else
                            ctl = null;
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.temp_corr_fact, _ticketDef.TempCorrFact, _output.CTL);
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.press_corr_fact, _ticketDef.TempCorrFact, _output.CPL);
                        break;
                    case "API_2007":
                        ctl = _output.CTPLRounded;
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.temp_corr_fact, _ticketDef.TempCorrFact, _output.CTPLRounded);
                        break;
                }
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.density, _ticketDef.Density, _output.DensityRounded);
            }
            else
            {
                if (!onceOff) //Only want to null out the density if these are not onceoff
                        _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.density);

                // Volume and both factors are cleared even in the stored-density case. liq_vol may
                // still be rewritten below when the row has a meter factor.
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.liq_vol);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.temp_corr_fact);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.press_corr_fact);
            }

           
            // now calculate the calculated liquid volume
            decimal? flwLiqVol = row.GetNullableDecimal(_ticketColRef.flw_liq_vol);
            // When both the factor and the meter factor are present, their product is rounded to
            // four places away from zero. For example, 0.99875 × 1.0002 = 0.99894975, which rounds
            // to 0.9989. When only one is present, that one is used. The ctl-only branch uses
            // Math.Round, which rounds decimal midpoints to even, so 0.99885 becomes 0.9988 there.
            decimal? facmtr = row.GetNullableDecimal(_ticketColRef.mtr_factor);
            if (facmtr != null && ctl != null)
                ctl = MathUtils.Round(ctl * facmtr, 4, MathUtils.MidpointRounding.AwayFromZero);
            else if (facmtr != null)
                ctl = MathUtils.Round(facmtr, 4, MathUtils.MidpointRounding.AwayFromZero);
            else if (ctl != null)
                ctl = Math.Round((decimal)ctl, 4);


            // With ctl null the lifted product is null, so a null is passed for liq_vol.
            if (flwLiqVol.HasValue)
            {
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.liq_vol, _ticketDef.LiqVol, (flwLiqVol * ctl));
            }
            else
            {
                // A missing flowing volume does not stop the method: it adds a warning with a
                // localized label and clears liq_vol.
                _output.Info.AddWarning(new MissingInputCalcWarning(Resources.ResMgr.GetString("Calc.Generic.OilVolume", "oil volume")));
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.liq_vol);
            }
            return _output.Info;
        }
    }
}
