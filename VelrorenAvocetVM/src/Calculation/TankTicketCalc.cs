/*
 * Drives the calculation of a tank ticket row: given a DataRow of ticket values and the column
 * that changed, it decides which dependent steps must run and writes their results back into the
 * row. The public Recalculate and Calculate overloads all funnel into _Calculate. That method
 * reads the ticket date and picks a calculation method and strap type from item properties. It
 * then runs open and close TankCalc instances for gauge methods, optional shell, roof and volume
 * correction wrappers, the gross/net/diff split, and finally the ticket volume. Each step ORs a
 * changed flag, so the returned CalcResultInfo reports whether any cell was written.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// Column references and sub-calculators are built once in the constructor and reused. The
    /// three wrapper fields are overwritten inside _Calculate, so they are shared by every call
    /// made on the same instance.
    /// </summary>
    public class TankTicketCalc
    {
        #region Fields (12) 

        /// <summary>
        /// Ordinal of the ticket's date column. When that cell is null or not a DateTime,
        /// _Calculate skips every step and returns an empty result.
        /// </summary>
        private int _dateTimeOrdinal;
        /// <summary>
        /// Property definitions passed with column ordinals to the CalcUtils setters and used to
        /// look up item property names.
        /// </summary>
        private TicketDef _ticketDef = new TicketDef();
        private TicketColRef _ticketColRef;
        private TankDef _tankDef = new TankDef();
        /// <summary>
        /// Null when built through the three-argument constructor; it is passed as-is to both
        /// TankCalc instances.
        /// </summary>
        private TankStrapColRef _strapColRef;
        private TankStrapDetColRef _strapDetColRef;
        /// <summary>
        /// Separate TankCalc instances for the opening and closing gauge, each fixed to its own
        /// calculation type.
        /// </summary>
        private TankCalc _openTankCalc;
        private TankCalc _closeTankCalc;
        /// <summary>
        /// Splits liquid volume into oil and water from the configured gross, fraction, net and
        /// diff columns. _Calculate calls it only for rows treated as water.
        /// </summary>
        private GrossNetDiffCalculator _gndCalc;
        /// <summary>
        /// Correction wrappers are chosen per call by the calculation method. The API wrapper is
        /// set on every dated call, but shell and roof stay null until the first gauge-method run.
        /// </summary>
        private ICalcWrapper _apiWrapper;
        private ICalcWrapper _shellWrapper;
        private ICalcWrapper _roofWrapper;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Constructor exists solely to prevent it from being invoked.
        /// </summary>
        private TankTicketCalc() { }
        /// <summary>
        /// Form without a strap header reference; it delegates with null for strapColRef.
        /// </summary>
        public TankTicketCalc(TicketColRef ticketColRef, TankStrapDetColRef strapDetColRef, int dateTimeOrdinal)
            : this(ticketColRef, null, strapDetColRef, dateTimeOrdinal)
        { }

        public TankTicketCalc(TicketColRef ticketColRef, TankStrapColRef strapColRef, TankStrapDetColRef strapDetColRef, int dateTimeOrdinal)
        {
            _ticketColRef = ticketColRef;
            _strapColRef = strapColRef;
            _strapDetColRef = strapDetColRef;
            _dateTimeOrdinal = dateTimeOrdinal;

            // Configured with the liquid, oil, water and BS&W fraction column names and the list
            // of sources it may calculate from.
            _gndCalc = new GrossNetDiffCalculator(
                _ticketColRef.liq_vol.ColumnName,
                _ticketColRef.oil_vol.ColumnName,
                _ticketColRef.water_vol.ColumnName,
                _ticketColRef.bsw_vol_frac.ColumnName,
                _ticketDef.LiqVol,
                _ticketDef.BswVolFrac,
                new GrossNetDiffCalculator.CalcSource[] {
                    GrossNetDiffCalculator.CalcSource.Gross,
                    GrossNetDiffCalculator.CalcSource.Fraction,
                    GrossNetDiffCalculator.CalcSource.Net,
                    GrossNetDiffCalculator.CalcSource.Diff
                });
            _gndCalc.IsNetDiffClipped = true;

            _openTankCalc = new TankCalc(ticketColRef, strapColRef, strapDetColRef, TankCalc.TankCalcType.OpenLiquidVolume);
            _closeTankCalc = new TankCalc(ticketColRef, strapColRef, strapDetColRef, TankCalc.TankCalcType.CloseLiquidVolume);
        }

        #endregion Constructors 

        #region Methods (8) 

        // Public Methods (5) 

        /// <summary>
        /// Performs a full ticket calculation.  
        /// </summary>
        /// <param name="item">Tank Item or Ticket Item</param>
        /// <param name="row">Ticket DataRow</param>
        /// <param name="strapDetTable">Tank Strap DataTable</param>
        /// <returns>Object containing calculation results</returns>
        public CalcResultInfo Recalculate(Item item, DataRow row, DataTable strapDetTable)
        {
            // Supplies an empty strap header table so callers without header data can still run
            // the full calculation.
            return Recalculate(item, row, new DataTable(), strapDetTable);
        }

        /// <summary>
        /// Performs a full ticket calculation.  
        /// </summary>
        /// <param name="item">Tank Item or Ticket Item</param>
        /// <param name="row">Ticket DataRow</param>
        /// <param name="strapTable">Tank Strap Header DataTable</param>
        /// <param name="strapDetTable">Tank Strap DataTable</param>
        /// <returns>Object containing calculation results</returns>
        public CalcResultInfo Recalculate(Item item, DataRow row, DataTable strapTable, DataTable strapDetTable)
        {
            // Full run: all step flags start true and the split starts from gross. The source
            // ordinal is -1 and the source column name is empty.
            return _Calculate(item, -1, string.Empty, row, strapTable, strapDetTable,
                true, true, true, true, true, GrossNetDiffCalculator.CalcSource.Gross);
        }

        /// <summary>
        /// Performs an optimized ticket calculation, based on the specified source column.
        /// </summary>
        /// <param name="item">Tank Item or Ticket Item</param>
        /// <param name="row">Ticket DataRow</param>
        /// <param name="sourceColumn">Column to begin calculation from.</param>
        /// <returns>Object containing calculation results</returns>
        public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row, DataTable strapDetTable)
        {
            // Empty strap header table, as in the three-argument Recalculate.
            return Calculate(item, sourceColumn, row, new DataTable(), strapDetTable);
        }

        /// <summary>
        /// Performs an optimized ticket calculation, based on the specified source column.
        /// </summary>
        /// <param name="item">Tank Item or Ticket Item</param>
        /// <param name="row">Ticket DataRow</param>
        /// <param name="strapTable">Tank Strap Header DataTable</param>
        /// <param name="strapDetTable">Tank Strap DataTable</param>
        /// <param name="sourceColumn">Column to begin calculation from.</param>
        /// <returns>Object containing calculation results</returns>
        public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row, DataTable strapTable, DataTable strapDetTable)
        {
            // Maps the column name to its ticket column reference, then to an ordinal that
            // _Calculate compares against known columns.
            int sourceOrdinal = (int)_ticketColRef.GetColumnReference(sourceColumn);

            // Optimized run: every step flag starts false and no split source is set. Only the
            // steps switched on by the source column, or forced by later results, run.
            return _Calculate(item, sourceOrdinal, sourceColumn, row, strapTable, strapDetTable,
                    false, false, false, false, false, null);
        }

        // Private Methods (3) 

        private CalcResultInfo _Calculate(Item item, int sourceOrdinal, string sourceColumn, DataRow row, DataTable strapTable, DataTable strapDetTable,
            bool calcOpen, bool calcClose, bool calcGnd, bool calcApi, bool calcTicket, GrossNetDiffCalculator.CalcSource? calcSource)
        {
            // Multiplier applied to the flow volume for RECEIPT tickets when no volume correction
            // is used.
            int receiptFactor = -1;
            // Used in oil = gross * (factor - fraction), so the non-water split is gross times one
            // minus the BS&W fraction.
            int factor = 1;

            CalcResultInfo crInfo = new CalcResultInfo();

            // Every step depends on the ticket date. When this cell is DBNull or not a DateTime,
            // the method returns the empty result without touching the row.
            DateTime? asOf = row[_dateTimeOrdinal] as DateTime?;
            if (asOf != null)
            {
                // Open and close tank calculations are switched on for every dated call whatever
                // the source column. Only the open/close flow-volume branch below turns them back
                // off.
                calcOpen = true;
                calcClose = true;

                /// Need to calculate the ticket volume based on open/close difference
                /// anytime the ticket volume has changed.
                ///
                if (sourceOrdinal.IsOneOf(
                    _ticketColRef.product, _ticketColRef.ovrd_ticket_vol,
                    _ticketColRef.purchaser_vol, _ticketColRef.use_purch_vol))
                {
                    calcTicket = true;
                }
                // On Open Level or Temp scenarios, it also changes the Open Lvl Display column too, so that gets calculated also.
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.open_lvl, _ticketColRef.open_lvl_ft, _ticketColRef.open_lvl_in, _ticketColRef.open_lvl_frac))
                {
                    // A level change resets the open level display increment to the item default
                    // before the open tank calculation runs. The default is 4 when no increment
                    // unit is configured.
                    decimal dflOpenDispFraction = _GetDefaultIncrement(item, asOf);
                    crInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)(DbColRef)_ticketColRef.open_lvl_fr_d, _ticketDef.OpenLvlFrD, dflOpenDispFraction);
                    calcOpen = true;
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.open_lvl_pct, _ticketColRef.open_lvl_fr_d))
                {
                    calcOpen = true;
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.close_lvl, _ticketColRef.close_lvl_ft, _ticketColRef.close_lvl_in, _ticketColRef.close_lvl_frac))
                {
                    decimal dflCloseDispFraction = _GetDefaultIncrement(item, asOf);
                    // Same reset as the open level branch, applied to the close level display
                    // increment.
                    crInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)(DbColRef)_ticketColRef.close_lvl_fr_d, _ticketDef.CloseLvlFrD, dflCloseDispFraction);
                    calcClose = true;
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.close_lvl_pct, _ticketColRef.close_lvl_fr_d))
                {
                    calcClose = true;
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.open_liq_vol, _ticketColRef.close_liq_vol,
                    _ticketColRef.open_oil_vol, _ticketColRef.close_oil_vol,
                    _ticketColRef.open_wat_vol, _ticketColRef.close_wat_vol))
                {
                    /// Do nothing.  Not supposed to happen for a tank ticket calc.
                    /// Scenario where GND volumes change
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.open_f_liq_vol, _ticketColRef.close_f_liq_vol))
                {
                    /// Not supposed to happen for a tank ticket calc.
                    /// Scenario where Floating Roof is involved, and also shell temp corr.
                    calcOpen = false;
                    // Turns off both tank calculations set above, so a flow-volume edit skips the
                    // gauge step.
                    calcClose = false;
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.bsw_vol_frac))
                {
                    /// Calc the GND volumes according to neat BS&W fraction, and forward.
                    calcGnd = true;
                    // Fraction as source means the split is derived from the liquid volume and the
                    // edited fraction.
                    calcSource = GrossNetDiffCalculator.CalcSource.Fraction;
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.sand_vol_frac))
                {
                    /// Calc the GND volumes according to neat Sand fraction.  Not forwarded, since
                    /// it does not affect any of the parent calcs.
                    calcGnd = true;
                    calcSource = GrossNetDiffCalculator.CalcSource.Fraction;
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.water_vol))
                {
                    calcGnd = true;
                    // Each direct volume edit selects the matching split source: water uses Diff,
                    // oil uses Net and liquid uses Gross.
                    calcSource = GrossNetDiffCalculator.CalcSource.Diff;
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.oil_vol))
                {
                    calcGnd = true;
                    calcSource = GrossNetDiffCalculator.CalcSource.Net;
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.liq_vol))
                {
                    calcGnd = true;
                    calcSource = GrossNetDiffCalculator.CalcSource.Gross;
                }
                else if (sourceOrdinal.IsOneOf(
                    _ticketColRef.temp, _ticketColRef.obs_temp,
                    _ticketColRef.press, _ticketColRef.density,
                    _ticketColRef.open_temp, _ticketColRef.close_temp,
                    _ticketColRef.flw_density,
                    _ticketColRef.open_f_liq_vol, _ticketColRef.close_f_liq_vol,
                    _ticketColRef.flw_liq_vol))
                {
                    /// Scenario where correction is applied to the Open and Close Vols, but not via the Tank Item Definition,
                    /// so Open/Close Flow Vols need to be back populated to retain consistent calculations.
                    calcApi = true;
                }

                string calculationMethod;
                string strapType;

                // Defaults before reading item properties: non-tank items fall back to DE_VOL,
                // tank items to GAUGE_VOL, and the strap type to NONE.
                calculationMethod = "DE_VOL";

                strapType = "NONE";

                if (item.ItemType == "TANK")
                {
                    calculationMethod = "GAUGE_VOL";
                }

                // Item property values as of the ticket date override the defaults above.
                calculationMethod = item.GetPropertyCodeListValue(_tankDef.TicketM.Name, asOf.Value, calculationMethod);
                strapType = item.GetPropertyCodeListValue(_tankDef.StrapType.Name, asOf.Value, strapType);

                // A NONE strap type with GAUGE_VOL or GAUGE_MASS is reported as a configuration
                // error. The error is added to the result, but the calculation still continues.
                if (strapType == "NONE")
                {
                    if (calculationMethod == "GAUGE_VOL" || calculationMethod == "GAUGE_MASS")
                    {
                        crInfo.AddError(new CalcError(ResMgr.GetStringFormat("Calc.TankTicketCalc.InvalidStrapType", "Configuration error: {0} cannot be none when {1} = {2}", new object[] { _tankDef.StrapType.Label, _tankDef.TicketVolCorrM.Label, calculationMethod })));
                    }
                }

                // subCalcResults is set when a gauge step runs. isDensityEmbedded marks the DE
                // methods, which later skip shell, roof and the flow-volume rewrite.
                CalcResultInfo subCalcResults = null;
                bool isDensityEmbedded = false;

                switch (calculationMethod)
                {
                    // For this method, all open and close level and volume cells are cleared. If
                    // any cell was actually cleared, the volume correction step is forced.
                    case "DE_MASS":
                        // Tank Ticket Volume Calculation (Both Open and Close).
                        // Open and Close Flow (Level/Temp/Press) still need to be back populated
                        // for downstream calculation in AVOCET Core.
                        bool isNullSet = false;
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_f_liq_vol);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_liq_vol);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_lvl_ft);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_lvl_in);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_lvl_frac);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_lvl);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_f_liq_vol);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_liq_vol);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_lvl_ft);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_lvl_in);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_lvl_frac);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_lvl);
                        calcApi |= isNullSet;
                        _apiWrapper = new TicketAPIVolumeCorrectionCalcWrapper(_ticketColRef, CalcUtils.GetUnitSystem(item, asOf.Value));
                        crInfo.ValuesChanged |= isNullSet;
                        isDensityEmbedded = true;

                        break;

                    // Same clearing and wrapper choice as DE_MASS.
                    case "DE_VOL":
                        // Tank Ticket Volume Calculation (Both Open and Close).
                        // Open and Close Flow (Level/Temp/Press) still need to be back populated
                        // for downstream calculation in AVOCET Core.
                        isNullSet = false;
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_f_liq_vol);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_liq_vol);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_lvl_ft);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_lvl_in);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_lvl_frac);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.open_lvl);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_f_liq_vol);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_liq_vol);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_lvl_ft);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_lvl_in);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_lvl_frac);
                        isNullSet |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.close_lvl);
                        calcApi |= isNullSet;
                        _apiWrapper = new TicketAPIVolumeCorrectionCalcWrapper(_ticketColRef, CalcUtils.GetUnitSystem(item, asOf.Value));
                        crInfo.ValuesChanged |= isNullSet;
                        isDensityEmbedded = true;

                        break;

                    // Any other method, GAUGE_MASS included, takes the gauge path.
                    case "GAUGE_VOL":
                    default:
                        /// AVOCET Tank Calculation for Gauge Volume Method.
                        if (calcOpen)
                        {
                            // If the tank calculation changed any open values, the volume
                            // correction step is forced.
                            subCalcResults = _openTankCalc.Calculate(item, sourceColumn, row, strapTable, strapDetTable);
                            calcApi |= subCalcResults.ValuesChanged;
                            crInfo.Append(subCalcResults);
                        }

                        if (calcClose)
                        {
                            subCalcResults = _closeTankCalc.Calculate(item, sourceColumn, row, strapTable, strapDetTable);
                            calcApi |= subCalcResults.ValuesChanged;
                            crInfo.Append(subCalcResults);
                        }

                        if ((calcOpen || calcClose))
                        {
                            // Recomputes flow and liquid volume as open minus close, after the
                            // tank calculations have updated both ends.
                            calcApi |= _CalcDiffs(row);
                        }

                        // All three wrappers are rebuilt with the item's unit system as of the
                        // ticket date.
                        _apiWrapper = new TankTicketAPIVolumeCorrectionCalcWrapper(_ticketColRef, CalcUtils.GetUnitSystem(item, asOf.Value));
                        _shellWrapper = new TankTicketAPIShellTempCorrCalcWrapper(_ticketColRef, CalcUtils.GetUnitSystem(item, asOf.Value));
                        _roofWrapper = new TankTicketAPIFloatRoofCalcWrapper(_ticketColRef, CalcUtils.GetUnitSystem(item, asOf.Value));

                        break;
                }

                // The wrapper fields live on the instance and stay set after a gauge run, so
                // they are skipped for density-embedded runs.
                if (!isDensityEmbedded && _shellWrapper != null && item.GetPropertyCodeListValue(_tankDef.ShellTempCorrM.Name, asOf.Value, "NONE") != "NONE")
                {
                    // Shell temperature and floating roof corrections run only when the item names
                    // a method other than NONE, and each one forces the volume correction step.
                    crInfo.Append(_shellWrapper.Calculate(item, asOf.Value, row));
                    calcApi = true;
                }

                if (!isDensityEmbedded && _roofWrapper != null && item.GetPropertyCodeListValue(_tankDef.RoofCorrM.Name, asOf.Value, "NONE") != "NONE")
                {
                    crInfo.Append(_roofWrapper.Calculate(item, asOf.Value, row));
                    calcApi = true;
                }

                // After this step, whichever correction branch runs, the split is always redone
                // from gross.
                if (calcApi && _apiWrapper != null)
                {
                    string ticketVolCorrM = item.GetPropertyCodeListValue(_tankDef.TicketVolCorrM.Name, asOf.Value, "NONE");

                    /// Ignore the API volume correction setting (which in this case was loaded from the tank item),
                    /// for a water ticket, and apply no correction.
                    ///
                    string product = row[(int)(DbColRef)_ticketColRef.product].ToString();
                    if (product == "WATER")
                    {
                        ticketVolCorrM = "NONE";
                    }

                    switch (ticketVolCorrM)
                    {
                        // Any of the three API standards is handled by the wrapper built for this
                        // method.
                        case "API":
                        case "API_81":
                        case "API_2007":
                            crInfo.Append(_apiWrapper.Calculate(item, asOf.Value, row));
                            break;

                        case "NONE":
                        default:
                            // For gauge methods without correction, flow volume is the uncorrected
                            // open minus close, negated for receipts. For example, open 500 and
                            // close 300 give 200, or -200 for a RECEIPT. The result is null if
                            // either end is missing.
                            if (!isDensityEmbedded)
                            {
                                decimal? openVol = row[(int)(DbColRef)_ticketColRef.open_f_liq_vol] as decimal?;
                                decimal? closeVol = row[(int)(DbColRef)_ticketColRef.close_f_liq_vol] as decimal?;
                                decimal? dValue = openVol.HasValue && closeVol.HasValue ? openVol - closeVol : (decimal?)null;
                                string ticketType = row[(int)(DbColRef)_ticketColRef.type] as string;

                                if (!string.IsNullOrEmpty(ticketType) && ticketType == "RECEIPT")
                                {
                                    dValue = dValue * receiptFactor;
                                }
                                crInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)(DbColRef)_ticketColRef.flw_liq_vol, _ticketDef.FlwLiqVol, dValue);
                            }

                            // With no correction, the corrected columns mirror the flow columns
                            // and all four correction factors are set to 1.
                            crInfo.ValuesChanged |= CalcUtils.TryCopyValue(row, (int)(DbColRef)_ticketColRef.open_f_liq_vol, (int)(DbColRef)_ticketColRef.open_liq_vol, _ticketDef.OpenLiqVol);
                            crInfo.ValuesChanged |= CalcUtils.TryCopyValue(row, (int)(DbColRef)_ticketColRef.close_f_liq_vol, (int)(DbColRef)_ticketColRef.close_liq_vol, _ticketDef.CloseLiqVol);
                            crInfo.ValuesChanged |= CalcUtils.TryCopyValue(row, (int)(DbColRef)_ticketColRef.flw_density, (int)(DbColRef)_ticketColRef.density, _ticketDef.Density);
                            crInfo.ValuesChanged |= CalcUtils.TryCopyValue(row, (int)(DbColRef)_ticketColRef.flw_liq_vol, (int)(DbColRef)_ticketColRef.liq_vol, _ticketDef.LiqVol);
                            crInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)(DbColRef)_ticketColRef.open_temp_cf, _ticketDef.OpenTempCf, 1M);
                            crInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)(DbColRef)_ticketColRef.open_press_cf, _ticketDef.OpenPressCf, 1M);
                            crInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)(DbColRef)_ticketColRef.close_temp_cf, _ticketDef.CloseTempCf, 1M);
                            crInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)(DbColRef)_ticketColRef.close_press_cf, _ticketDef.ClosePressCf, 1M);

                            break;
                    }

                    // Corrected liquid volume may have changed, so the split is redone from gross.
                    calcGnd = true;
                    calcSource = GrossNetDiffCalculator.CalcSource.Gross;
                }


                // On an optimized run, calcSource stays null unless a volume, fraction or
                // correction step set it; in that case no split runs.
                if (calcGnd && calcSource != null)
                {
                    bool isWaterProduct = false;
                    string product = row[(int)(DbColRef)_ticketColRef.product].ToString();

                    // A row is treated as water when its product is WATER, or when the item's BS&W
                    // method, which defaults to WATER, is WATER.
                    if (product == "WATER")
                    {
                        isWaterProduct = true;
                    }
                    else if (item.GetPropertyCodeListValue(_tankDef.TicketBswM.Name, asOf.Value, "WATER") == "WATER")
                    {
                        isWaterProduct = true;
                    }

                    if (isWaterProduct)
                    {
                        // Perform Water Calcs here and not in GandNet calculator
                        if (calcSource == GrossNetDiffCalculator.CalcSource.Gross &&
                            (row[(int)(DbColRef)_ticketColRef.liq_vol] == DBNull.Value || row[(int)(DbColRef)_ticketColRef.bsw_vol_frac] == DBNull.Value))
                        {
                            // Without both liquid volume and fraction the split cannot be made
                            // from gross, so oil, water and sand are cleared.
                            crInfo.ValuesChanged |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.oil_vol);
                            crInfo.ValuesChanged |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.water_vol);
                            crInfo.ValuesChanged |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.sand);
                        }
                        else
                        {
                            // Otherwise the GND calculator fills oil and water, and sand is then
                            // taken out of the water volume.
                            crInfo.ValuesChanged |= _gndCalc.Calculate(row, calcSource.Value);

                            decimal? gross = row.GetNullableDecimal((int)(DbColRef)_ticketColRef.liq_vol);
                            decimal? bswFrac = row.GetNullableDecimal((int)(DbColRef)_ticketColRef.water_vol);
                            // The sand fraction is read by column name rather than through the
                            // column references. Example: liq_vol 100 and sand fraction 0.005 give
                            // sand 0.5, rounded away from zero to the Sand column's decimals, and
                            // water_vol drops by 0.5. With no fraction, sand stays null and water
                            // is written back unchanged.
                            decimal? sandThreeDecmialPlaceFrac = row.GetNullableDecimal("TICKET_SAND_VOL_FRAC");
                            decimal? sand = gross * sandThreeDecmialPlaceFrac;
                            if (sand != null)
                            {
                                sand = MathUtils.Round(sand, _ticketDef.Sand.Decimals, MathUtils.MidpointRounding.AwayFromZero);
                                bswFrac = bswFrac - sand;
                            }
                            crInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)(DbColRef)_ticketColRef.water_vol, _ticketDef.WaterVol, bswFrac);
                            crInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)(DbColRef)_ticketColRef.sand, _ticketDef.Sand, sand);
                            // The fraction is written back so the sand_vol_frac cell matches the
                            // value used.
                            crInfo.ValuesChanged |= CalcUtils.TrySetValue(row, (int)(DbColRef)_ticketColRef.sand_vol_frac, _ticketDef.SandVolFrac, sandThreeDecmialPlaceFrac);
                        }
                    }
                    else
                    {
                        // Non-water rows are split directly. Gross 100 with fraction 0.02 gives
                        // oil 98; a null gross or fraction gives null oil.
                        decimal? gross = row[(int)(DbColRef)_ticketColRef.liq_vol] as decimal?;
                        decimal? waterFrac = row[(int)(DbColRef)_ticketColRef.bsw_vol_frac] as decimal?;

                        crInfo.ValuesChanged = crInfo.ValuesChanged |
                            CalcUtils.TrySetValue(
                            row,
                            (int)(DbColRef)_ticketColRef.oil_vol,
                            _ticketDef.OilVol,
                            (gross * (factor - waterFrac)));

                        // Only tanks of type PRODUCTION (the default) get water = gross times
                        // fraction, which is 2 in the example above. Other tank types have water
                        // cleared.
                        if (item.GetPropertyCodeListValue(_tankDef.Type.Name, asOf.Value, "PRODUCTION") == "PRODUCTION")
                        {
                            /// The GND algorithm forgoes doing any calculations for water, since the value
                            /// for water vol is set to the same value as gross.  The GND calculator is only
                            /// intended to handled oil-specific cases.
                            crInfo.ValuesChanged = crInfo.ValuesChanged |
                                CalcUtils.TrySetValue(
                                row,
                                (int)(DbColRef)_ticketColRef.water_vol,
                                _ticketDef.WaterVol,
                                (gross * waterFrac));
                        }
                        else
                        {
                            crInfo.ValuesChanged |= CalcUtils.TrySetNull(row, (int)(DbColRef)_ticketColRef.water_vol);
                        }
                    }
                }

                // Ticket volume is recomputed on every dated call, after all volume steps have
                // finished.
                crInfo.ValuesChanged |= _CalcTicketVol(row);
            }

            return crInfo;
        }

        /// <summary>
        /// Sets calc_ticket_vol from the volume that matches the product. Sets ticket_vol by
        /// priority: the purchaser volume when use_purch_vol is true and a value exists, else the
        /// override, else the calculated volume. Returns whether any cell changed.
        /// </summary>
        private bool _CalcTicketVol(DataRow row)
        {
            bool valuesChanged = false;
            decimal? ovrdTicketVol = row.GetNullableDecimal((int)(DbColRef)_ticketColRef.ovrd_ticket_vol);
            decimal? purchVol = row.GetNullableDecimal((int)(DbColRef)_ticketColRef.purchaser_vol);
            bool? usePurchVol = row.GetNullableBool((int)(DbColRef)_ticketColRef.use_purch_vol);
            int? openCloseVolOrdinal = null;
            decimal? openCloseVol = null;

            string product = row.GetString((int)(DbColRef)_ticketColRef.product);

            // WATER uses water volume, OIL and CONDENSATE use oil volume, and any other or empty
            // product uses liquid volume.
            switch (product)
            {
                case "WATER":
                    openCloseVolOrdinal = (int)(DbColRef)_ticketColRef.water_vol;
                    break;

                case "OIL":
                case "CONDENSATE":
                    openCloseVolOrdinal = (int)(DbColRef)_ticketColRef.oil_vol;
                    break;

                default:
                    openCloseVolOrdinal = (int)(DbColRef)_ticketColRef.liq_vol;
                    break;
            }

            if (openCloseVolOrdinal != null)
            {
                openCloseVol = row.GetNullableDecimal(openCloseVolOrdinal.Value);
            }

            valuesChanged |= row.TrySetValue((int)(DbColRef)_ticketColRef.calc_ticket_vol, _ticketDef.CalcTicketVol, openCloseVol);

            // Example: with the use flag true but a null purchaser volume, the code falls through
            // to the override, then to the calculated volume.
            if (usePurchVol != null && usePurchVol.Value && purchVol != null)
            {
                valuesChanged |= row.TrySetValue((int)(DbColRef)_ticketColRef.ticket_vol, _ticketDef.TicketVol, purchVol);
            }
            else if (ovrdTicketVol != null)
            {
                valuesChanged |= row.TrySetValue((int)(DbColRef)_ticketColRef.ticket_vol, _ticketDef.TicketVol, ovrdTicketVol);
            }
            else
            {
                valuesChanged |= row.TrySetValue((int)(DbColRef)_ticketColRef.ticket_vol, _ticketDef.TicketVol, openCloseVol);
            }

            return valuesChanged;
        }

        /// <summary>
        /// Public access to the default level increment, so callers can use the same value that the
        /// level branches write.
        /// </summary>
        public decimal GetDefaultIncrement(Item item, DateTime? asOf)
        {
            return _GetDefaultIncrement(item, asOf);
        }

        /// <summary>
        /// Looks up the item's increment unit as of the date in the INCR_UOM code list and returns
        /// its VAL1. A null item or date, a missing property, an unknown code or a non-decimal VAL1
        /// all give 4.
        /// </summary>
        private decimal _GetDefaultIncrement(Item item, DateTime? asOf)
        {
            decimal? dValue = null;

            if (item != null && asOf != null && item.GetProperty(TankDef.IncrementUnitPropertyName) != null)
            {
                string unit = item.GetPropertyCodeListValue(_tankDef.IncrementUnit.Name, asOf.Value, string.Empty);
                DataRow row = CodeListCache.GetCodeRow("INCR_UOM", unit);
                if (row != null)
                {
                    dValue = row["VAL1"] as decimal?;
                }
            }

            return dValue == null ? 4m : (decimal)dValue;
        }
        #endregion Methods 

        /// <summary>
        /// Writes open minus close for two pairs: flow volumes go to flw_liq_vol and uncorrected
        /// liquid volumes to liq_vol, negated for RECEIPT tickets. A missing end gives null.
        /// Returns whether any cell changed.
        /// </summary>
        private bool _CalcDiffs(DataRow row)
        {
            int receiptFactor = -1;

            bool valuesChanged = false;

            int[] OpenColumnRefs = null;
            int[] CloseColumnRefs = null;
            int[] ColumnRefs = null;
            ItemPropertyDef[] ItemPropertyDefs = null;

            if (OpenColumnRefs == null)
            {
                OpenColumnRefs = new int[] {
                (int)(DbColRef)_ticketColRef.open_f_liq_vol, (int)(DbColRef)_ticketColRef.open_liq_vol
               };

                CloseColumnRefs = new int[] {
                (int)(DbColRef)_ticketColRef.close_f_liq_vol, (int)(DbColRef)_ticketColRef.close_liq_vol
               };

                ColumnRefs = new int[] { (int)(DbColRef)_ticketColRef.flw_liq_vol, (int)(DbColRef)_ticketColRef.liq_vol };

                ItemPropertyDefs = new ItemPropertyDef[] { _ticketDef.FlwLiqVol, _ticketDef.LiqVol };
            }

            // Index ii pairs the open, close, target and definition arrays, so all four must keep
            // the same order and length.
            for (int ii = 0; ii < OpenColumnRefs.Length; ii++)
            {
                decimal? Open = row[OpenColumnRefs[ii]] as decimal?;
                decimal? Close = row[CloseColumnRefs[ii]] as decimal?;
                decimal? OpenCloseDiff = (Open == null || Close == null) ? (decimal?)null : Open - Close;
                string ticketType = row[(int)(DbColRef)_ticketColRef.type] as string;

                if (!string.IsNullOrEmpty(ticketType) && ticketType == "RECEIPT")
                {
                    decimal? OpenCloseDiffMulti = (OpenCloseDiff == null) ? (decimal?)null : OpenCloseDiff * receiptFactor;
                    valuesChanged |= CalcUtils.TrySetValue(row, ColumnRefs[ii], ItemPropertyDefs[ii], OpenCloseDiffMulti);
                }
                else
                {
                    valuesChanged |= CalcUtils.TrySetValue(row, ColumnRefs[ii], ItemPropertyDefs[ii], OpenCloseDiff);
                }
            }

            return valuesChanged;
        }
    }
}
