/*
 * Corrects a tank ticket's opening and closing volumes and writes their difference as the ticket's
 * liquid volume. The same calc, input and output objects run twice per Calculate call, first with
 * open_temp and then with close_temp. Pressure is always zero psig converted into the input's
 * units. Each pass writes its own factor columns and the density, then multiplies open_f_liq_vol
 * or close_f_liq_vol by the chosen factor. The open pass must come first, because its density
 * write can change which input layout the close pass takes.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    /// <summary>
    /// Provides API Volume correction calculation on a batch ticket.
    /// </summary>
    public class TankTicketAPIVolumeCorrectionCalcWrapper : ICalcWrapper
    {
        private APIVolumeCorrectionCalc _calc = null;
        private APIVolumeCorrectionCalcInput _input = null;
        private APIVolumeCorrectionCalcOutput _output = null;

        private TicketColRef _ticketColRef;
        private TicketDef _ticketDef = new TicketDef();
        private TankDef _tankDef = new TankDef();

        public TankTicketAPIVolumeCorrectionCalcWrapper(TicketColRef ticketColRef, UnitSystem units)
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

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row)
        {
            // Multiplier applied to the net volume of RECEIPT tickets only.
            int sign = -1;
            decimal? openCorrLiqVol = null;
            decimal? closeCorrLiqVol = null;

            _calc.ResolveCorrectionMethod(item, asOfDate, true);

            // Open volume calculation
            bool onceOnly = false;
            decimal? correctionFactor = null;
            decimal? flwObsRho = null;

            // The property code here is DENSITY_M. Any value other than MANUAL_OBS, including
            // null, takes the stored density when the row has one.
            string densM = item.GetPropertyCodeListValue("DENSITY_M", asOfDate);
            if (densM != "MANUAL_OBS" && row[_ticketColRef.density] != DBNull.Value)
            {
                onceOnly = true;
                // Pressure is not read from the row: zero psig is converted into the input's
                // pressure unit, so both passes correct at zero gauge pressure.
                _input.SetValues(asOfDate,
                                 row[_ticketColRef.open_temp] as decimal?,
                                 UnitConverterCache.Convert("psig", _input.PressureUom, decimal.Zero),
                                 row[_ticketColRef.density] as decimal?);
            }
            else
            {
                // The observed layout pairs the temp column and flw_density with open_temp as the
                // second temperature. The zero-psig pressure is converted once into ObsPressUom
                // and once into PressureUom.
                _input.SetValues(asOfDate,
                                 row[_ticketColRef.temp] as decimal?,
                                 UnitConverterCache.Convert("psig", _input.ObsPressUom, decimal.Zero),
                                 row[_ticketColRef.flw_density] as decimal?,
                                 row[_ticketColRef.open_temp] as decimal?,
                                 UnitConverterCache.Convert("psig", _input.PressureUom, decimal.Zero));
            }
            _calc.Calculate(_input, _output);

            if (_output.Info.IsValid)
            {
                // API and API_2007 use the rounded factor as is. API_81 multiplies the rounded CTL
                // and CPL and rounds again to four places away from zero. For example, 0.9985 ×
                // 1.0003 = 0.99879955, which rounds to 0.9988.
                switch (_calc.CalcMethod)
                {
                    case "API":
                        correctionFactor = _output.CTLRounded;
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.open_temp_cf, _ticketDef.TempCorrFact, correctionFactor);
                        break;
                    case "API_81":
                        correctionFactor = MathUtils.Round(_output.CTLRounded.Value * _output.CPLRounded.Value, 4, MathUtils.MidpointRounding.AwayFromZero);
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.open_temp_cf, _ticketDef.TempCorrFact, _output.CTLRounded);
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.open_press_cf, _ticketDef.TempCorrFact, _output.CPLRounded);
                        break;
                    case "API_2007":
                        correctionFactor = _output.CTPLRounded;
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.open_temp_cf, _ticketDef.TempCorrFact, _output.CTPLRounded);
                        break;
                }
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.density, _ticketDef.Density, _output.DensityRounded);
            }
            else
            {
                // Density is kept when it was an input to this pass.
                if (!onceOnly)
                    _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.density);

                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.open_liq_vol);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.open_temp_cf);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.open_press_cf);
            }

            // A missing open volume only adds a warning. The product below is then null, and
            // open_liq_vol is written as null. The multiplication also runs after an invalid
            // calculation, where correctionFactor is null.
            decimal? openLiqVol = row[_ticketColRef.open_f_liq_vol] as decimal?;
            if (!openLiqVol.HasValue)
            {
                _output.Info.AddWarning(new MissingInputCalcWarning(Resources.ResMgr.GetString("Calc.Generic.OpenLiqVolume", "open liquid volume")));
            }

            flwObsRho = openLiqVol * correctionFactor;

            openCorrLiqVol = flwObsRho;
            _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.open_liq_vol, _ticketDef.OpenLiqVol, openCorrLiqVol);

            // Close volume calculation
            correctionFactor = null;
            // Both values are reset so an open-pass factor cannot scale the close volume when the
            // close calculation is invalid or uses an unhandled method.
            flwObsRho = null;

            // This step has no DENSITY_M check. A density already stored, or written by a valid
            // open pass, sends the close pass to the four-argument form with close_temp.
            if (row[_ticketColRef.density] != DBNull.Value)
            {
                _input.SetValues(asOfDate,
                                 row[_ticketColRef.close_temp] as decimal?,
                                 Velroren.AvocetVM.Calculation.UnitConverterCache.Convert("psig", _input.PressureUom, decimal.Zero),
                                 row[_ticketColRef.density] as decimal?);
            }
            else
            {
                _input.SetValues(asOfDate,
                                 row[_ticketColRef.temp] as decimal?,
                                 Velroren.AvocetVM.Calculation.UnitConverterCache.Convert("psig", _input.ObsPressUom, decimal.Zero),
                                 row[_ticketColRef.flw_density] as decimal?,
                                 row[_ticketColRef.close_temp] as decimal?,
                                 Velroren.AvocetVM.Calculation.UnitConverterCache.Convert("psig", _input.PressureUom, decimal.Zero));
            }
            _calc.Calculate(_input, _output);

            if (_output.Info.IsValid)
            {
                switch (_calc.CalcMethod)
                {
                    case "API":
                        correctionFactor = _output.CTLRounded;
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.close_temp_cf, _ticketDef.TempCorrFact, correctionFactor);
                        break;
                    case "API_81":
                        correctionFactor = MathUtils.Round(_output.CTLRounded.Value * _output.CPLRounded.Value, 4, MathUtils.MidpointRounding.AwayFromZero);
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.close_temp_cf, _ticketDef.TempCorrFact, _output.CTLRounded);
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.close_press_cf, _ticketDef.TempCorrFact, _output.CPLRounded);
                        break;
                    case "API_2007":
                        correctionFactor = _output.CTPLRounded;
                        _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.close_temp_cf, _ticketDef.TempCorrFact, _output.CTPLRounded);
                        break;
                }
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.density, _ticketDef.Density, _output.DensityRounded);
            }
            else
            {
                // Density is cleared only when the open pass produced no corrected volume and
                // density was not an input. A density that served a valid open volume therefore
                // survives a failed close pass.
                if (!openCorrLiqVol.HasValue && !onceOnly)
                    _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.density);

                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.close_liq_vol);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.close_temp_cf);
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.close_press_cf);
            }

            decimal? closeLiqVol = row[_ticketColRef.close_f_liq_vol] as decimal?;
            if (!closeLiqVol.HasValue)
            {
                _output.Info.AddWarning(new MissingInputCalcWarning(Resources.ResMgr.GetString("Calc.Generic.CloseLiqVolume", "closing liquid volume")));
            }

            // As with the open volume, a null volume or a null factor leaves the product null.
            flwObsRho = closeLiqVol * correctionFactor;

            closeCorrLiqVol = flwObsRho;
            _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.close_liq_vol, _ticketDef.CloseLiqVol, closeCorrLiqVol);

            // The net volume is open minus close, and only a RECEIPT type flips its sign. For
            // example, a RECEIPT with open 300 and close 500 gives -200, which sign turns into
            // 200. Null, empty or other types keep open minus close.
            if (openCorrLiqVol.HasValue && closeCorrLiqVol.HasValue)
            {
                openCorrLiqVol = (openCorrLiqVol - closeCorrLiqVol);

                string ticketType = row[_ticketColRef.type] as string;
                if (!string.IsNullOrEmpty(ticketType))
                {
                    if (ticketType == "RECEIPT")
                    {
                        openCorrLiqVol *= sign;
                    }
                }
                _output.Info.ValuesChanged |= CalcUtils.TrySetValue(row, _ticketColRef.liq_vol, _ticketDef.LiqVol, openCorrLiqVol);
            }
            else
            {
                // If either corrected volume is missing, the net volume is cleared.
                _output.Info.ValuesChanged |= CalcUtils.TrySetNull(row, _ticketColRef.liq_vol);
            }

            return _output.Info;
        }
    }
}
