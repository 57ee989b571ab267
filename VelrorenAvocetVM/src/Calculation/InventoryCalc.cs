/*
 * Recalculates one tank inventory row after a field edit, or as a full pass, and writes every
 * derived level, volume, density, mass and period-difference value back into that row. The
 * Recalculate overloads switch every stage on. The Calculate overloads turn the edited column name
 * into an ordinal and let the private _Calculate choose stages from it. _Calculate runs its stages
 * in a fixed order: strap level to volume, product defaults, density method, shell and roof
 * corrections, volume correction, gross/net/diff split, mass split, mass or volume conversion,
 * overrides, capacity check, then differences against the previous and next rows. Per-call state
 * (_item, the strap tables and the shared _info result) lives in fields and is overwritten by each
 * call.
 */
namespace Velroren.AvocetVM.Calculation
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text.RegularExpressions;

    using Velroren.AvocetVM.Calculation.Core;
    using Velroren.AvocetVM.Calculation.Tank;
    using Velroren.AvocetVM.Config;
    using Velroren.AvocetVM.Data;
    using Velroren.AvocetVM.Data.ColRef;
    using Velroren.AvocetVM.ItemCore;
    using Velroren.AvocetVM.ItemCore.DomainDefs;
    using Velroren.AvocetVM.Resources;
    using Velroren.AvocetVM.Utilities;

    /// <summary>
    /// Builds its column references, tank calculators and gross/net/diff calculators once in the
    /// constructor and reuses them for every row it is given.
    /// </summary>
    public class InventoryCalc
    {
        // ReSharper disable UnusedMember.Local
        private InventoryCalc()
        {
        }

        /// <summary>
        /// The shorter constructors pass null for the references they don't take. Without an
        /// inventory detail reference, _tankDetail stays null and _Calculate skips the average
        /// BS&amp;W pass.
        /// </summary>
        public InventoryCalc(InventoryColRef inventoryColRef, TankStrapDetColRef strapDetColRef)
            : this(inventoryColRef, null, strapDetColRef, null, null)
        {
        }

        public InventoryCalc(InventoryColRef inventoryColRef, TankStrapColRef strapColRef, TankStrapDetColRef strapDetColRef)
            : this(inventoryColRef, strapColRef, strapDetColRef, null, null)
        {
        }

        public InventoryCalc(InventoryColRef inventoryColRef, TankStrapDetColRef strapDetColRef, OilAnalysisColRef oilAnaColRef)
            : this(inventoryColRef, null, strapDetColRef, oilAnaColRef, null)
        {
        }

        /// <summary>
        /// Leaves the detail reference null and forwards the analysis point reference, which is
        /// used when only an analysis point row supplies density and BS&amp;W.
        /// </summary>
        public InventoryCalc(InventoryColRef inventoryColRef, TankStrapColRef strapColRef, TankStrapDetColRef strapDetColRef, OilAnalysisColRef oilAnaColRef, OilAnalysisColRef analysisPointColRef = null)
            : this(inventoryColRef, strapColRef, strapDetColRef, oilAnaColRef, null, analysisPointColRef)
        {
        }

        public InventoryCalc(InventoryColRef inventoryColRef, TankStrapDetColRef strapDetColRef, InventoryDetColRef inventoryDetColRef)
            : this(inventoryColRef, null, strapDetColRef, null, inventoryDetColRef)
        {
        }

        public InventoryCalc(InventoryColRef inventoryColRef, TankStrapColRef strapColRef, TankStrapDetColRef strapDetColRef, InventoryDetColRef inventoryDetColRef)
            : this(inventoryColRef, strapColRef, strapDetColRef, null, inventoryDetColRef)
        {
        }

        public InventoryCalc(InventoryColRef inventoryColRef, TankStrapDetColRef strapDetColRef, OilAnalysisColRef oilAnaColRef, InventoryDetColRef inventoryDetColRef)
            : this(inventoryColRef, null, strapDetColRef, oilAnaColRef, inventoryDetColRef)
        {
        }

        /// <summary>
        /// Full constructor that the others chain to. The strap references go only to the TankCalc
        /// instances; the column references are kept in fields for the calculation methods.
        /// </summary>
        public InventoryCalc(InventoryColRef inventoryColRef, TankStrapColRef strapColRef, TankStrapDetColRef strapDetColRef, OilAnalysisColRef oilAnaColRef, InventoryDetColRef inventoryDetColRef, OilAnalysisColRef analysisPointColRef = null)
        {
            _inventoryColRef = inventoryColRef;
            _inventoryDetColRef = inventoryDetColRef;
            _oilAnaColRef = oilAnaColRef;
            _analysisPointColRef = analysisPointColRef;

            // Both TankCalc instances share the inventory and strap references and differ only by
            // calc type. The gross liquid one turns the total level into liquid volume, and the
            // free water one turns the free water level into free water volume.
            _tankCalcGrossLiquid = new TankCalc(_inventoryColRef, strapColRef, strapDetColRef, TankCalc.TankCalcType.GrossLiquidVolume);
            _tankCalcFreeWater = new TankCalc(_inventoryColRef, strapColRef, strapDetColRef, TankCalc.TankCalcType.FreeWaterVolume);
            if (inventoryDetColRef != null)
            {
                // Works on inventory detail rows rather than the inventory row. _CalculateAvgBSW
                // passes each matching detail row through it to get the liquid volume at that
                // sampled level.
                _tankDetail = new TankCalc(_inventoryDetColRef, strapColRef, strapDetColRef);
            }

            // Ties the wet oil, oil, water in oil and BS&W volume fraction columns into one
            // calculator. _Calculate drives it with a CalcSource chosen from the edited field when
            // no oil override exists.
            _gndCalc = new GrossNetDiffCalculator(
                _inventoryColRef.wet_oil_vol.ColumnName, 
                _inventoryColRef.oil_vol.ColumnName, 
                _inventoryColRef.wat_in_oil_vol.ColumnName, 
                _inventoryColRef.bsw_vol_frac.ColumnName,
                _inventoryDef.OilVol, 
                _inventoryDef.BswVolFrac, 
                GrossNetDiffCalculator.CalcSource.Gross,
                GrossNetDiffCalculator.CalcSource.Fraction,
                GrossNetDiffCalculator.CalcSource.Net,
                GrossNetDiffCalculator.CalcSource.Diff);
            // Clipping is switched on here, on the mass calculator and on the one built in
            // _SetCalculatedOilVolume, so all three behave alike.
            _gndCalc.IsNetDiffClipped = true;

            // Same shape as the volume calculator but over liquid, oil and water mass and the BS&W
            // mass fraction. It runs only when calcMass is set.
            _massGndCalc = new GrossNetDiffCalculator(
                _inventoryColRef.liq_mass.ColumnName, 
                _inventoryColRef.oil_mass.ColumnName, 
                _inventoryColRef.water_mass.ColumnName, 
                _inventoryColRef.bsw_mass_frac.ColumnName, 
                _inventoryDef.OilMass, 
                _inventoryDef.BswMassFrac,
                GrossNetDiffCalculator.CalcSource.Gross,
                GrossNetDiffCalculator.CalcSource.Fraction,
                GrossNetDiffCalculator.CalcSource.Net,
                GrossNetDiffCalculator.CalcSource.Diff);
            _massGndCalc.IsNetDiffClipped = true;

            // This ordinal is used to read each row's start datetime, which dates every property
            // lookup, and it is also the ordering column given to the diff calculators.
            _startDatetimeOrdinal = _inventoryColRef.start_datetime;
        }

        public CalcResultInfo Recalculate(Item item, DataRow row, DataRow previousRow, DataRow nextRow, DataTable strapDetTable)
        {
            // Passes a new empty table as the strap table and null as the detail table, so the
            // average BS&W pass does not run.
            return Recalculate(item, row, previousRow, nextRow, new DataTable(), strapDetTable, null);
        }

        public CalcResultInfo Recalculate(Item item, DataRow row, DataRow previousRow, DataRow nextRow,
            DataTable strapDetTable, DataTable detailTable)
        {
            // No analysis row and an empty strap table. The detail table is passed on, so the
            // average BS&W pass can run if the instance has a detail calculator.
            return Recalculate(item, row, previousRow, nextRow, null, new DataTable(), strapDetTable, detailTable, null);
        }

        public CalcResultInfo Recalculate(Item item, DataRow row, DataRow previousRow, DataRow nextRow, DataTable strapTable, DataTable strapDetTable, DataTable detailTable)
        {
            return Recalculate(item, row, previousRow, nextRow, null, strapTable, strapDetTable, detailTable, null);
        }

        public CalcResultInfo Recalculate(Item item, DataRow row, DataRow previousRow, DataRow nextRow, DataRow oilAnaRow,
            DataTable strapDetTable, DataTable detailTable, DataRow analysisPointRow)
        {
            // Forwards both analysis rows so the ANALYSIS density method can pick between them.
            return Recalculate(item, row, previousRow, nextRow, oilAnaRow, new DataTable(), strapDetTable, detailTable, analysisPointRow);
        }

        public CalcResultInfo Recalculate(Item item, DataRow row, DataRow previousRow, DataRow nextRow, DataRow oilAnaRow, DataTable strapTable, DataTable strapDetTable, DataTable detailTable, DataRow analysisPointRow = null)
        {
            // sourceOrdinal -1 matches no column ordinal, so none of the edit-specific rules fire.
            // All four stage flags arrive true and calcSource null; because calcApi is true, the
            // split later runs with the Gross source.
            return _Calculate(item, -1, String.Empty, row, previousRow, nextRow, oilAnaRow, strapTable, strapDetTable, detailTable, true, true, true, true, null, analysisPointRow);
        }

        public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row, DataRow previousRow, DataRow nextRow, DataTable strapDetTable)
        {
            return Calculate(item, sourceColumn, row, previousRow, nextRow, new DataTable(), strapDetTable, null);
        }

        public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row, DataRow previousRow, DataRow nextRow, DataTable strapTable, DataTable strapDetTable)
        {
            return Calculate(item, sourceColumn, row, previousRow, nextRow, strapTable, strapDetTable, null);
        }

        public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row, DataRow previousRow, DataRow nextRow, DataTable strapTable, DataTable strapDetTable, DataTable detailTable)
        {
            // An unknown column name gives null here, and the method then returns the freshly
            // cleared _info without touching the row.
            DbColRef sourceColRef = _inventoryColRef.GetColumnReference(sourceColumn);
            _info.Clear();

            if (sourceColRef != null)
            {
                // All stage flags start false with a Gross source, so only the rules keyed on the
                // edited column decide which stages run.
                _info = _Calculate(item, sourceColRef.Index, sourceColumn, row, previousRow, nextRow, null, strapTable, strapDetTable, detailTable, false, false, false, false, GrossNetDiffCalculator.CalcSource.Gross);
            }

            return _info;
        }

        public CalcResultInfo Calculate(Item item, string sourceColumn, DataRow row, DataRow previousRow, DataRow nextRow, DataRow analysisRow, DataRow analysisPointRow, DataTable strapTable, DataTable strapDetTable)
        {
            // The same as the overload above, but with analysis rows and no detail table, so the
            // average BS&W pass never runs from this entry point.
            DbColRef sourceColRef = _inventoryColRef.GetColumnReference(sourceColumn);
            _info.Clear();

            if (sourceColRef != null)
            {
                _info = _Calculate(item, sourceColRef.Index, sourceColumn, row, previousRow, nextRow, analysisRow, strapTable, strapDetTable, null, false, false, false, false, GrossNetDiffCalculator.CalcSource.Gross, analysisPointRow);
            }

            return _info;
        }

        private CalcResultInfo _Calculate(Item item, int sourceOrdinal, string sourceColumn, DataRow row, DataRow previousRow, DataRow nextRow, DataTable strapDetTable, DataTable detailTable, bool calcLevel, bool calcGnd, bool calcApi, GrossNetDiffCalculator.CalcSource? calcSource)
        {
            return _Calculate(item, sourceOrdinal, sourceColumn, row, previousRow, nextRow, null, new DataTable(), strapDetTable, detailTable, false, false, false, false, GrossNetDiffCalculator.CalcSource.Gross);
        }

        private CalcResultInfo _Calculate(Item item, int sourceOrdinal, string sourceColumn, DataRow row, DataRow previousRow, DataRow nextRow, DataTable strapTable, DataTable strapDetTable, DataTable detailTable, bool calcLevel, bool calcGnd, bool calcApi, GrossNetDiffCalculator.CalcSource? calcSource)
        {
            return _Calculate(item, sourceOrdinal, sourceColumn, row, previousRow, nextRow, null, strapTable, strapDetTable, detailTable, false, false, false, false, GrossNetDiffCalculator.CalcSource.Gross);
        }

        /// <summary>
        /// Multiplies stored BS&amp;W fractions for display as percentages in the multiple-analysis
        /// warning, e.g. 0.025 shows as 2.5.
        /// </summary>
        private const int _PctTo100 = 100;
        /// <summary>
        /// Standard observed temperature written for the MANUAL density method in metric units.
        /// </summary>
        private const int _Celcius15Degrees = 15;
        /// <summary>
        /// Standard observed temperature used instead when the item's unit system is imperial.
        /// </summary>
        private const int _Fahrenheit60 = 60;

        // ReSharper disable once UnusedParameter.Local
        private CalcResultInfo _Calculate(Item item, int sourceOrdinal, string sourceColumn, DataRow row, DataRow previousRow, DataRow nextRow, DataRow analysisRow, DataTable strapTable, DataTable strapDetTable, DataTable detailTable, bool calcLevel, bool calcGnd, bool calcApi, bool calcMass, GrossNetDiffCalculator.CalcSource? calcSource, DataRow analysisPointRow = null)
        {
            // _info is shared across calls, so clearing it limits the changed-flag and errors to
            // this call. Later stages read this accumulated flag: calcApi and calcGnd are widened
            // by it further down.
            _info.Clear();

            // The item and strap tables are held in fields for the length of this call; the tank
            // calculators and helper methods read them from there.
            _item = item;
            _strapTable = strapTable;
            _strapDetTable = strapDetTable;

            // Every property lookup is dated. With no start datetime, no stage runs and the
            // cleared _info is returned unchanged.
            DateTime? calcStartDatetime = row.GetNullableDateTime(_startDatetimeOrdinal, DataRowVersion.Default);
            if (calcStartDatetime != null)
            {
                _item.GetPropertyCodeListValue(_tankDef.Type.Name, calcStartDatetime.Value, "PRODUCTION");

                // If something changed that affects Level, recalculate level related properties and subsequently what BS&W Vol and BS&W Mass which are derived from it.
                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.temperature, _inventoryColRef.level_pct, _inventoryColRef.fw_lvl_pct, _inventoryColRef.bsw_vol_frac, _inventoryColRef.sand_vol_frac))
                {
                    calcLevel = true;
                    calcGnd = true;
                    calcApi = true;
                }

                // Editing any override volume reruns level, API and the split from the gross side.
                // The calc_* shadow columns next to the override are then refreshed from fresh
                // values.
                if (MiscUtils.IsOneOf(sourceOrdinal,
                        _inventoryColRef.ovrd_gas_vol, _inventoryColRef.ovrd_liq_vol, _inventoryColRef.ovrd_oil_vol,
                        _inventoryColRef.ovrd_water_vol, _inventoryColRef.ovrd_sand_vol))
                {
                    calcLevel = true;
                    calcApi = true;
                    calcGnd = true;
                    calcSource = GrossNetDiffCalculator.CalcSource.Gross;
                }

                // The level fraction divisor is reset to the tank's default increment when a level
                // field is edited; other recalculations only fill in a missing divisor.
                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.level, _inventoryColRef.level_ft, _inventoryColRef.level_in, _inventoryColRef.level_frac) || (calcLevel && row[_inventoryColRef.level_frac_div] == DBNull.Value))
                {
                    // A level edit resets the divisor to the tank default. Because calcLevel also
                    // becomes true, the free water block below fills a missing free water divisor
                    // in the same call.
                    decimal newInc = GetDefaultIncrement(item, calcStartDatetime);
                    _info.ValuesChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.level_frac_div.ColumnName, _inventoryDef.LevelFracDiv, newInc);

                    // Entering a level always causes recalculations.
                    calcLevel = true;
                }

                // Level percent and divisor edits rerun level without resetting the divisor, so a
                // divisor the user just entered is kept.
                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.level_pct, _inventoryColRef.level_frac_div))
                {
                    calcLevel = true;
                }

                // Runs after the level block on purpose. A level edit has already set calcLevel,
                // so an empty free water divisor gets the default too.
                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.fw_lvl, _inventoryColRef.fw_lvl_ft, _inventoryColRef.fw_lvl_in, _inventoryColRef.fw_lvl_frac) || (calcLevel && row[_inventoryColRef.fw_lvl_frac_div] == DBNull.Value))
                {
                    decimal newFwInc = GetDefaultIncrement(item, calcStartDatetime);
                    _info.ValuesChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.fw_lvl_frac_div.ColumnName, _inventoryDef.LevelFracDiv, newFwInc);

                    // Entering a level always causes recalculations.
                    calcLevel = true;
                }

                // A free water divisor edit reruns level and keeps the entered divisor.
                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.fw_lvl_frac_div))
                {
                    calcLevel = true;
                }

                // Edits to liquid or free water volume send the row back through both strap
                // calculators.
                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.flw_liq_vol, _inventoryColRef.free_wat_vol))
                {
                    calcLevel = true;
                }

                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.bsw_vol_frac))
                {
                    // Entering a BS&W vol field should force a calc'ed result of the diff(and net and gross for UI display) fields.
                    calcGnd = true;
                    calcApi = true;
                    // With the Fraction source, the split is solved from the BS&W fraction the
                    // user entered.
                    calcSource = GrossNetDiffCalculator.CalcSource.Fraction;
                }

                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.sand_vol_frac))
                {
                    // Entering a sand vol field should force a calc'ed result of the diff(and net and gross for UI display) fields.
                    calcGnd = true;
                    calcApi = true;
                    // Sand fraction edits use the same Fraction source. Sand itself is applied
                    // later as sand_vol, taken out of the water in oil volume.
                    calcSource = GrossNetDiffCalculator.CalcSource.Fraction;
                }

                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.wat_in_oil_vol))
                {
                    // Entering a diff field should force a calc'ed result of the diff(and net and gross for UI display) fields.
                    calcGnd = true;
                    calcSource = GrossNetDiffCalculator.CalcSource.Diff;
                }

                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.oil_vol))
                {
                    // Entering a net field should force a calc'ed result of the diff(and net and gross for UI display) fields.
                    calcGnd = true;
                    calcSource = GrossNetDiffCalculator.CalcSource.Net;
                }

                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.wet_oil_vol))
                {
                    // Entering a gross field should force a calc'ed result of the diff(and net and gross for UI display) fields.
                    calcGnd = true;
                    calcSource = GrossNetDiffCalculator.CalcSource.Gross;
                }

                // These temperature, density and wet oil edits force only the API stage. The split
                // follows only if that stage records a change.
                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.temperature, _inventoryColRef.obs_temp, _inventoryColRef.flw_oil_dens, _inventoryColRef.oil_dens, _inventoryColRef.flw_wet_oil_vol, _inventoryColRef.flw_wat_dens, _inventoryColRef.water_dens))
                {
                    calcApi = true;
                }

                // Gross liquid is calculated before free water. Both receive the same source
                // column and strap tables stored at the start of the call.
                if (calcLevel)
                {
                    _info.Append(_tankCalcGrossLiquid.Calculate(_item, sourceColumn, row, _strapTable, _strapDetTable));

                    _info.Append(_tankCalcFreeWater.Calculate(_item, sourceColumn, row, _strapTable, _strapDetTable));

                    // When the free water level holds a decimal zero, free water volume is forced
                    // to 0 regardless of what the strap lookup produced.
                    if (row[_inventoryColRef.fw_lvl] as decimal? == 0 && row[_inventoryColRef.fw_lvl] != null)
                    {
                        _info.ValuesChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.free_wat_vol, _inventoryDef.FreeWatVol, 0);
                    }
                }

                decimal? flwLiqVol = row[_inventoryColRef.flw_liq_vol] as decimal?;
                decimal? freeWatVol = row[_inventoryColRef.free_wat_vol] as decimal?;

                // Flowing wet oil is liquid less free water. Lifted nullable arithmetic makes it
                // null when either input is null, e.g. 1000 - 150 = 850.
                _info.ValuesChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.flw_wet_oil_vol, _inventoryDef.FlwWetOilVol, (flwLiqVol - freeWatVol));

                // Calculate other product types(Chemical, gas, solid)
                _info.ValuesChanged |= _CalculateProducts(_item, row);

                // The volume method picks between API volume correction and a straight copy
                // further down; the density method drives the switch that follows. Both fall back
                // to "NONE" when unset.
                string tankVolMethod = _item.GetPropertyCodeListValue(_tankDef.VolumeM.Name, calcStartDatetime.Value, "NONE");
                string tankGravCorrMethod = item.GetPropertyCodeListValue(_tankDef.DensityM.Name, calcStartDatetime.Value, "NONE");

                // Only ANALYSIS, MANUAL_OBS and MANUAL have handling here; any other density
                // method leaves the row as it is at this step.
                switch (tankGravCorrMethod)
                {
                    case "ANALYSIS":
                        // With no analysis rows, item defaults are used if either a default liquid
                        // density or a default BS&W exists. Only when both are missing is an error
                        // added.
                        if (analysisRow == null && analysisPointRow == null)
                        {
                            if (!TankInventoryUtils.IsDefaultValueExists(row, _item, "DEF_LIQ_DENS", _inventoryColRef.start_datetime) &&
                                !TankInventoryUtils.IsDefaultValueExists(row, _item, "DEF_VOL_BSW", _inventoryColRef.start_datetime))
                            {
                                _info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.TankInventory.AnalysisMissing", "{0} is {1}, oil analysis missing", _tankDef.DensityM.Label, "ANALYSIS")));
                            }
                            else
                            {
                                // OIL products take a default oil density and WATER products a
                                // default flowing water density. The default BS&W is applied to
                                // every product.
                                object product = _item.GetPropertyValue("PRODUCT", (DateTime)row[_inventoryColRef.start_datetime]);
                                if (product.Equals("OIL"))
                                {
                                    TankInventoryUtils.SetDefaultOilDens(row, _item, _inventoryColRef, tankVolMethod);
                                }
                                else if (product.Equals("WATER"))
                                {
                                    TankInventoryUtils.SetDefaultFlwWaterDens(row, _item, _inventoryColRef);
                                }

                                TankInventoryUtils.SetDefaultVolBSW(row, _item, _inventoryColRef);
                            }
                        }
                        else if (analysisRow != null && analysisPointRow != null)
                        {
                            // When both analysis rows are present, a warning lists both sets of
                            // values and the tank analysis row wins. Regex.Unescape turns escape
                            // sequences in the formatted text into the characters they stand for.
                            _info.AddError(new CalcError(Regex.Unescape(ResMgr.GetStringFormat("Calc.TankInventory.MultipleAnalysisExists", "\nWarning - Multiple valid oil analysis records found;\nTank oil analysis API gravity - {0}  BSW - {1}; \nAnalysis Point: API gravity - {2}  BSW - {3}; \nPopulating Tank Oil analysis values", analysisRow[_oilAnaColRef.density], TypeConvertUtils.ToNullableDecimal(analysisRow[_oilAnaColRef.bsw_vol_frac]) * _PctTo100, analysisPointRow[_oilAnaColRef.density], TypeConvertUtils.ToNullableDecimal(analysisPointRow[_oilAnaColRef.bsw_vol_frac]) * _PctTo100))));
                            TankInventoryUtils.SetAnalysisData(row, _inventoryColRef, analysisRow, _oilAnaColRef, tankVolMethod);
                        }
                        else if (analysisRow == null && analysisPointRow != null)
                        {
                            // Only an analysis point row exists, so its values are read through
                            // the analysis point column reference rather than the tank analysis
                            // one.
                            TankInventoryUtils.SetAnalysisData(row, _inventoryColRef, analysisPointRow, _analysisPointColRef, tankVolMethod);
                        }
                        else if (analysisRow != null)
                        {
                            TankInventoryUtils.SetAnalysisData(row, _inventoryColRef, analysisRow, _oilAnaColRef, tankVolMethod);
                        }

                        break;
                    case "MANUAL_OBS":
                        // This will force obs temp calc to trigger the API calc.  If we don't always calc the obs temp then flw_oil_dens vs oil_dens will never be different and we'll never call API calc.
                        if (calcApi)
                        {
                            CalcUtils.TrySetNull(row, _inventoryColRef.oil_dens);
                        }

                        break;
                    case "MANUAL":
                        if (calcApi)
                        {
                            // Defaults to 15 degC and switches to 60 degF when the item's unit
                            // system for this date is imperial.
                            UnitValue observedTemperature = new UnitValue(_Celcius15Degrees, "degC");
                            if (CalcUtils.GetUnitSystem(item, calcStartDatetime.Value) == UnitSystem.Imperial)
                            {
                                observedTemperature = new UnitValue(_Fahrenheit60, "degF");
                            }

                            // Writes the standard observed temperature for the MANUAL method, but
                            // only when the API stage is due.
                            CalcUtils.TrySetValue(row, _inventoryColRef.obs_temp, _inventoryDef.ObservedTemperature, (decimal?)observedTemperature);
                        }

                        break;
                }

                // The shell correction wrapper is rebuilt on each call with the item's unit system
                // for this date, and its result is merged into _info.
                if (item.GetPropertyCodeListValue(_tankDef.ShellTempCorrM.Name, calcStartDatetime.Value, "NONE") != "NONE")
                {
                    _shellCorrWrapper = new InventoryAPIShellTempCorrCalcWrapper(_inventoryColRef, CalcUtils.GetUnitSystem(item, calcStartDatetime.Value));
                    _info.Append(_shellCorrWrapper.Calculate(_item, calcStartDatetime.Value, row));
                }

                // The floating roof correction follows the same rule as the shell correction and
                // runs after it.
                if (item.GetPropertyCodeListValue(_tankDef.RoofCorrM.Name, calcStartDatetime.Value, "NONE") != "NONE")
                {
                    _roofCorrWrapper = new InventoryAPIFloatRoofCalcWrapper(_inventoryColRef, CalcUtils.GetUnitSystem(item, calcStartDatetime.Value));
                    _info.Append(_roofCorrWrapper.Calculate(_item, calcStartDatetime.Value, row));
                }

                // Any change recorded in _info so far also forces the API stage. A level edit
                // therefore reaches the corrected volumes without the caller asking for them.
                calcApi |= _info.ValuesChanged;
                if (calcApi)
                {
                    // Changing the Oil/Water Net or Observed Temp/Density fields forces a calc of the Wet Oil, and Avg Density/Temp fields.
                    switch (tankVolMethod)
                    {
                        // All three API variants share one wrapper, rebuilt per call with the
                        // current unit system.
                        case "API":
                        case "API_81":
                        case "API_2007":
                            {
                                _inventoryApiWrapper = new InventoryAPIVolumeCorrectionCalcWrapper(_inventoryColRef, CalcUtils.GetUnitSystem(item, calcStartDatetime.Value));
                                CalcResultInfo invApiResult = _inventoryApiWrapper.Calculate(_item, calcStartDatetime.Value, row);
                                _info.Append(invApiResult);
                                // When the correction result is invalid, wet oil volume and the
                                // correction factor are cleared and a change is forced. The split
                                // then runs on the empty gross and takes its null-gross branch.
                                if (!invApiResult.IsValid)
                                {
                                    CalcUtils.TrySetNull(row, _inventoryColRef.wet_oil_vol);
                                    CalcUtils.TrySetNull(row, _inventoryColRef.temp_corr_fact);
                                    _info.ValuesChanged = true;
                                }

                                break;
                            }

                        case "NONE":
                        default:
                            // With no volume correction, flowing liquid, densities and wet oil
                            // volume are copied unchanged into their corrected counterparts.
                            _info.ValuesChanged |= CalcUtils.TryCopyValue(row, _inventoryColRef.flw_liq_vol, _inventoryColRef.liq_vol, _inventoryDef.LiqVol);
                            _info.ValuesChanged |= CalcUtils.TryCopyValue(row, _inventoryColRef.flw_oil_dens, _inventoryColRef.oil_dens, _inventoryDef.OilDens);
                            _info.ValuesChanged |= CalcUtils.TryCopyValue(row, _inventoryColRef.flw_wat_dens, _inventoryColRef.water_dens, _inventoryDef.WaterDens);
                            _info.ValuesChanged |= CalcUtils.TryCopyValue(row, _inventoryColRef.flw_wet_oil_vol, _inventoryColRef.wet_oil_vol, _inventoryDef.WetOilVol);

                            // In cases where the volume correction method is None we still want TempCorrFact to be 1
                            // since temperature corrections will be applied by taking another route
                            _info.ValuesChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.temp_corr_fact, _inventoryDef.TempCorrFact, decimal.One);
                            break;
                    }

                    // Forcing to recalculate after wet oil volume (either manually or automatic) changes
                    calcGnd |= _info.ValuesChanged;
                    // This runs whenever the API stage ran, so it replaces any source picked from
                    // the edited field with Gross.
                    calcSource = GrossNetDiffCalculator.CalcSource.Gross;
                }

                // The average BS&W pass needs both a detail table and a detail calculator. It runs
                // before the split so that its averaged fraction feeds the split.
                if (detailTable != null && _tankDetail != null)
                {
                    _CalculateAvgBSW(item, row, detailTable, strapTable, strapDetTable);
                }

                if (calcGnd)
                {
                    // Chemical tanks skip the split and every volume derived from it.
                    if (calcSource != null && item.GetPropertyCodeListValue(_tankDef.Type.Name, calcStartDatetime.Value, "PRODUCTION") != "CHEMICAL")
                    {
                        // Without both a gross volume and a BS&W fraction, the split cannot be
                        // solved from gross. Oil volume, or calc_oil_vol if oil is overridden, is
                        // cleared along with water in oil.
                        if (calcSource == GrossNetDiffCalculator.CalcSource.Gross && (row[_inventoryColRef.wet_oil_vol] == DBNull.Value || row[_inventoryColRef.bsw_vol_frac] == DBNull.Value))
                        {
                            // Only update the volume if the override is not present.
                            _UpdateVolumeIfOverrideNotPresent(row, _inventoryColRef.ovrd_oil_vol, _inventoryColRef.oil_vol,
                                _inventoryDef.OilVol, null);
                            CalcUtils.TrySetNull(row, _inventoryColRef.wat_in_oil_vol);
                        }
                        else
                        {
                            // With no oil override, the shared calculator writes oil_vol. With an
                            // override, a separate calculator writes calc_oil_vol so the
                            // overridden oil_vol stays put.
                            if (TypeConvertUtils.ToNullableDecimal(row[_inventoryColRef.ovrd_oil_vol]) == null)
                            {
                                _info.ValuesChanged |= _gndCalc.Calculate(row, calcSource.Value);
                            }
                            else
                            {
                                _info.ValuesChanged |= _SetCalculatedOilVolume(row, calcSource.Value);
                            }
                        }

                        // Example: wet oil 850, sand fraction 0.01, water in oil 20, free water
                        // 150 gives sand 8.5, water (20 - 8.5) + 150 = 161.5, and liquid 850 + 150
                        // = 1000.
                        decimal? wioVol = row.GetNullableDecimal(_inventoryColRef.wat_in_oil_vol, DataRowVersion.Default);
                        decimal? freeWaterVol = row.GetNullableDecimal(_inventoryColRef.free_wat_vol, DataRowVersion.Default);
                        decimal? flwWetOilVol = row[_inventoryColRef.wet_oil_vol] as decimal?;
                        decimal? sandVolFrac = row.GetNullableDecimal(_inventoryColRef.sand_vol_frac, DataRowVersion.Default);

                        // This is the value to set in "sand_vol".
                        decimal? sndVol = flwWetOilVol * sandVolFrac;

                        // Water in oil volume without the sand part.
                        decimal? wioVolLessSand = wioVol;
                        // The guard keeps a missing sand fraction from nulling the water volume.
                        // Without it, subtracting a null sand volume would make water in oil, and
                        // then water, null.
                        if (sndVol != null)
                        {
                            wioVolLessSand = wioVol - sndVol;
                        }

                        // This is the value to set in "liq_vol".
                        decimal? newLiqVol = flwWetOilVol + freeWaterVol;

                        // This is the value to set in "water_vol".
                        decimal? newWaterVol = wioVolLessSand + freeWaterVol;

                        // Update volume fields.
                        _UpdateVolumeIfOverrideNotPresent(row, _inventoryColRef.ovrd_liq_vol, _inventoryColRef.liq_vol, _inventoryDef.LiqVol, newLiqVol);
                        // Each value goes to its main column when that column has no override, and
                        // otherwise to its calc_* shadow.
                        _UpdateVolumeIfOverrideNotPresent(row, _inventoryColRef.ovrd_water_vol, _inventoryColRef.water_vol, _inventoryDef.WaterVol, newWaterVol);
                        _UpdateVolumeIfOverrideNotPresent(row, _inventoryColRef.ovrd_sand_vol, _inventoryColRef.sand_vol, _inventoryDef.SandVol, sndVol);
                    }
                }

                // Edits to any mass field force the mass split even when it was not requested.
                if (MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.bsw_mass_frac, _inventoryColRef.liq_mass, _inventoryColRef.oil_mass, _inventoryColRef.water_mass))
                {
                    calcMass = true;
                }

                // Oil and water mass edits solve from the entered net or diff; other mass edits
                // solve from the BS&W mass fraction.
                if (calcMass)
                {
                    // Recalculate passes -1 as the ordinal, so a full recalculation solves the
                    // mass split from the BS&W mass fraction.
                    GrossNetDiffCalculator.CalcSource massSource = MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.oil_mass)
                        ? GrossNetDiffCalculator.CalcSource.Net
                        : MiscUtils.IsOneOf(sourceOrdinal, _inventoryColRef.water_mass)
                            ? GrossNetDiffCalculator.CalcSource.Diff
                            : GrossNetDiffCalculator.CalcSource.Fraction;
                    _info.ValuesChanged |= _massGndCalc.Calculate(row, massSource);
                }

                // The INVENTORY_M property decides the direction of conversion. VOLUME derives
                // masses from volumes and densities, MASS derives volumes from masses, and any
                // other value converts neither way.
                string lastModifiedPropName = _item.GetPropertyCodeListValue("INVENTORY_M", calcStartDatetime.Value, "NONE");

                if (lastModifiedPropName == "VOLUME")
                {
                    _info.ValuesChanged |= _CalcMass(row);
                }

                if (lastModifiedPropName == "MASS")
                {
                    _info.ValuesChanged |= _CalcVol(row);
                }

                // Overrides are applied after every computed step, so they win over anything
                // written above. Where no override exists, the computed value is copied into its
                // calc_* shadow.
                _UseOverrideGasVolIfPresent(row);
                _UseOverrideLiqVolIfPresent(row);
                _UseOverrideOilVolIfPresent(row);
                _UseOverrideWaterVolIfPresent(row);
                _UseOverrideSandVolIfPresent(row);

                // Runs after the overrides, so an override above tank capacity is caught as well.
                _ValidateVolumeAganistCapacity(row);

                // The second call diffs the next row against this one, so the following period's
                // change reflects the values just recalculated.
                _info.ValuesChanged |= _CalcDiff(row, previousRow);
                _info.ValuesChanged |= _CalcDiff(nextRow, row);
            }

            return _info;
        }

        /// <summary>
        /// Checks oil alone, then water alone, then their sum. The first failure clears the
        /// offending column or columns, adds one error and stops. Example: capacity 1000 with oil
        /// 700 and water 400 passes both single checks, so the sum of 1100 clears both.
        /// </summary>
        private void _ValidateVolumeAganistCapacity(DataRow row)
        {
            DateTime? calcStartDatetime = row.GetNullableDateTime(_inventoryColRef.start_datetime, DataRowVersion.Default);

            if (_item != null && calcStartDatetime != null)
            {
                ItemProperty itemProperty = _item.GetProperty(_tankDef.Capacity.Name);
                // Capacity is read as of the row's start datetime. With no capacity set, nothing
                // is checked.
                decimal? tankCapacity = _item.GetPropertyDecimal(_tankDef.Capacity.Name, calcStartDatetime.Value);

                if (tankCapacity != null)
                {
                    decimal? flwOilVol = row.GetNullableDecimal(_inventoryColRef.oil_vol, DataRowVersion.Default);
                    decimal? flwWaterVol = row.GetNullableDecimal(_inventoryColRef.water_vol, DataRowVersion.Default);

                    if (flwOilVol != null && flwOilVol > tankCapacity)
                    {
                        CalcUtils.TrySetNull(row, _inventoryColRef.oil_vol);

                        _info.AddError(new CalcError(ResMgr.GetStringFormat(
                            "Calc.TankInventory.CapacityError",
                            "{0} cannot be more than the actual {1} {2} capacity of the tank.",
                            _inventoryDef.OilVol.Label,
                            tankCapacity,
                            itemProperty.PropertyDefinition.Uom)));

                        // Returning here means water is not checked once oil has failed, so at
                        // most one capacity error is added per call.
                        return;
                    }

                    if (flwWaterVol != null && flwWaterVol > tankCapacity)
                    {
                        CalcUtils.TrySetNull(row, _inventoryColRef.water_vol);

                        _info.AddError(new CalcError(ResMgr.GetStringFormat(
                        "Calc.TankInventory.CapacityError",
                        "{0} cannot be more than the actual {1} {2} capacity of the tank.",
                        _inventoryDef.WaterVol.Label,
                        tankCapacity,
                        itemProperty.PropertyDefinition.Uom)));

                        return;
                    }

                    if (flwOilVol != null && flwWaterVol != null && (flwOilVol + flwWaterVol) > tankCapacity)
                    {
                        CalcUtils.TrySetNull(row, _inventoryColRef.oil_vol);
                        CalcUtils.TrySetNull(row, _inventoryColRef.water_vol);

                        _info.AddError(new CalcError(ResMgr.GetStringFormat(
                        "Calc.TankInventory.CapacityError",
                        "{0} cannot be more than the actual {1} {2} capacity of the tank.",
                        _inventoryDef.OilVol.Label + " + " + _inventoryDef.WaterVol.Label,
                        tankCapacity,
                        itemProperty.PropertyDefinition.Uom)));
                    }
                }
            }
        }

        /// <summary>
        /// Computes a volume-weighted BS&amp;W over the liquid between the free water volume and
        /// the flowing liquid volume. The map is keyed by volume, sorted ascending, and each key
        /// holds the BS&amp;W of the layer that ends at that volume.
        /// </summary>
        private void _CalculateAvgBSW(Item tank, DataRow row, DataTable detail, DataTable strap, DataTable strapDet)
        {
            int denominator = 1;

            // ReSharper disable once UseObjectOrCollectionInitializer
            var bswMap = new SortedDictionary<decimal?, decimal?>();

            decimal? freeWaterVolume = row[_inventoryColRef.free_wat_vol] as decimal?;
            decimal? flwLiqVol = row[_inventoryColRef.flw_liq_vol] as decimal?;

            // Without both bounds there is no range to average over, so the stored BS&W fraction
            // is left as it is.
            if (freeWaterVolume == null || flwLiqVol == null)
            {
                return;
            }

            // Free water volume is the lower bound. The running previous volume starts at it, so
            // this key adds no layer itself.
            bswMap.Add(freeWaterVolume, denominator);

            // Liquid volume is the upper bound and carries BS&W 0 until a detail row supplies a
            // value. The check avoids the duplicate-key exception that SortedDictionary.Add throws
            // when liquid equals free water.
            if (!bswMap.ContainsKey(flwLiqVol))
            {
                bswMap.Add(flwLiqVol, 0);
            }

            string id = row[_inventoryColRef.item_id].ToString();
            // A missing start datetime here becomes MinValue, while a missing one on a detail row
            // becomes MaxValue, so detail rows with no datetime never match.
            DateTime startDatetime = DataSetUtils.SafeColValue(row[_inventoryColRef.start_datetime], DateTime.MinValue);

            decimal? fwBSW = null;
            decimal? fwLvl = null;

            foreach (DataRow detailRow in detail.Rows)
            {
                if (detailRow[_inventoryDetColRef.item_id].ToString() == id && DataSetUtils.SafeColValue(detailRow[_inventoryDetColRef.start_datetime], DateTime.MaxValue) == startDatetime)
                {
                    // Recalculates each matching detail row's level and volume from the strap
                    // tables before its flowing liquid volume is read.
                    _tankDetail.CalculateLevelAndVolume(tank, detailRow, strap, strapDet);

                    decimal? detailFlwLiqVol = detailRow[_inventoryDetColRef.flw_liq_vol] as decimal?;
                    decimal? detailBsw = detailRow[_inventoryDetColRef.bsw_vol_frac] as decimal?;

                    // Detail volumes strictly above free water and at or below liquid become layer
                    // tops. A repeated volume overwrites the earlier BS&W.
                    if (detailFlwLiqVol > freeWaterVolume && detailFlwLiqVol <= flwLiqVol)
                    {
                        if (!bswMap.ContainsKey(detailFlwLiqVol))
                        {
                            bswMap.Add(detailFlwLiqVol, detailBsw);
                        }
                        else
                        {
                            bswMap[detailFlwLiqVol] = detailBsw;
                        }
                    }

                    // Tracks the smallest detail volume at or above liquid volume, together with
                    // its BS&W.
                    if (detailFlwLiqVol >= flwLiqVol && (fwLvl == null || detailFlwLiqVol < fwLvl))
                    {
                        fwLvl = detailFlwLiqVol;
                        fwBSW = detailBsw;
                    }
                }
            }

            // The algorithm to calculate average BS&W volume using B3 or B4 strap table is written (B) to operate on a
            // strictly increasing series of volumes beginning at ar > 0 and terminating at FW volume. With the addition
            // of using the B4 as a factor for level the terminating volume FW volume must now take into consideration
            // that FW volume may exceed the volume associated with the maximum available level calculated from the strap
            // tables.  To handle this case the terminating volume is augmented with a row terminating at FW volume if the
            // maximum volume < the volume of the terminating level associated with FW volume.
            if (fwBSW != null && !bswMap.ContainsKey(fwLvl))
            {
                // That BS&W is given to the top layer ending at liquid volume. Example: free water
                // 100, liquid 500, details 300 with 0.02 and 600 with 0.05 give keys 100, 300 and
                // 500, and 500 takes 0.05.
                bswMap[flwLiqVol] = fwBSW;
            }

            // Continuing the example: 300 adds 200 × 0.02 = 4 and 500 adds 200 × 0.05 = 10, so 14
            // / 400 = 0.035.
            decimal? sum = 0.0M;
            decimal? totalVolume = 0.0M;
            decimal? prevDiff = 0.0M;
            decimal? volFrac = 0.0M;
            decimal? prevFlwLiq = freeWaterVolume;

            foreach (decimal? curFlwLiq in bswMap.Keys)
            {
                volFrac = bswMap[curFlwLiq];
                // Layers are measured from the previous key. The first key, equal to the starting
                // value, adds nothing.
                if (curFlwLiq > prevFlwLiq)
                {
                    prevDiff = curFlwLiq - prevFlwLiq;
                }

                if (prevDiff > 0)
                {
                    sum += prevDiff * volFrac;
                    totalVolume += prevDiff;
                }

                prevFlwLiq = curFlwLiq;
            }

            // A zero total volume clears the fraction instead of dividing by zero.
            if (totalVolume > 0)
            {
                row.TrySetValue(_inventoryColRef.bsw_vol_frac, _inventoryDef.BswVolFrac, sum / totalVolume);
            }
            else
            {
                CalcUtils.TrySetNull(row, _inventoryColRef.bsw_vol_frac);
            }
        }

        /// <summary>
        /// Applies only to tanks of type PRODUCT, and runs after flowing wet oil was set, so it can
        /// overwrite that value. A WATER product is treated as all free water; any other product as
        /// water-free.
        /// </summary>
        private bool _CalculateProducts(Item item, DataRow row)
        {
            bool valueChanged = false;
            // A start datetime that is missing or not a DateTime yields null, and then nothing is
            // set.
            DateTime? calcStartDatetime = row[_startDatetimeOrdinal] as DateTime?;

            if (calcStartDatetime != null && item.GetPropertyCodeListValue(_tankDef.Type.Name, calcStartDatetime.Value, "PRODUCTION") == "PRODUCT")
            {
                string product = item.GetPropertyCodeListValue(_tankDef.Product.Name, calcStartDatetime.Value, "None");

                decimal? flwLiqVol = row[_inventoryColRef.flw_liq_vol] as decimal?;

                // For water, the total level fields are copied into the free water level fields.
                // Free water then equals liquid, BS&W is 1, and wet oil and water in oil are 0.
                if (product == "WATER")
                {
                    valueChanged |= CalcUtils.TryCopyValue(row, _inventoryColRef.level, _inventoryColRef.fw_lvl, _inventoryDef.Level);
                    valueChanged |= CalcUtils.TryCopyValue(row, _inventoryColRef.level_ft, _inventoryColRef.fw_lvl_ft, _inventoryDef.LevelFt);
                    valueChanged |= CalcUtils.TryCopyValue(row, _inventoryColRef.level_in, _inventoryColRef.fw_lvl_in, _inventoryDef.LevelIn);
                    valueChanged |= CalcUtils.TryCopyValue(row, _inventoryColRef.level_frac, _inventoryColRef.fw_lvl_frac, _inventoryDef.LevelFrac);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.free_wat_vol, _inventoryDef.FreeWatVol, flwLiqVol);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.bsw_vol_frac, _inventoryDef.BswVolFrac, decimal.One);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.wat_in_oil_vol, _inventoryDef.WatInOilVol, decimal.Zero);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.flw_wet_oil_vol, _inventoryDef.FlwWetOilVol, decimal.Zero);
                }
                else
                {
                    // For other products, every free water level field and the free water volume
                    // are zeroed, BS&W is 0, and wet oil equals liquid.
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.fw_lvl, _inventoryDef.FwLvl, decimal.Zero);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.fw_lvl_ft, _inventoryDef.FwLvlFt, decimal.Zero);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.fw_lvl_in, _inventoryDef.FwLvlIn, decimal.Zero);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.fw_lvl_frac, _inventoryDef.FwLvlFrac, decimal.Zero);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.free_wat_vol, _inventoryDef.FreeWatVol, decimal.Zero);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.bsw_vol_frac, _inventoryDef.BswVolFrac, decimal.Zero);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.wat_in_oil_vol, _inventoryDef.WatInOilVol, decimal.Zero);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.flw_wet_oil_vol, _inventoryDef.FlwWetOilVol, flwLiqVol);
                }
            }

            return valueChanged;
        }

        /// <summary>
        /// Converts volumes to masses in the base units of the application's unit system and then
        /// back to the mass columns' own units. Example: 10 m3 × 850 kg/m3 = 8500 kg.
        /// </summary>
        private bool _CalcMass(DataRow row)
        {
            bool valueChanged = false;
            string vol;
            string dens;
            string mass;

            // The unit system comes from application configuration here, not from the item's dated
            // unit system used elsewhere.
            if (ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
            {
                vol = "bbl";
                dens = "lbm/bbl";
                mass = "lbm";
            }
            else
            {
                vol = "m3";
                dens = "kg/m3";
                mass = "kg";
            }

            DateTime? calcStartDatetime = row.GetNullableDateTime(_inventoryColRef.start_datetime, DataRowVersion.Default);

            decimal? oilVol = row.GetNullableDecimal(_inventoryColRef.oil_vol, DataRowVersion.Default);
            oilVol = UnitConverterCache.Convert(_inventoryDef.OilVol.Uom, vol, oilVol);
            decimal? oilDens = row.GetNullableDecimal(_inventoryColRef.oil_dens, DataRowVersion.Default);
            oilDens = UnitConverterCache.Convert(_inventoryDef.OilDens.Uom, dens, oilDens);

            // Oil needs both a volume and a density. Missing either one leads to the oil mass
            // being cleared.
            if (oilVol != null && oilDens != null)
            {
                // A zero oil density adds an error and leaves the oil mass unchanged.
                if (oilDens == 0)
                {
                    _info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidAnalysisWithOilDensity", "Invalid analysis with Oil Density is {0} for date {1}", oilDens, calcStartDatetime)));
                }
                else
                {
                    // because the oilVol has been converted to match the oilMass unit, the multiplication does not need additional conversions
                    decimal? oilMassConverted = UnitConverterCache.Convert(mass, _inventoryDef.OilMass.Uom, oilVol * oilDens);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.oil_mass, _inventoryDef.OilMass, oilMassConverted);
                }
            }
            else
            {
                valueChanged = valueChanged || CalcUtils.TrySetValue(row, _inventoryColRef.oil_mass, _inventoryDef.OilMass, null);
            }

            decimal? waterVol = row.GetNullableDecimal(_inventoryColRef.water_vol, DataRowVersion.Default);
            // Convert the water vol to the vol dens unit
            waterVol = UnitConverterCache.Convert(_inventoryDef.WaterVol.Uom, vol, waterVol);

            decimal? waterDens = row.GetNullableDecimal(_inventoryColRef.water_dens, DataRowVersion.Default);
            // Convert the water density to the vol dens unit
            waterDens = waterDens != null ? UnitConverterCache.Convert(_inventoryDef.WaterDens.Uom, dens, waterDens) : CalcUtils.GetStandardWaterDensity(dens);

            // A missing water volume leaves the water mass untouched.
            if (waterVol != null)
            {
                if (waterDens == 0)
                {
                    _info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidAnalysisWithWaterDensity", "Invalid analysis with Water Density is {0} for date {1}", waterDens, calcStartDatetime)));
                }
                else
                {
                    // because the waterVol has been converted to match the waterMass unit, the multiplication does not need additional conversions
                    decimal? waterMassConverted = UnitConverterCache.Convert(mass, _inventoryDef.WaterMass.Uom, waterVol * waterDens);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.water_mass, _inventoryDef.WaterMass, waterMassConverted);
                }
            }

            // adopt the calculation unit
            waterDens = UnitConverterCache.Convert(dens, _inventoryDef.WaterDens.Uom, waterDens);
            // The density actually used, standard or stored, is converted back and written to
            // water_dens, so a missing density becomes stored after this step.
            CalcUtils.TrySetValue(row, _inventoryColRef.water_dens, _inventoryDef.WaterDens, waterDens);

            return valueChanged;
        }

        /// <summary>
        /// Inverse of _CalcMass: volume is mass divided by density in base units, then converted to
        /// the volume columns' units. Example: 8500 kg / 850 kg/m3 = 10 m3.
        /// </summary>
        private bool _CalcVol(DataRow row)
        {
            bool valueChanged = false;
            string vol;
            string dens;
            string mass;

            if (ConfigCache.GetUnitSystem(DataConfig.AppId) == UnitSystem.Imperial)
            {
                vol = "bbl";
                dens = "lbm/bbl";
                mass = "lbm";
            }
            else
            {
                vol = "m3";
                dens = "kg/m3";
                mass = "kg";
            }

            DateTime? calcStartDatetime = row.GetNullableDateTime(_inventoryColRef.start_datetime, DataRowVersion.Default);

            decimal? oilMass = row.GetNullableDecimal(_inventoryColRef.oil_mass, DataRowVersion.Default);
            oilMass = UnitConverterCache.Convert(_inventoryDef.OilMass.Uom, mass, oilMass);
            decimal? oilDens = row.GetNullableDecimal(_inventoryColRef.oil_dens, DataRowVersion.Default);
            oilDens = UnitConverterCache.Convert(_inventoryDef.OilDens.Uom, dens, oilDens);

            if (oilMass != null && oilDens != null)
            {
                // Reports a zero oil density as an invalid analysis instead of dividing by it,
                // which would throw for decimal.
                if (oilDens == 0)
                {
                    _info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidAnalysisWithOilDensity", "Invalid analysis with Oil Density is {0} for date {1}", oilDens, calcStartDatetime)));
                }
                else
                {
                    // because the oilMass has been converted to match the oilVol unit, the multiplication does not need additional conversions
                    decimal? oilVolConverted = UnitConverterCache.Convert(vol, _inventoryDef.OilVol.Uom, oilMass / oilDens);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.oil_vol, _inventoryDef.OilVol, oilVolConverted);
                }
            }
            else
            {
                valueChanged = valueChanged || CalcUtils.TrySetValue(row, _inventoryColRef.oil_vol, _inventoryDef.OilVol, null);
            }

            decimal? waterMass = row.GetNullableDecimal(_inventoryColRef.water_mass, DataRowVersion.Default);
            // Convert the water mass to the mass dens unit
            waterMass = UnitConverterCache.Convert(_inventoryDef.WaterMass.Uom, mass, waterMass);

            decimal? waterDens = row.GetNullableDecimal(_inventoryColRef.water_dens, DataRowVersion.Default);
            // Convert the water density to the mass dens unit
            waterDens = waterDens != null ? UnitConverterCache.Convert(_inventoryDef.WaterDens.Uom, dens, waterDens) : CalcUtils.GetStandardWaterDensity(dens);

            if (waterMass != null)
            {
                // A zero water density is reported the same way. A missing one has already been
                // replaced with the standard density.
                if (waterDens == 0)
                {
                    _info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.InvalidAnalysisWithWaterDensity", "Invalid analysis with Water Density is {0} for date {1}", waterDens, calcStartDatetime)));
                }
                else
                {
                    // because the waterMass has been converted to match the waterVol unit, the multiplication does not need additional conversions
                    decimal? waterVolConverted = UnitConverterCache.Convert(vol, _inventoryDef.WaterVol.Uom, waterMass / waterDens);
                    valueChanged |= CalcUtils.TrySetValue(row, _inventoryColRef.water_vol, _inventoryDef.WaterVol, waterVolConverted);
                }
            }

            // adopt the calculation unit
            waterDens = UnitConverterCache.Convert(dens, _inventoryDef.WaterDens.Uom, waterDens);
            // As in _CalcMass, the density that was used is written back to water_dens.
            CalcUtils.TrySetValue(row, _inventoryColRef.water_dens, _inventoryDef.WaterDens, waterDens);

            return valueChanged;
        }

        /// <summary>
        /// The three diff calculators are created on first use and reused afterwards. Each one
        /// computes the change from previousRow to row for liquid, oil or water volume.
        /// </summary>
        private bool _CalcDiff(DataRow row, DataRow previousRow)
        {
            if (_liqVolDiffCalc == null)
            {
                _liqVolDiffCalc = new DiffMultiRowCalculator(_startDatetimeOrdinal, _inventoryColRef.liq_vol, _inventoryDef.LiqVol, _inventoryColRef.liq_vol_diff, _inventoryDef.LiqVolDiff);
            }

            if (_oilVolDiffCalc == null)
            {
                _oilVolDiffCalc = new DiffMultiRowCalculator(_startDatetimeOrdinal, _inventoryColRef.oil_vol, _inventoryDef.OilVol, _inventoryColRef.oil_vol_diff, _inventoryDef.OilVolDiff);
            }

            if (_watVolDiffCalc == null)
            {
                _watVolDiffCalc = new DiffMultiRowCalculator(_startDatetimeOrdinal, _inventoryColRef.water_vol, _inventoryDef.WaterVol, _inventoryColRef.wat_vol_diff, _inventoryDef.WatVolDiff);
            }

            _info.Append(_liqVolDiffCalc.Calculate(row, previousRow));
            _info.Append(_oilVolDiffCalc.Calculate(row, previousRow));
            _info.Append(_watVolDiffCalc.Calculate(row, previousRow));

            // Returns the call-wide flag as it stands after the appends, not just the result of
            // the three diffs.
            return _info.ValuesChanged;
        }

        /// <summary>
        /// Looks up the tank's increment unit as of the date and maps it through the INCR_UOM code
        /// list. When the item or date is null, the unit is unknown, or the code has no val1, the
        /// result is 4.
        /// </summary>
        public decimal GetDefaultIncrement(Item item, DateTime? asOf)
        {
            decimal? defaultIncrement = null;

            if (item != null && asOf != null)
            {
                string currentIncrementUnit = item.GetPropertyCodeListValue(_tankDef.IncrementUnit.Name, asOf.Value, String.Empty);
                _EnsureDefaultIncrementLookupIsPopulated(currentIncrementUnit);

                decimal defaultIncrementForCurrentUom;
                if (_defaultIncrementLookup.TryGetValue(currentIncrementUnit, out defaultIncrementForCurrentUom))
                {
                    defaultIncrement = defaultIncrementForCurrentUom;
                }
            }

            return defaultIncrement ?? 4M;
        }

        /// <summary>
        /// The whole code list is loaded only when the unit is not yet cached. A unit still absent
        /// after loading, such as an empty one, makes the next call load the list again.
        /// </summary>
        private void _EnsureDefaultIncrementLookupIsPopulated(string currentIncrementUnit)
        {
            if (!_defaultIncrementLookup.ContainsKey(currentIncrementUnit))
            {
                DataTable incrTable = CodeListCache.GetCodeList("INCR_UOM");
                if (incrTable != null)
                {
                    var incrColRef = new CodeListColRef(incrTable);
                    foreach (DataRow incrRow in incrTable.Rows)
                    {
                        string uom = TypeConvertUtils.ToString(incrRow[incrColRef.code]);
                        decimal? val1 = TypeConvertUtils.ToNullableDecimal(incrRow[incrColRef.val1]);

                        // Codes with no val1 are skipped. A repeated code overwrites the earlier
                        // value rather than throwing.
                        if (val1 != null)
                        {
                            _defaultIncrementLookup[uom] = val1.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With an override, gas_vol takes the override. Without one, the computed gas_vol is kept
        /// in calc_gas_vol.
        /// </summary>
        private void _UseOverrideGasVolIfPresent(DataRow readRow)
        {
            decimal? ovrdGasVol = TypeConvertUtils.ToNullableDecimal(readRow[_inventoryColRef.ovrd_gas_vol]);
            if (ovrdGasVol != null)
            {
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _inventoryColRef.gas_vol, _inventoryDef.GasVol, ovrdGasVol);
            }
            else
            {
                decimal? gasVol = TypeConvertUtils.ToNullableDecimal(readRow[_inventoryColRef.gas_vol]);
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _inventoryColRef.calc_gas_vol, _inventoryDef.CalcGasVol, gasVol);
            }
        }

        /// <summary>
        /// Liquid has no calc_* shadow, so only the override case writes anything.
        /// </summary>
        private void _UseOverrideLiqVolIfPresent(DataRow readRow)
        {
            decimal? ovrdLiqVol = TypeConvertUtils.ToNullableDecimal(readRow[_inventoryColRef.ovrd_liq_vol]);

            if (ovrdLiqVol != null)
            {
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _inventoryColRef.liq_vol, _inventoryDef.LiqVol, ovrdLiqVol);
            }
        }

        private void _UseOverrideOilVolIfPresent(DataRow readRow)
        {
            decimal? ovrdOilVol = TypeConvertUtils.ToNullableDecimal(readRow[_inventoryColRef.ovrd_oil_vol]);
            if (ovrdOilVol != null)
            {
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _inventoryColRef.oil_vol, _inventoryDef.OilVol, ovrdOilVol);
            }
            else
            {
                decimal? oilVol = TypeConvertUtils.ToNullableDecimal(readRow[_inventoryColRef.oil_vol]);
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _inventoryColRef.calc_oil_vol, _inventoryDef.CalcOilVol, oilVol);
            }
        }

        private void _UseOverrideWaterVolIfPresent(DataRow readRow)
        {
            decimal? ovrdWaterVol = TypeConvertUtils.ToNullableDecimal(readRow[_inventoryColRef.ovrd_water_vol]);
            if (ovrdWaterVol != null)
            {
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _inventoryColRef.water_vol, _inventoryDef.WaterVol, ovrdWaterVol);
            }
            else
            {
                decimal? waterVol = TypeConvertUtils.ToNullableDecimal(readRow[_inventoryColRef.water_vol]);
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _inventoryColRef.calc_water_vol, _inventoryDef.CalcWaterVol, waterVol);
            }
        }

        private void _UseOverrideSandVolIfPresent(DataRow readRow)
        {
            decimal? ovrdSandVol = TypeConvertUtils.ToNullableDecimal(readRow[_inventoryColRef.ovrd_sand_vol]);
            if (ovrdSandVol != null)
            {
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _inventoryColRef.sand_vol, _inventoryDef.SandVol, ovrdSandVol);
            }
            else
            {
                decimal? sandVol = TypeConvertUtils.ToNullableDecimal(readRow[_inventoryColRef.sand_vol]);
                _info.ValuesChanged |= CalcUtils.TrySetValue(readRow, _inventoryColRef.calc_sand_vol, _inventoryDef.CalcSandVol, sandVol);
            }
        }

        /// <summary>
        /// Writes newVol to the main column when there is no override. Otherwise it goes to the
        /// calc_* shadow, so the overridden value stays until the overrides are applied.
        /// </summary>
        private void _UpdateVolumeIfOverrideNotPresent(DataRow row, DbColRefDomain ovrdVolColRefDomain, DbColRefDomain volColRefDomain, ItemPropertyDef volPropDef, decimal? newVol)
        {
            if (row.GetNullableDecimal(ovrdVolColRefDomain, DataRowVersion.Default) == null)
            {
                _info.ValuesChanged |= CalcUtils.TrySetValue(row, volColRefDomain, volPropDef, newVol);
            }
            else
            {
                _info.ValuesChanged |= _SetCalculatedOilWaterGasVolume(row, volColRefDomain, volPropDef, newVol);
            }
        }

        /// <summary>
        /// Maps a main volume definition to its calc_* counterpart by reference. LiqVol has no
        /// mapping, so an overridden liquid volume takes newVol here and gets the override back
        /// from _UseOverrideLiqVolIfPresent.
        /// </summary>
        private bool _SetCalculatedOilWaterGasVolume(DataRow row, DbColRefDomain volColRefDomain, ItemPropertyDef volPropDef, decimal? newVol)
        {
            if (volPropDef == _inventoryDef.OilVol)
            {
                volPropDef = _inventoryDef.CalcOilVol;
                volColRefDomain = _inventoryColRef.calc_oil_vol;
            }
            else if (volPropDef == _inventoryDef.WaterVol)
            {
                volPropDef = _inventoryDef.CalcWaterVol;
                volColRefDomain = _inventoryColRef.calc_water_vol;
            }
            else if (volPropDef == _inventoryDef.GasVol)
            {
                volPropDef = _inventoryDef.CalcGasVol;
                volColRefDomain = _inventoryColRef.calc_gas_vol;
            }
            else if (volPropDef == _inventoryDef.SandVol)
            {
                volPropDef = _inventoryDef.CalcSandVol;
                volColRefDomain = _inventoryColRef.calc_sand_vol;
            }

            return CalcUtils.TrySetValue(row, volColRefDomain, volPropDef, newVol);
        }

        /// <summary>
        /// Built fresh on each call like _gndCalc, but with the net role on calc_oil_vol. The split
        /// can then be solved while oil_vol keeps its override.
        /// </summary>
        private bool _SetCalculatedOilVolume(DataRow row, GrossNetDiffCalculator.CalcSource calcSource)
        {
            var oilVolCalculator = new GrossNetDiffCalculator(
                _inventoryColRef.wet_oil_vol.ColumnName,
                _inventoryColRef.calc_oil_vol.ColumnName,
                _inventoryColRef.wat_in_oil_vol.ColumnName,
                _inventoryColRef.bsw_vol_frac.ColumnName,
                _inventoryDef.CalcOilVol,
                _inventoryDef.BswVolFrac,
                GrossNetDiffCalculator.CalcSource.Gross,
                GrossNetDiffCalculator.CalcSource.Fraction,
                GrossNetDiffCalculator.CalcSource.Net,
                GrossNetDiffCalculator.CalcSource.Diff);
            oilVolCalculator.IsNetDiffClipped = true;

            return oilVolCalculator.Calculate(row, calcSource);
        }

        // ReSharper restore UnusedMember.Local
        #region Members

        private readonly TankDef _tankDef = new TankDef();
        /// <summary>
        /// Property definitions supplying units, labels and targets for every TrySetValue and unit
        /// conversion in this class.
        /// </summary>
        private readonly InventoryDef _inventoryDef = new InventoryDef();
        /// <summary>
        /// Set at the start of each _Calculate call and read by the helpers that run during that
        /// call.
        /// </summary>
        private Velroren.AvocetVM.ItemCore.Item _item;
        private DataTable _strapTable;
        private DataTable _strapDetTable;
        /// <summary>
        /// Start datetime ordinal, cached once in the constructor.
        /// </summary>
        private int _startDatetimeOrdinal;
        private InventoryColRef _inventoryColRef;
        private InventoryDetColRef _inventoryDetColRef;
        private OilAnalysisColRef _oilAnaColRef;
        private OilAnalysisColRef _analysisPointColRef;
        private TankCalc _tankCalcGrossLiquid;
        private TankCalc _tankCalcFreeWater;
        /// <summary>
        /// Null unless a detail column reference was given to the constructor.
        /// </summary>
        private TankCalc _tankDetail;
        /// <summary>
        /// The three correction wrappers are rebuilt on each call that uses them, with that call's
        /// unit system.
        /// </summary>
        private InventoryAPIVolumeCorrectionCalcWrapper _inventoryApiWrapper;
        private InventoryAPIFloatRoofCalcWrapper _roofCorrWrapper;
        private InventoryAPIShellTempCorrCalcWrapper _shellCorrWrapper;
        private GrossNetDiffCalculator _gndCalc;
        private GrossNetDiffCalculator _massGndCalc;
        /// <summary>
        /// Created lazily by _CalcDiff and kept for later calls.
        /// </summary>
        private DiffMultiRowCalculator _liqVolDiffCalc;
        private DiffMultiRowCalculator _oilVolDiffCalc;
        private DiffMultiRowCalculator _watVolDiffCalc;
        /// <summary>
        /// Cache from increment unit code to default increment, filled by
        /// _EnsureDefaultIncrementLookupIsPopulated.
        /// </summary>
        private readonly Dictionary<string, decimal> _defaultIncrementLookup = new Dictionary<string, decimal>();
        /// <summary>
        /// The same instance is cleared and returned by every calculation, so a result a caller
        /// still holds is emptied by the next call on this object.
        /// </summary>
        private CalcResultInfo _info = new CalcResultInfo();
        private string _transactionType = "INVENTORY";
        #endregion
    }
}
