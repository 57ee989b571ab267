/*
 * Corrects a ticket's flowing liquid volume for temperature and pressure by the API method the
 * item resolves for the date. The inputs use the row's stored density when DENSITY_M is not
 * MANUAL_OBS and a density exists. Otherwise they use flw_density, with obs_temp as the first
 * temperature and temp as the second. The factor and density from the calc are written back, and
 * liq_vol becomes flw_liq_vol times that factor, with no meter factor or extra rounding. The calc,
 * input and output objects are created once and reused by every call.
 */
using System;

using System.Data;
using System.Text;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Provides API Volume correction calculation on a batch ticket.
    /// </summary>
    public class TicketAPIVolumeCorrectionCalcWrapper : ICalcWrapper
    {
        private APIVolumeCorrectionCalc _calc = null;
        private APIVolumeCorrectionCalcInput _input = null;
        private APIVolumeCorrectionCalcOutput _output = null;

        private TicketColRef _ticketColRef = null;
        private TicketDef _ticketDef = new TicketDef();

        public TicketAPIVolumeCorrectionCalcWrapper(TicketColRef ticketColRef, UnitSystem units)
        {
            _calc = new APIVolumeCorrectionCalc(units);
            _ticketColRef = ticketColRef;

            _input = new APIVolumeCorrectionCalcInput(_calc,
                                                      _ticketDef.FlwDensity.Uom,
                                                      _ticketDef.Temp.Uom,
                                                      _ticketDef.Press.Uom,
                                                      "1/degF",
                                                      _ticketDef.FlwLiqVol.Uom);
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
            // Factor picked by the method switch. It is null after an invalid run or an unhandled
            // method, and then liq_vol is null too.
            decimal? ctl = null;
            bool onceOff = false;

            // calculate temperature and/or pressure correction factors
            _calc.ResolveCorrectionMethod(item, asOfDate, true);

            // A null DENSITY_M, or any value other than MANUAL_OBS, uses the stored density when
            // the row has one.
            String densM = item.GetPropertyCodeListValue("DENSITY_M", asOfDate);
            if (densM != "MANUAL_OBS" && row[_ticketColRef.density] != DBNull.Value)
            {
                //Density and obs values will be used
                onceOff = true;
                // This four-argument form passes temp, press and the stored density. It also sets
                // onceOff, so a failed calculation keeps that density.
                _input.SetValues(asOfDate,
                                 row[_ticketColRef.temp] as decimal?,
                                 row[_ticketColRef.press] as decimal?,
                                 row[_ticketColRef.density] as decimal?);
            }
            else
            {
                //Flowing density and flowing values will be used
                _input.SetValues(asOfDate, 
                                 row[_ticketColRef.obs_temp] as decimal?,
                                 row[_ticketColRef.press] as decimal?,
                                 row[_ticketColRef.flw_density] as decimal?, 
                                 row[_ticketColRef.temp] as decimal?,
                                 row[_ticketColRef.press] as decimal?);
            }
            _calc.Calculate(_input, _output);

            // Validity decides between writing results and clearing outputs. The returned Info
            // carries warnings and the ValuesChanged flag accumulated through each |=.
            if (_output.Info.IsValid)
            {
                // API uses the unrounded CTL. API_81 uses the product of the unrounded CTL and
                // CPL, which is null if either is missing. API_2007 uses the rounded CTPL.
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

                // Volume and both factors are cleared even when the stored density is kept.
                // liq_vol is written again below.
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.liq_vol);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.temp_corr_fact);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.press_corr_fact);
            }

            // now calculate the calculated liquid volume
            decimal? flwLiqVol = row[_ticketColRef.flw_liq_vol] as decimal?;
            // The lifted product is null when ctl is null, for example after an invalid
            // calculation, so liq_vol stays cleared. A missing flowing volume adds a localized
            // warning instead.
            if (flwLiqVol.HasValue)
            {
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.liq_vol, _ticketDef.LiqVol, (flwLiqVol * ctl));
            }
            else
            {
                _output.Info.AddWarning(new MissingInputCalcWarning(Resources.ResMgr.GetString("Calc.Generic.OilVolume", "oil volume")));
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.liq_vol);
            }

            return _output.Info;
        }
    }
}
