/*
 * Runs the well test input screen for one transaction at a time. Initialization loads the
 * WELL_TEST item definition and builds the column references. After data is fetched,
 * WhileGetFormDataAfterLocalSave binds those references to the screen table and builds the
 * daily-rate, gross/net/diff and ratio calculators. The calculator fields stay null until then, so
 * value-change handling depends on that step having run. Each edit reruns a chain of calculators
 * on the edited row: it clears stale ratios, fills gas volume from the well's GOR where possible,
 * and keeps total gas equal to gas plus gas lift. Validation flags a new row whose date matches
 * another live row.
 */
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.UI;
using System.Data;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Client.Screens;
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Config;
using System.Linq;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    using DataTable = System.Data.DataTable;
    using Timer = System.Timers.Timer;

    public class WellTestScreenController : SingleTransInputScreenController
    {
        /// <summary>
        /// Supplies the property definitions, with their units, that are passed to the calculators
        /// and to the TrySetValue calls.
        /// </summary>
        private WellTestDef _def = new WellTestDef();

        /// <summary>
        /// _gndCalculator splits liquid volume into oil and water using the BSW fraction.
        /// _gndRateCalc does the same on the matching rate columns. Both keep their
        /// SourcePriorities between edits until AfterInputControlValueChanged replaces them.
        /// </summary>
        private GrossNetDiffCalculator _gndCalculator;
        private GrossNetDiffCalculator _gndRateCalc;
        /// <summary>
        /// The GLR/GOR calculator works from the liquid, oil and gas volumes. The CGR and WGR
        /// calculators each divide one liquid volume by gas volume, with unit conversion.
        /// </summary>
        private GasLiquidRatioCalculator _glrCalculator;
        private LiquidGasRatioCalculator _cgrCalculator;
        private LiquidGasRatioCalculator _wgrCalculator;

        private WellTestColRef _colRef;

        /// <summary>
        /// There is one rate calculator per volume column. Each pairs the volume with its rate
        /// column and uses start_datetime and duration.
        /// </summary>
        private DailyRateCalculator _liqRateCalc;
        private DailyRateCalculator _oilRateCalc;
        private DailyRateCalculator _cndRateCalc;
        private DailyRateCalculator _watRateCalc;
        private DailyRateCalculator _gasRateCalc;
        private DailyRateCalculator _totalGasRateCalc;
        private DailyRateCalculator _gasLiftRateCalc;

        /// <summary>
        /// These are copies of _def properties, assigned in OnScreenInitialize. They are used when
        /// clearing ratio cells or writing total gas volume.
        /// </summary>
        private ItemPropertyDef _totGasVol;
        private ItemPropertyDef _glr;
        private ItemPropertyDef _gor;

        public WellTestScreenController(string screenId) : base(screenId)
        {

        }

        protected override async Task OnScreenInitialize(Object sender, OnTransInputFormInitializeArgs e)
        {
            // The returned definition is discarded. Only the completed load matters before the
            // column references are built.
            await ItemTypeDefCache.GetItemDefAsync("WELL_TEST").ConfigureAwait(false);
            // Passes true when column names keep the transaction name, which is the inverse of
            // IsTransactionNameRemoved.
            _colRef = new WellTestColRef(!e.IsTransactionNameRemoved);
            _totGasVol = _def.TotGasVol;
            _glr = _def.Glr;
            _gor = _def.Gor;
        }

        /// <summary>
        /// Binds the column references to the screen table and builds the calculators that
        /// AfterInputControlValueChanged runs on the edited row.
        /// </summary>
        protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {
            // This must run before the constructors below, which read column objects and
            // ColumnName values from _colRef.
            _colRef.SetColumnReferences(ScreenTable);
            // Arguments run in the same order for all seven rate calculators: start datetime,
            // volume column and definition, rate column and definition, then duration column and
            // definition.
            _liqRateCalc = new DailyRateCalculator(_colRef.start_datetime, _colRef.liq_vol, _def.LiqVol, _colRef.liq_vol_rate, _def.LiqVolRate, _colRef.duration, _def.Duration);
            _oilRateCalc = new DailyRateCalculator(_colRef.start_datetime, _colRef.oil_vol, _def.OilVol, _colRef.oil_vol_rate, _def.OilVolRate, _colRef.duration, _def.Duration);
            _cndRateCalc = new DailyRateCalculator(_colRef.start_datetime, _colRef.cond_vol, _def.CondVol, _colRef.cond_vol_rate, _def.CondVolRate, _colRef.duration, _def.Duration);
            _watRateCalc = new DailyRateCalculator(_colRef.start_datetime, _colRef.water_vol, _def.WaterVol, _colRef.wat_vol_rate, _def.WatVolRate, _colRef.duration, _def.Duration);
            _gasRateCalc = new DailyRateCalculator(_colRef.start_datetime, _colRef.gas_vol, _def.GasVol, _colRef.gas_vol_rate, _def.GasVolRate, _colRef.duration, _def.Duration);
            _totalGasRateCalc = new DailyRateCalculator(_colRef.start_datetime, _colRef.tot_gas_vol, _def.TotGasVol, _colRef.tot_gas_vol_rt, _def.TotGasVolRt, _colRef.duration, _def.Duration);
            _gasLiftRateCalc = new DailyRateCalculator(_colRef.start_datetime, _colRef.gl_vol, _def.GasLiftVol, _colRef.gl_vol_rate, _def.GasLiftVolRate, _colRef.duration, _def.Duration);
            // Gross priority is only the starting order. Each edit to liquid, oil, water or BSW
            // replaces SourcePriorities on both gross/net/diff calculators.
            _gndCalculator = new GrossNetDiffCalculator(_colRef.liq_vol.ColumnName, _colRef.oil_vol.ColumnName, _colRef.water_vol.ColumnName, _colRef.bsw_vol_frac.ColumnName, _def.LiqVol, _def.BswVolFrac, GetGrossPriority());
            _gndRateCalc = new GrossNetDiffCalculator(_colRef.liq_vol_rate.ColumnName, _colRef.oil_vol_rate.ColumnName, _colRef.wat_vol_rate.ColumnName, _colRef.bsw_vol_frac.ColumnName, _def.LiqVolRate, _def.BswVolFrac, GetGrossPriority());
            _glrCalculator = new GasLiquidRatioCalculator(_colRef.liq_vol.ColumnName, _colRef.oil_vol.ColumnName, _colRef.gas_vol.ColumnName, _colRef.gor.ColumnName, _colRef.glr.ColumnName, _def.LiqVol, _def.OilVol, _def.GasVol, _def.Gor, _def.Glr);
            _cgrCalculator = new LiquidGasRatioCalculator(_colRef.cond_vol.ColumnName, _colRef.gas_vol.ColumnName, _colRef.cgr.ColumnName, _def.CondVol.Uom, _def.GasVol.Uom, _def.Cgr.Uom, _def.Cgr);
            _wgrCalculator = new LiquidGasRatioCalculator(_colRef.water_vol.ColumnName, _colRef.gas_vol.ColumnName, _colRef.wgr.ColumnName, _def.WaterVol.Uom, _def.GasVol.Uom, _def.Wgr.Uom, _def.Wgr);
        }

        #region Screen Config
        /// <summary>
        /// ControlMapGroup maps WELL_TEST properties to controls, setting limits such as minValue 0
        /// and BSW fractions capped at 100. TableLayoutMap places a subset of them in two columns,
        /// and the rate and ratio controls in that subset are read-only.
        /// </summary>
        public override string ScreenConfig
        {
            get
            {
                return
                @"
<config>
<!-- input contol mappings-->
	<ControlMapGroup TypeName='WELL_TEST'>
		<ControlMap Property='START_DATETIME' UIStyle='DateTimeAsShortTime' AllowChangeOnNewOnly='True' />
		<ControlMap Property='END_DATETIME' AllowChangeOnNewOnly='True' />
		<ControlMap Property='TEST_TYPE' />
        <ControlMap Property='TEST_START' />
        <ControlMap Property='TEST_END' />
		<ControlMap Property='DURATION' minValue='0' ScreenUom='h' />
		<ControlMap Property='LIQ_VOL' minValue='0' />
		<ControlMap Property='GAS_VOL' minValue='0' />
		<ControlMap Property='OIL_VOL' minValue='0' />
		<ControlMap Property='COND_VOL' minValue='0' />
        <ControlMap Property='WATER_VOL' minValue='0' />
		<ControlMap Property='OIL_DENSITY' minValue='0' />
		<ControlMap Property='COND_DENSITY' minValue='0' />
        <ControlMap Property='GAS_DENSITY' minValue='0' />
        <ControlMap Property='WAT_DENSITY' minValue='0' />
        <ControlMap Property='LIQ_DENSITY' minValue='0' />
		<ControlMap Property='PRESS' minValue='0' />
		<ControlMap Property='TEMP' minValue='0' />
		<ControlMap Property='BSW_VOL_FRAC' minValue='0' maxValue='100' />
		<ControlMap Property='GOR' />
		<ControlMap Property='GLR' />
		<ControlMap Property='CGR' />
		<ControlMap Property='WGR' />
		<ControlMap Property='SEPAR_NAME' />
		<ControlMap Property='VALID_TEST' bindTo='CheckedValue' />
		<ControlMap Property='SEPAR_ITEM_ID' DisplayProperty='SEPAR_ITEM_ID_NAME' />
		<ControlMap Property='COMMENT' UIStyle='TextMultiline' Width='304' Height='96' />
		<!-- <ControlMap Property='LAST_T_USER' AutoCreateControlIdBehavior='None' IsReadOnly='true' /> -->
		<ControlMap Property='LAST_UPDT_DATE' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
        <ControlMap Property='CHOKE_1' minValue='0' />
        <ControlMap Property='CHOKE_2' minValue='0' />
        <ControlMap Property='UP_CURRENT' />
        <ControlMap Property='BSW_MASS_FRAC' minValue='0' maxValue='100' />
        <ControlMap Property='IND_BSW_VOL_FR' minValue='0' maxValue='100' />
        <ControlMap Property='OVRD_BSW_VOL_FR' minValue='0' maxValue='100' />
        <ControlMap Property='GAS_VOL_RATE' />
        <ControlMap Property='IND_GAS_VOL_RT' />
        <ControlMap Property='OVRD_GAS_VOL_RT' />
        <ControlMap Property='IND_OIL_VOL_RT' />
        <ControlMap Property='OIL_VOL_RATE' />
        <ControlMap Property='OVRD_OIL_VOL_RT' />
        <ControlMap Property='IND_COND_VOL_RT' />
        <ControlMap Property='COND_VOL_RATE' />
        <ControlMap Property='OVRD_CND_VOL_RT' />
        <ControlMap Property='IND_WAT_VOL_RT' />
        <ControlMap Property='OVRD_WAT_VOL_RT' />
        <ControlMap Property='WAT_VOL_RATE' />
        <ControlMap Property='IND_LIQ_VOL_RT' />
        <ControlMap Property='LIQ_VOL_RATE' />
        <ControlMap Property='OVRD_LIQ_VOL_RT' />
        <ControlMap Property='GAS_MASS_RATE' />
        <ControlMap Property='OIL_MASS_RATE' />
        <ControlMap Property='COND_MASS_RATE' />
        <ControlMap Property='WAT_MASS_RATE' />
        <ControlMap Property='LIQ_MASS_RATE' />
        <ControlMap Property='GAS_MASS' minValue='0' />
        <ControlMap Property='LIQ_MASS' minValue='0' />
        <ControlMap Property='OIL_MASS' minValue='0' />
        <ControlMap Property='COND_MASS' minValue='0' />
        <ControlMap Property='WAT_MASS' minValue='0' />
        <ControlMap Property='GILB_CONST' />
<!-- DO NOT CHECK THIS IN. WE NEED TO UPDATE OUR TYPES -XYZ
        <ControlMap Property='FORM_GAS_M_RT' />
        <ControlMap Property='FORM_GAS_MASS' />
        <ControlMap Property='FORM_GAS_VOL' />
        <ControlMap Property='FORM_GAS_VOL_RT' />
-->
		<ControlMap Property='GL_MASS_RATE' />
		<ControlMap Property='GL_VOL' />
		<ControlMap Property='GL_VOL_RATE' />
	</ControlMapGroup>
	<TableLayoutMap Id='default'>
		<TableLayoutControl Id='WELL_TEST_START_DATETIME' Column='0' />
		<TableLayoutControl Id='WELL_TEST_TEST_TYPE' DefaultValue='PROD_TEST' Column='0' />
		<TableLayoutControl Id='WELL_TEST_DURATION' DefaultValue='86400' Column='0' />
		<TableLayoutControl Id='WELL_TEST_LIQ_VOL' Column='0' IsNewGroup='True' GroupBorderStyle='FixedSingle'/>
		<TableLayoutControl Id='WELL_TEST_OIL_VOL' Column='1'/>
		<TableLayoutControl Id='WELL_TEST_BSW_VOL_FRAC' Column='0' />
		<TableLayoutControl Id='WELL_TEST_WATER_VOL' Column='1'/>
		<TableLayoutControl Id='WELL_TEST_GAS_VOL' IsReadOnly='False' Column='0' />
		<TableLayoutControl Id='WELL_TEST_COND_VOL' IsReadOnly='False' Column='1' />
		<TableLayoutControl Id='WELL_TEST_GL_VOL_RATE' IsReadOnly='False' Column='0' />
		<TableLayoutControl Id='WELL_TEST_PRESS' Column='0' />
		<TableLayoutControl Id='WELL_TEST_TEMP' Column='1' />
		<TableLayoutControl Id='WELL_TEST_LIQ_VOL_RATE' IsReadOnly='True' Column='0' IsNewGroup='True' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='WELL_TEST_OIL_VOL_RATE' IsReadOnly='True' Column='1' />
		<TableLayoutControl Id='WELL_TEST_WAT_VOL_RATE' IsReadOnly='True' Column='0' />
		<TableLayoutControl Id='WELL_TEST_GAS_VOL_RATE' IsReadOnly='True' Column='0' />
		<TableLayoutControl Id='WELL_TEST_COND_VOL_RATE' IsReadOnly='True' Column='1' />
		<TableLayoutControl Id='WELL_TEST_GOR' IsReadOnly='True' Column='0' />
		<TableLayoutControl Id='WELL_TEST_GLR' IsReadOnly='True' Column='1' />
		<TableLayoutControl Id='WELL_TEST_CGR' IsReadOnly='True' Column='0' />
		<TableLayoutControl Id='WELL_TEST_WGR' IsReadOnly='True' Column='1' />
		<TableLayoutControl Id='WELL_TEST_VALID_TEST' DefaultValue='True' Column='0' IsNewGroup='True' />
		<TableLayoutControl Id='WELL_TEST_COMMENT' ColumnSpan='2' Column='0' Dock='Fill' />
		<!-- <TableLayoutControl Id='WELL_TEST_LAST_UPDT_USER' IsReadOnly='True' Column='0' />
		<TableLayoutControl Id='WELL_TEST_LAST_UPDT_DATE' IsReadOnly='True' Column='1' /> -->
	</TableLayoutMap>
</config>
                ";
            }
        }
        #endregion

        #region AfterApplyScreenConfig
        protected override void
         AfterApplyScreenConfig(Object sender, AfterApplyScreenConfigArgs e)
        {
            // Only these properties are registered as inputs. They are listed in bare form and
            // extended below when needed.
            string[] propertyNames =
                new string[] { "TEST_TYPE", "DURATION", "LIQ_VOL", "BSW_VOL_FRAC", "OIL_VOL", "COND_VOL", "WATER_VOL",
                   "GAS_VOL", "GL_VOL", "PRESS", "TEMP" };

            foreach (string propertyNameCandidate in propertyNames)
            {
                string propertyName = propertyNameCandidate;
                // When column names keep the transaction name, each bare name is extended with
                // TransactionType so the registered name takes the same extended form.
                if (!IsTransactionNameRemoved)
                {
                    propertyName = ItemPropertyKey.GetExtendedName(TransactionType, propertyNameCandidate);
                }

                Screen.InputControlManager.RegisterInput(propertyName);
            }
        }
        #endregion

        #region AfterInputControlValueChanged
        /// <summary>
        /// At most one branch below runs, chosen by the edited column. After it, the GOR gas fill,
        /// the total gas update (when gas changed) and the three ratio calculators run for every
        /// edit, including edits to columns no branch handles.
        /// </summary>
        protected override void
        AfterInputControlValueChanged(Object sender, InputControlValueChangedArgs e)
        {
            bool gasChanged = false;
            CalcResultInfo info = new CalcResultInfo();

            // With a duration, liquid, gas and condensate rates are recomputed directly, and the
            // oil and water rates are left to _gndRateCalc, which works on the liquid, oil and
            // water rate columns. With no duration, all five per-phase rate calculators run. Gas
            // lift and total gas rates are recomputed in both cases.
            if (e.ColumnName == _colRef.duration.ColumnName)
            {
                decimal? duration = TypeConvertUtils.ToNullableDecimal(e.Row[e.ColumnName]);

                if (duration.HasValue)
                {
                    _liqRateCalc.Calculate(e.Row, (int)_liqRateCalc.RateColRef);
                    _gndRateCalc.Calculate(e.Row, GrossNetDiffCalculator.CalcSource.Net);
                    _gasRateCalc.Calculate(e.Row, (int)_gasRateCalc.RateColRef);
                    _cndRateCalc.Calculate(e.Row, (int)_cndRateCalc.RateColRef);
                }
                else // duration is null
                {
                    _liqRateCalc.Calculate(e.Row, (int)_liqRateCalc.RateColRef);
                    _oilRateCalc.Calculate(e.Row, (int)_oilRateCalc.RateColRef);
                    _cndRateCalc.Calculate(e.Row, (int)_cndRateCalc.RateColRef);
                    _watRateCalc.Calculate(e.Row, (int)_watRateCalc.RateColRef);
                    _gasRateCalc.Calculate(e.Row, (int)_gasRateCalc.RateColRef);
                }
                _gasLiftRateCalc.Calculate(e.Row, (int)_gasLiftRateCalc.RateColRef);
                _totalGasRateCalc.Calculate(e.Row, (int)_totalGasRateCalc.RateColRef);
            }
            else if (e.ColumnName == _colRef.liq_vol.ColumnName)
            {
                // Editing liquid volume clears the row's GLR before the ratio calculators run at
                // the end of this method.
                e.Row.TrySetValue(_colRef.glr.ColumnName, _glr, (decimal?)null);
                // Priorities are reset on both calculators because the previous edit may have left
                // a different order.
                _gndCalculator.SourcePriorities = GetGrossPriority();
                _gndRateCalc.SourcePriorities = GetGrossPriority();
                // The volume split runs before the rate calculators so they read the oil and water
                // volumes it has just derived. The rate split runs last, on the new rates.
                _gndCalculator.Calculate(e.Row, GrossNetDiffCalculator.CalcSource.Net);
                _liqRateCalc.Calculate(e.Row, (int)_liqRateCalc.RateColRef);
                _oilRateCalc.Calculate(e.Row, (int)_oilRateCalc.RateColRef);
                _watRateCalc.Calculate(e.Row, (int)_watRateCalc.RateColRef);
                _gndRateCalc.Calculate(e.Row, GrossNetDiffCalculator.CalcSource.Net);
            }
            else if (e.ColumnName == _colRef.oil_vol.ColumnName)
            {
                // Editing oil volume clears the row's GOR, and net (oil) goes first in both
                // calculators' priorities.
                e.Row.TrySetValue(_colRef.gor.ColumnName, _gor, (decimal?)null);
                _gndCalculator.SourcePriorities = GetNetPriority();
                _gndRateCalc.SourcePriorities = GetNetPriority();
                _gndCalculator.Calculate(e.Row, GrossNetDiffCalculator.CalcSource.Net);
                _liqRateCalc.Calculate(e.Row, (int)_liqRateCalc.RateColRef);
                _oilRateCalc.Calculate(e.Row, (int)_oilRateCalc.RateColRef);
                _watRateCalc.Calculate(e.Row, (int)_watRateCalc.RateColRef);
                _gndRateCalc.Calculate(e.Row, GrossNetDiffCalculator.CalcSource.Net);
            }
            else if (e.ColumnName == _colRef.water_vol.ColumnName)
            {
                // Editing water volume puts diff (water) first in the priorities and calls both
                // calculators with the Diff source.
                _gndCalculator.SourcePriorities = GetDiffPriority();
                _gndRateCalc.SourcePriorities = GetDiffPriority();
                _gndCalculator.Calculate(e.Row, GrossNetDiffCalculator.CalcSource.Diff);
                _liqRateCalc.Calculate(e.Row, (int)_liqRateCalc.RateColRef);
                _oilRateCalc.Calculate(e.Row, (int)_oilRateCalc.RateColRef);
                _watRateCalc.Calculate(e.Row, (int)_watRateCalc.RateColRef);
                _gndRateCalc.Calculate(e.Row, GrossNetDiffCalculator.CalcSource.Diff);
            }
            else if (e.ColumnName == _colRef.bsw_vol_frac.ColumnName)
            {
                // A BSW edit reruns only the two split calculators. The per-phase daily rate
                // calculators are not rerun in this branch.
                _gndCalculator.SourcePriorities = GetFractionPriority();
                _gndRateCalc.SourcePriorities = GetFractionPriority();
                _gndCalculator.Calculate(e.Row, GrossNetDiffCalculator.CalcSource.Fraction);
                _gndRateCalc.Calculate(e.Row, GrossNetDiffCalculator.CalcSource.Fraction);
            }
            else if (e.ColumnName == _colRef.cond_vol.ColumnName)
            {
                // Condensate feeds only its own rate here. CGR is refreshed by _cgrCalculator at
                // the end.
                _cndRateCalc.Calculate(e.Row, (int)_cndRateCalc.RateColRef);
            }
            else if (e.ColumnName == _colRef.gas_vol.ColumnName)
            {
                // A gas edit clears both GLR and GOR. gasChanged makes the total gas volume and
                // its rate recomputed below.
                e.Row.TrySetValue(_colRef.glr.ColumnName, _glr, (decimal?)null);
                e.Row.TrySetValue(_colRef.gor.ColumnName, _gor, (decimal?)null);
                _gasRateCalc.Calculate(e.Row, (int)_gasRateCalc.RateColRef);
                gasChanged = true;
            }
            else if (e.ColumnName == _colRef.gl_vol.ColumnName)
            {
                // Gas lift volume affects total gas, so it also sets gasChanged.
                _gasLiftRateCalc.Calculate(e.Row, (int)_gasLiftRateCalc.RateColRef);
                gasChanged = true;
            }

            // This runs after every edit. It writes gas volume only when the row has oil volume,
            // no gas volume and the well has a GOR. So clearing the gas cell with oil present
            // refills it at once from the well's GOR.
            if (CalculateGasFromGOR(e.Row, info))
            {
                _gasRateCalc.Calculate(e.Row, (int)_gasRateCalc.RateColRef);
                gasChanged = true;
            }

            if (gasChanged)
            {   // make sure tot_gas_vol has the right value (gasVol + GlVol)
                // Missing gas or gas lift volumes count as 0. For example, gas 120 with gas lift
                // empty writes a total of 120, and 120 with 30 writes 150.
                decimal gasVol = e.Row.GetNullableDecimal(_colRef.gas_vol.ColumnName, DataRowVersion.Default) ?? 0;
                decimal glVol = e.Row.GetNullableDecimal(_colRef.gl_vol, DataRowVersion.Default) ?? 0;
                e.Row.TrySetValue(_colRef.tot_gas_vol, _totGasVol, gasVol + (decimal?)glVol);
                _totalGasRateCalc.Calculate(e.Row, (int)_totalGasRateCalc.RateColRef);
            }

            // The ratio calculators run last, so they see the final volumes from all the steps
            // above.
            _glrCalculator.Calculate(e.Row);
            _cgrCalculator.Calculate(e.Row);
            _wgrCalculator.Calculate(e.Row);
        }

        /// <summary>
        /// Calculates the gas volume using the well's GOR
        /// </summary>
        /// <param name="row">The row to modify</param>
        /// <param name="info">Stores the information about the task being done</param>
        /// <returns>True if the assignment was ok</returns>
        private bool CalculateGasFromGOR(DataRow row, CalcResultInfo info)
        {
            // Requires the row's date to be filled. A null there makes .Value throw
            // InvalidOperationException.
            DateTime asOf = row.GetNullableDateTime(DatetimeColumnName).Value;
            // GOR comes from the well item's property as of the row date, not from the row's GOR
            // cell, which the gas and oil branches may have just cleared.
            decimal? gor = Item.GetPropertyDecimal("GOR", asOf);

            // if the well GOR is not null, the oil vol is not null and the gas vol is null
            //  then use the GOR to calculate the gas vol.
            decimal? oilVol = row.GetNullableDecimal(_colRef.oil_vol, DataRowVersion.Default);
            decimal? gasVol = row.GetNullableDecimal(_colRef.gas_vol, DataRowVersion.Default);

            bool gasVolSet = false;
            // If any of the three conditions fails, the row is left untouched and the method
            // returns false.
            if (gor != null && oilVol != null && gasVol == null)
            {
                UnitSystem system = ConfigCache.GetUnitSystem(DataConfig.AppId);

                // Imperial example: 200 bbl oil times 0.5 thousand ft3/bbl gives 100, read as Mcf.
                // Metric example: 50 m3 times 100 m3/m3 gives 5000 m3. The result is then
                // converted to the gas volume unit.
                if (system == UnitSystem.Imperial)
                {   // Convert units to calculate gasVol in Mcf
                    oilVol = UnitConverterCache.Convert(_def.OilVol.Uom, "bbl", oilVol);
                    gor = UnitConverterCache.Convert(_def.Gor.Uom, "1000ft3/bbl", gor);
                }
                else
                {   // Convert units to calculate gasVol in M3
                    oilVol = UnitConverterCache.Convert(_def.OilVol.Uom, "m3", oilVol);
                    gor = UnitConverterCache.Convert(_def.Gor.Uom, "m3/m3", gor);
                }

                // If either conversion returns null, gasVol stays null.
                gasVol = (oilVol != null) && (gor != null) ? oilVol * gor : null;

                // Convert back to current unit system from Mcf or M3
                if (system == UnitSystem.Imperial)
                {
                    gasVol = UnitConverterCache.Convert("Mcf", _def.GasVol.Uom, gasVol);
                }
                else
                {
                    gasVol = UnitConverterCache.Convert("m3", _def.GasVol.Uom, gasVol);
                }

                // The return value is whatever TrySetValue reports for this write.
                gasVolSet = row.TrySetValue(_colRef.gas_vol, _def.GasVol, gasVol);

                // The message is added whenever this branch runs, even if TrySetValue returned
                // false.
                info.AddInfo(new CalcInfo(ResMgr.GetString("WellTest.Calc.UseWellGOR", "The well's GOR is used to calculate the gas")));
            }

            return gasVolSet;
        }

        /// <summary>
        /// Source priorities for the gross/net/diff calculators: the edited source first, then the
        /// fraction (BSW), then the standard order Gross, Fraction, Net, Diff. An edited fraction is
        /// paired with the gross (liquid) volume.
        /// </summary>
        private static List<GrossNetDiffCalculator.CalcSource> GetGrossPriority()
        {
            return GrossNetDiffCalculator.GetAutoSources(GrossNetDiffCalculator.CalcSource.Gross, GrossNetDiffCalculator.CalcSource.Fraction);
        }

        /// <summary>
        /// Used when oil (net) volume is edited.
        /// </summary>
        private static List<GrossNetDiffCalculator.CalcSource> GetNetPriority()
        {
            return GrossNetDiffCalculator.GetAutoSources(GrossNetDiffCalculator.CalcSource.Net, GrossNetDiffCalculator.CalcSource.Fraction);
        }

        /// <summary>
        /// Used when water (diff) volume is edited.
        /// </summary>
        private static List<GrossNetDiffCalculator.CalcSource> GetDiffPriority()
        {
            return GrossNetDiffCalculator.GetAutoSources(GrossNetDiffCalculator.CalcSource.Diff, GrossNetDiffCalculator.CalcSource.Fraction);
        }

        /// <summary>
        /// Used when the BSW fraction is edited.
        /// </summary>
        private static List<GrossNetDiffCalculator.CalcSource> GetFractionPriority()
        {
            return GrossNetDiffCalculator.GetAutoSources(GrossNetDiffCalculator.CalcSource.Fraction, GrossNetDiffCalculator.CalcSource.Gross);
        }
        #endregion

        #region ValidateRow
        /// <summary>
        /// Checks every row in the table. _Validate returns an empty list for rows that are not
        /// newly added, so only added rows can contribute errors.
        /// </summary>
        protected override void BeforeShowTableValidationErrors(Object sender, BeforeShowTableValidationErrorsArgs e)
        {
            List<RowErrorDescriptor> additionalErrors = new List<RowErrorDescriptor>();

            foreach (DataRow row in ScreenTable.Rows)
            {
                additionalErrors.AddRange(_Validate(row));
            }

            if (additionalErrors != null && additionalErrors.Count > 0)
            {
                e.AppendAdditionalDescriptors(additionalErrors);
            }
        }

        /// <summary>
        /// Row-level variant: checks only the row being shown.
        /// </summary>
        protected override void BeforeShowRowValidationErrors(Object sender, BeforeShowRowValidationErrorsArgs e)
        {
            List<RowErrorDescriptor> additionalErrors = _Validate(e.Row);

            if (additionalErrors != null && additionalErrors.Count > 0)
            {
                e.AppendAdditionalDescriptors(additionalErrors);
            }
        }

        /// <summary>
        /// Only added rows are checked. Both dates are read from DatetimeColumnName: startDate from
        /// the other row and endDate from this row. A match adds one error on the start_datetime
        /// column, and the loop stops at the first match. Null compares equal to null, so two new
        /// rows with no date flag each other. Two added rows with the same date each get an error
        /// during table validation.
        /// </summary>
        private List<RowErrorDescriptor> _Validate(DataRow row)
        {
            List<RowErrorDescriptor> additionalErrors = new List<RowErrorDescriptor>();

            if (row.RowState == DataRowState.Added)
            {
                foreach (DataRow checkRow in ScreenTable.Rows)
                {
                    if (checkRow.RowState != DataRowState.Deleted &&
                        checkRow.RowState != DataRowState.Detached &&
                        !checkRow.Equals(row))
                    {
                        DateTime? startDate = checkRow.GetNullableDateTime(DatetimeColumnName);
                        DateTime? endDate = row.GetNullableDateTime(DatetimeColumnName);
                        if (startDate == endDate)
                        {
                            string exceptionMessage = ResMgr.GetString(
                                        "Screen.Generic.StartAlreadyExists",
                                        "A record with that date already exists.");

                            additionalErrors.Add(new RowErrorDescriptor(row, _colRef.start_datetime.Index, ValidationLevel.Error, exceptionMessage));
                            break;
                        }
                    }
                }
            }

            return additionalErrors;
        }
        #endregion

        #region ScreenTitle
        public override string ScreenTitle
        {
            // Localized title, with "Well Test" as the fallback text.
            get { return ResMgr.GetString("Screen.WellTest", "Well Test"); }
        }
        #endregion
    }
}
