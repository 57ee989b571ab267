/*
 * Drives a mobile input screen that edits one wellhead reading together with one downtime record.
 * It keeps flow time, pump time and downtime duration consistent so that flow time and downtime
 * make up one day, then runs the pump calculation on the row. OnScreenInitialize reads the two
 * transaction type names and builds the column-reference objects, and ScreenConfig builds its
 * control IDs from those same names, so initialization has to come first. After the local save,
 * the column references are bound to ScreenTable and a PumpCalc is created from them. Every
 * recalculation path goes through _CalculateRow and relies on that binding. Before saving,
 * downtime rows are checked for overlapping start times.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Enums.Downtime;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.OGStandard.Calculation;
using Velroren.AvocetVM.OGStandard.Data.ColRef;
using Velroren.AvocetVM.OGStandard.Screens.Well;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// Fields are filled in stages: type names and column references at initialization, the table
    /// binding and PumpCalc after the local save, and the completion item whenever form data is
    /// loaded.
    /// </summary>
    public class WellReadDowntimeScreenController : MultiTransInputScreenController
    {
        /// <summary>
        /// Used in the generated screen XML, in the well read column prefix and in the
        /// ItemTypeDefCache property lookups, so all three stay in step.
        /// </summary>
        private string transactionType;
        private string childTransactionType;
        /// <summary>
        /// Created only in WhileGetFormDataAfterLocalSave; _CalculateRow dereferences it, so
        /// calculations before that point would throw.
        /// </summary>
        private PumpCalc _pumpCalc;
        private WellReadColRef _wellReadColRef;
        private MtrReadColRef _readColRefGas;
        private MtrReadColRef _readColRefWater;
        private DowntimeColRef _downtimeColRef;
        /// <summary>
        /// First COMPLETION item of the loaded data, passed to the pump calculation as its context.
        /// </summary>
        private Item _completion;

        /// <summary>
        /// When true, a computed flow time is also copied into pump time. New rows turn it on, and
        /// loaded rows turn it on only if their pump time is empty, so a stored pump time is not
        /// overwritten.
        /// </summary>
        private bool _allowPumpFlowTimeChange;
        /// <summary>
        /// Snapshot taken before each control edit, telling _CalculateRow whether the downtime
        /// duration was empty before the change.
        /// </summary>
        private bool _wasDowntimeNull;
        /// <summary>
        /// Selects how _ValidateOverlappingDates finds the end of the previous downtime: from its
        /// duration or from its end date-time column.
        /// </summary>
        private DowntimeCalculationPriority _calculationPriority;

        public WellReadDowntimeScreenController(string screenId)
            : base(screenId)
        {
        }

        /// <summary>
        /// The base initialization runs first; the two transaction names then come from config
        /// arguments, falling back to WELL_READ and DOWNTIME.
        /// </summary>
        protected async override Task OnScreenInitialize(object sender, OnMultiInputFormInitializeArgs e)
        {
            await base.OnScreenInitialize(sender, e);

            if (!e.NavigationParams.TryGetConfigArgValue("TransactionType", out transactionType))
            {
                transactionType = "WELL_READ";
            }

            // The column prefix is the transaction name plus an underscore, and the group prefix
            // WH__ matches the ControlMapGroup prefix in ScreenConfig. For example, the defaults
            // give control IDs such as WH__WELL_READ_FLOW_TIME.
            _wellReadColRef = new WellReadColRef(true, transactionType + "_", "WH__");
            _readColRefGas = new MtrReadColRef(true, "MTR_READ_", "GAS__");
            _readColRefWater = new MtrReadColRef(true, "MTR_READ_", "WAT__");

            // The downtime name is read separately, so a screen can pair a custom well read type
            // with the standard DOWNTIME child or with another one.
            if (!e.NavigationParams.TryGetConfigArgValue("ChildTransactionType", out childTransactionType))
            {
                childTransactionType = "DOWNTIME";
            }

            // DT__ matches the downtime ControlMapGroup prefix, so the duration and affect columns
            // line up with the controls built from ScreenConfig.
            _downtimeColRef = new DowntimeColRef(true, childTransactionType + "_", "DT__");
        }

        /// <summary>
        /// Built on every read from the current transaction names, so reading it before
        /// OnScreenInitialize would insert null names into the type names and control IDs.
        /// </summary>
        public override string ScreenConfig
        {
            get
            {
                // Layout IDs are the group prefix plus the transaction name plus the property,
                // which must match the IDs generated from the ControlMapGroup entries.
                // START_DATETIME can be edited only on new records, and flow time and downtime
                // duration are shown in hours.
                return @"
<config>
	<!-- input contol mappings-->
	<ControlMap Id='START_DATETIME' TypeName='" + transactionType + @"' property='START_DATETIME' AllowChangeOnNewOnly='True' />
	<ControlMap
		id='GRPBOX_WELL_HEAD'
		AutoCreateControlIdBehavior='LabelOnly'
		labelStyle='Resource' labelFontWeight='Bold' labelConfig='Screen.Label.GroupBoxWellHead' altLabelText='Well Head' />
	<ControlMap
		id='GRPBOX_DOWNTIME'
		AutoCreateControlIdBehavior='LabelOnly'
		labelStyle='Resource' labelFontWeight='Bold' labelConfig='Screen.Label.GroupBoxDowntime' altLabelText='Downtime' />
	<ControlMap
		id='GRPBOX_PUMP'
		AutoCreateControlIdBehavior='LabelOnly'
		labelStyle='Resource' labelFontWeight='Bold' labelConfig='Screen.Label.GroupBoxPump' altLabelText='Pump' />
	<ControlMap
		id='GRPBOX_PLUNGER'
		AutoCreateControlIdBehavior='LabelOnly'
		labelStyle='Resource' labelFontWeight='Bold' labelConfig='Screen.Label.GroupBoxPlunger' altLabelText='Plunger' />
	<ControlMapGroup Prefix='WH__' TypeName='" + transactionType + @"'>
		<ControlMap property='FLOW_TIME' UIStyle='Duration2DigitHour' ScreenUom='h' />
		<ControlMap property='FLUID_LEVEL' />
		<ControlMap property='TUBING_PRESS' />
		<ControlMap property='TUBING_TEMP' />
		<ControlMap property='CASING_PRESS1' />
		<ControlMap property='CASING_TEMP' />
		<ControlMap property='WH_PRESS' />
		<ControlMap property='BH_PRESS' />
		<ControlMap property='BH_TEMP' />
		<ControlMap property='CHOKE_1' />
		<ControlMap property='PUMP_TIME' UIStyle='Duration2DigitHour' />
		<ControlMap property='PUMP_RPM' />
		<ControlMap property='PUMP_SPM' />
		<ControlMap property='PUMP_STROKE' />
		<ControlMap property='UP_CURRENT' />
		<ControlMap property='DN_CURRENT' />
		<ControlMap property='PUMP_FREQUENCY' />
		<ControlMap property='PUMP_VOLTS' />
		<ControlMap property='PUMP_STARTS' />
		<ControlMap property='PUMP_CUM_STARTS' />
		<ControlMap property='PUMP_OIL_LEVEL' />
		<ControlMap Property='PUMP_EFFICIENCY' />
		<ControlMap Property='PUMP_HYD_PRESS' />
		<ControlMap Property='PUMP_TORQUE' />
		<ControlMap Property='PUMP_ROD_WT' />
		<ControlMap property='PLUNG_OPEN_TIME' UIStyle='Duration2DigitHour' />
		<ControlMap property='PLUNG_CL_TIME' UIStyle='Duration2DigitHour' />
		<ControlMap property='PLUNG_TRIPS' />
		<ControlMap property='PLUNG_CYCLES' />
		<ControlMap property='PLUNG_ARRIVALS' />
		<ControlMap Property='EST_LIQ_VOL_RT' />
		<ControlMap property='LAST_UPDT_USER' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
		<ControlMap property='LAST_UPDT_DATE' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
	</ControlMapGroup>
	<ControlMapGroup Prefix='DT__' TypeName='" + childTransactionType + @"'>
		<ControlMap property='DURATION' UIStyle='Duration2DigitHour' ScreenUom='h' />
		<ControlMap property='DOWNTIME_TYPE' />
		<ControlMap property='AFFECT_OIL' />
		<ControlMap property='AFFECT_WATER' />
		<ControlMap property='AFFECT_GAS' />
	</ControlMapGroup>
	<ControlMapGroup Prefix='COM__' TypeName='COMMENT'>
		<ControlMap property='COMMENT_1' width='250' height='84' UIStyle='TextMultiline' />
	</ControlMapGroup>
	<TableLayoutMap Id='default'>
		<TableLayoutControl Id='START_DATETIME' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_FLOW_TIME' Column='0' />

		<TableLayoutControl Id='GRPBOX_WELL_HEAD' Column='0' ColumnSpan='3' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='WH__" + transactionType + @"_TUBING_TEMP' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_TUBING_PRESS' Column='1' />
		<TableLayoutControl Id='WH__" + transactionType + @"_CASING_TEMP' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_CASING_PRESS1' Column='1' />
		<TableLayoutControl Id='WH__" + transactionType + @"_BH_TEMP' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_BH_PRESS' Column='1' />
		<TableLayoutControl Id='WH__" + transactionType + @"_CHOKE_1' Column='0' />

		<TableLayoutControl Id='GRPBOX_DOWNTIME' Column='0' ColumnSpan='3' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='DT__" + childTransactionType + @"_DURATION' Column='0' />
		<TableLayoutControl Id='DT__" + childTransactionType + @"_DOWNTIME_TYPE' Column='1' ColumnSpan='2' />
		<TableLayoutControl Id='DT__" + childTransactionType + @"_AFFECT_OIL' Column='0' />
		<TableLayoutControl Id='DT__" + childTransactionType + @"_AFFECT_GAS' Column='1' />
		<TableLayoutControl Id='DT__" + childTransactionType + @"_AFFECT_WATER' Column='2' />

		<TableLayoutControl Id='GRPBOX_PUMP' Column='0' ColumnSpan='3' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PUMP_TIME' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PUMP_STROKE' Column='1' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PUMP_TORQUE' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PUMP_SPM' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PUMP_OIL_LEVEL' Column='1' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PUMP_FREQUENCY' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PUMP_VOLTS' Column='1' />
		<TableLayoutControl Id='WH__" + transactionType + @"_UP_CURRENT' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_DN_CURRENT' Column='1' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PUMP_CUM_STARTS' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PUMP_STARTS' Column='1' />

		<TableLayoutControl Id='GRPBOX_PLUNGER' Column='0' ColumnSpan='3' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PLUNG_OPEN_TIME' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PLUNG_CL_TIME' Column='1' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PLUNG_TRIPS' Column='0' />
		<TableLayoutControl Id='WH__" + transactionType + @"_PLUNG_CYCLES' Column='1' />

		<TableLayoutControl Id='COM__COMMENT_COMMENT_1' Column='0' ColumnSpan='2' Dock='Fill' IsNewGroup='true' />
	</TableLayoutMap>
</config>
";
            }
        }

        protected override void AfterApplyScreenConfig(object sender, AfterApplyScreenConfigArgs e)
        {
        }

        /// <summary>
        /// Takes the completion from the returned entries through the combined well read
        /// interpreter, before the form data is built.
        /// </summary>
        protected override void BeforeGetFormData(object sender, BeforeGetFormDataArgs e)
        {
            List<Item> items = new WellReadCombinedReturnInterpreter().GetItems(e.Entries);
            _completion = items.GetFirstItem("COMPLETION");
        }

        /// <summary>
        /// Takes the completion again from the locally saved Items, then binds all four
        /// column-reference objects to the current ScreenTable.
        /// </summary>
        protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {
            _completion = Items.GetFirstItem("COMPLETION");

            // Cache off data table. Used to caluclate overlapping times.
            _wellReadColRef.SetColumnReferences(ScreenTable);
            _readColRefGas.SetColumnReferences(ScreenTable);
            _readColRefWater.SetColumnReferences(ScreenTable);
            _downtimeColRef.SetColumnReferences(ScreenTable);
            // PumpCalc is built from the just-bound well read columns, so it must be created after
            // SetColumnReferences and is rebuilt on each load.
            _pumpCalc = new PumpCalc(_wellReadColRef);
        }

        public override void BeforeLayoutConfigApplied(object sender, BeforeLayoutConfigAppliedArgs e)
        {
        }

        protected override void AfterGetFormData(object sender, AfterGetFormDataArgs e)
        {
        }

        /// <summary>
        /// A new, non-duplicated row defaults to a full day of production with no downtime. A
        /// duplicated row keeps its copied values and is only recalculated.
        /// </summary>
        protected override void AfterNewData(object sender, AfterNewDataArgs e)
        {
            System.Data.DataRow row = e.NewRow;

            if (row != null)
            {
                // The date read here uses .Value, so a new row whose date column is empty throws
                // at this point.
                if (!e.Duplicate)
                {
                    DateTime date = row.GetNullableDateTime(DatetimeColumnName, System.Data.DataRowVersion.Default).Value;

                    // Flow time.
                    decimal? flowInSec = UnitConverterCache.Convert("s", ControlMapManager.GetControlMap(_wellReadColRef.flow_time.ColumnName).Uom, DateUtils.SecondsInDay());
                    // One day in seconds is passed through the unit converter with the "s" unit
                    // and the unit of the flow time control, and the result is stored as the flow
                    // time.
                    row[_wellReadColRef.flow_time] = flowInSec;

                    // Downtime.
                    _ClearDowntime(e.NewRow);

                    // Pump time.
                    decimal? pumpInSec = UnitConverterCache.Convert("s", ControlMapManager.GetControlMap(_wellReadColRef.pump_time.ColumnName).Uom, DateUtils.SecondsInDay());
                    // Pump time gets the same full-day default, converted with the pump time
                    // control's unit.
                    row[_wellReadColRef.pump_time] = pumpInSec;

                    // A new row has no pump time entered by the user yet, so later edits may keep
                    // pump time in step with flow time.
                    _allowPumpFlowTimeChange = true;

                    // Assume that downtime applies to oil, gas, and water.
                    row[_downtimeColRef.affect_oil] = bool.TrueString;
                    row[_downtimeColRef.affect_gas] = bool.TrueString;
                    row[_downtimeColRef.affect_water] = bool.TrueString;
                }

                // Performan calculations also if data was duplicated.
                if (e.Duplicate)
                {
                    // An empty column name makes _CalculateRow take its general branch, which
                    // derives flow time from any copied downtime or the reverse.
                    CalcResultInfo info = _CalculateRow(row, string.Empty);
                    RaiseStatusMessage(info);
                }
            }
        }       

        /// <summary>
        /// Duration is shown in hours and choke in 64ths of an inch, whatever units the control
        /// maps carry.
        /// </summary>
        protected override void AfterGetDataCompleted(object sender, AfterGetDataCompletedArgs e)
        {
            // Downtime is in hours
            SetScreenUom(_downtimeColRef.duration.ColumnName, "h");
            SetScreenUom(_wellReadColRef.choke_1.ColumnName, "in/64");

            var row = GetCurrentRecord();
            // A loaded row with a pump time keeps that value fixed; with no current record,
            // automatic pump time updates are turned off.
            if (row != null)
            {
                // Determine if you can or can not automatically calc pump time and flow time
                _allowPumpFlowTimeChange = row.GetNullableDecimal(_wellReadColRef.pump_time) == null;
            }
            else
            {
                _allowPumpFlowTimeChange = false;
            }
        }

        /// <summary>
        /// Runs before the edited value is written, so it records whether downtime was empty before
        /// this edit.
        /// </summary>
        protected override void BeforeInputControlValueChanged(object sender, InputControlValueCancelArgs e)
        {
            var downTime = e.Row.GetNullableDecimal(_downtimeColRef.duration);
            _wasDowntimeNull = downTime == null;
        }

        /// <summary>
        /// Any calculation failure is reported as a status message instead of being thrown out of
        /// the edit event.
        /// </summary>
        protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
        {
            try
            {
                var info = _CalculateRow(e.Row, e.ColumnName);
                RaiseStatusMessage(info);
            }
            catch (Exception ex)
            {
                RaiseStatusMessage(ex);
            }
        }

        /// <summary>
        /// Works out the effect of editing one column, writes the derived flow time, pump time and
        /// downtime back to the row, and sets default affect flags. It then appends the result of
        /// the pump calculation for the same column.
        /// </summary>
        private CalcResultInfo _CalculateRow(System.Data.DataRow row, string columnName)
        {
            DateTime date = (DateTime)row[DatetimeColumnName];

            var info = new CalcResultInfo();

            decimal? flowTime = null;
            decimal? downTime = null;

            // Editing flow time rewrites downtime and, if allowed, pump time. For example, a flow
            // time of 72000 s leaves 14400 s of downtime.
            if (columnName.Equals(_wellReadColRef.flow_time.ColumnName))
            {
                _CalculateFlowTimeCore(row, columnName, out flowTime, out downTime);

                if (_allowPumpFlowTimeChange)
                {
                    CalcUtils.TrySetValue(row, _wellReadColRef.pump_time, ItemTypeDefCache.GetPropertyDef(transactionType, "PUMP_TIME"), flowTime);
                }

                SetDowntimeDuration(row, downTime);
            }
            else if (columnName.Equals(_downtimeColRef.duration.ColumnName))
            {
                // Editing the downtime duration rewrites only flow time; pump time and the
                // duration itself are left as entered.
                _CalculateFlowTimeCore(row, columnName, out flowTime, out downTime);

                CalcUtils.TrySetValue(row, _wellReadColRef.flow_time, ItemTypeDefCache.GetPropertyDef(transactionType, "FLOW_TIME"), flowTime);
            }
            else
            {
                // Any other column, or an empty name, rewrites pump time (if allowed), flow time
                // and downtime from whichever of downtime or flow time is present.
                _CalculateFlowTimeCore(row, columnName, out flowTime, out downTime);

                if (_allowPumpFlowTimeChange)
                {
                    CalcUtils.TrySetValue(row, _wellReadColRef.pump_time, ItemTypeDefCache.GetPropertyDef(transactionType, "PUMP_TIME"), flowTime);
                }

                CalcUtils.TrySetValue(row, _wellReadColRef.flow_time, ItemTypeDefCache.GetPropertyDef(transactionType, "FLOW_TIME"), flowTime);

                SetDowntimeDuration(row, downTime);
            }

            // If downtime was null, and was set.  Set defaults.
            if (downTime > 0 && _wasDowntimeNull)
            {
                // Defaults apply only when this edit filled a downtime that was empty before and
                // the result is positive; a null or zero downtime skips them.
                bool affectOilIsNull = row.IsNull(_downtimeColRef.affect_oil);
                bool affectGasIsNull = row.IsNull(_downtimeColRef.affect_gas);
                bool affectWaterIsNull = row.IsNull(_downtimeColRef.affect_water);

                // All three flags are set to true only when none was chosen, so a partial choice
                // made by the user is left as it is.
                if (affectGasIsNull && affectWaterIsNull && affectOilIsNull)
                {
                    if (affectOilIsNull)
                    {
                        row[_downtimeColRef.affect_oil] = bool.TrueString;
                    }

                    if (affectGasIsNull)
                    {
                        row[_downtimeColRef.affect_gas] = bool.TrueString;
                    }

                    if (affectWaterIsNull)
                    {
                        row[_downtimeColRef.affect_water] = bool.TrueString;
                    }
                }
            }

            // Perform calculations.
            info.Append(_pumpCalc.Calculate(_completion, row, columnName));
 
            return info;
        }

        /// <summary>
        /// A computed downtime of exactly zero removes the downtime record's duration and type
        /// instead of storing 0. For example, a flow time of 90000 s gives 86400 - min(90000,
        /// 86400) = 0, which clears the record.
        /// </summary>
        private void SetDowntimeDuration(System.Data.DataRow row, decimal? downTime)
        {
            // A null downtime does not equal 0 here, so it goes to the TrySetValue branch.
            if (downTime == 0)
            {
                _ClearDowntime(row);
            }
            else
            {
                CalcUtils.TrySetValue(row, _downtimeColRef.duration, ItemTypeDefCache.GetPropertyDef(childTransactionType, "DURATION"), downTime);
            }
        }

        /// <summary>
        /// An overlap cancels the save and shows the collected messages as an exception status.
        /// </summary>
        protected override void BeforeSave(object sender, BeforeSaveArgs e)
        {
            bool doSave = true;
            string overlappingMessage;
            if (!_ValidateOverlappingDates(out overlappingMessage))
            {
                doSave = false;
                RaiseStatusMessage(new Exception(overlappingMessage));
            }
            e.DoSave = doSave;
        }

        /// <summary>
        /// Sorts the live rows by downtime start and compares each row only with the one just
        /// before it. It returns false if any row starts inside the previous row's span and adds
        /// one message line for each such row.
        /// </summary>
        private bool _ValidateOverlappingDates(out string message)
        {
            bool result = true;
            message = string.Empty;

            // With no ScreenTable the check passes with an empty message.
            if (ScreenTable != null)
            {
                System.Text.StringBuilder failedEntries = new System.Text.StringBuilder();

                int startDatetimeCol = ScreenTable.Columns[DatetimeColumnName].Ordinal;
                int endDateTimeCol = ScreenTable.Columns[_downtimeColRef.end_datetime].Ordinal;
                int durationCol = ScreenTable.Columns[_downtimeColRef.duration].Ordinal;
                
                // Deleted rows are left out by the row-state filter, so they cannot cause an
                // overlap.
                System.Data.DataView dView = new System.Data.DataView(ScreenTable, string.Empty, _downtimeColRef.start_datetime.ColumnName, System.Data.DataViewRowState.Added | System.Data.DataViewRowState.Unchanged | System.Data.DataViewRowState.ModifiedCurrent);
                System.Data.DataRowView prevDRowView = null;

                foreach (System.Data.DataRowView drowView in dView)
                {
                    //if first Data Row skip the check
                    if (prevDRowView != null)
                    {
                        // Duration mode: the previous row ends at its start plus its duration in
                        // seconds. For example, a start of 08:00 with 7200 s ends at 10:00, so a
                        // next start at 09:30 fails and one at 10:00 passes. An empty duration
                        // skips the check.
                        if (_calculationPriority == DowntimeCalculationPriority.Duration)
                        {
                            DateTime startDateTime = (DateTime)prevDRowView.Row[startDatetimeCol];
                            decimal? duration = prevDRowView.Row.GetNullableDecimal(durationCol);
                            if (duration != null)
                            {
                                DateTime durationDateTime = startDateTime.AddSeconds(Convert.ToDouble(duration.Value));
                                DateTime currentDRowDate = (DateTime)drowView.Row[startDatetimeCol];
                                // The interval is half-open, so a row that starts exactly when the
                                // previous one ends does not count as an overlap.
                                if (currentDRowDate >= startDateTime && currentDRowDate < durationDateTime)
                                {
                                    result = false;
                                    failedEntries.AppendLine(ResMgr.GetStringFormat("Screen.Downtime.OverlapDateValidation", "Screen.Downtime.OverlapDateValidation {0}", new object[] { currentDRowDate }));
                                }
                            }
                        }
                        else if (_calculationPriority == DowntimeCalculationPriority.EndDatetime)
                        {
                            // End date-time mode reads the previous row's stored end, cast
                            // directly, so that column has to hold a value.
                            var startDateTime = (DateTime)prevDRowView.Row[startDatetimeCol];
                            var endDateTime = (DateTime)prevDRowView.Row[endDateTimeCol];
                            var currentDRowDate = (DateTime)drowView.Row[startDatetimeCol];

                            if (currentDRowDate >= startDateTime && currentDRowDate < endDateTime)
                            {
                                result = false;
                                failedEntries.AppendLine(ResMgr.GetStringFormat("Screen.Downtime.OverlapDateValidation", "Screen.Downtime.OverlapDateValidation {0}", new object[] { currentDRowDate }));
                            }
                        }
                    }
                    // Moving the previous row forward limits the check to adjacent pairs in start
                    // order.
                    prevDRowView = drowView;
                }

                message = failedEntries.ToString();
            }
            return result;
        }

        /// <summary>
        /// Fills flowTime and downTime so that they add up to one day in seconds. It starts from
        /// the stored values and overwrites one of them depending on the edited column. Inputs
        /// above a day are capped at one day, so neither result goes negative.
        /// </summary>
        private void _CalculateFlowTimeCore(System.Data.DataRow row, string columnName, out decimal? flowTime, out decimal? downTime)
        {
            // Calculation of Producing Time and Downtime
            // - DOWNTIME + PUMP = one day
            // - Change in DOWNTIME modifies PUMP only. Overrides PUMP entry field.
            // - Change in PUMP modifies DOWNTIME only.
            // - Otherwise, if downtime was entered, set pump time to day length - down time

            flowTime = row.GetNullableDecimal(_wellReadColRef.flow_time);
            // Both values start as stored; a branch that finds no input to derive from returns
            // them unchanged.
            downTime = row.GetNullableDecimal(_downtimeColRef.duration);

            // If the flow time was cleared, downtime stays at a full day and flowTime stays null.
            if (columnName.Equals(_wellReadColRef.flow_time.ColumnName))
            {
                downTime = DateUtils.SecondsInDay();

                if (flowTime != null)
                {
                    downTime -= Math.Min(flowTime.Value, DateUtils.SecondsInDay());
                    return;
                }
            }
            else if (columnName.Equals(_downtimeColRef.duration.ColumnName))
            {
                // If the duration was cleared, flow time becomes a full day and downTime stays
                // null. For example, a duration of 3600 s gives a flow time of 82800 s.
                flowTime = DateUtils.SecondsInDay();

                if (downTime != null)
                {
                    flowTime -= Math.Min(downTime.Value, DateUtils.SecondsInDay());
                    return;
                }
            }
            else
            {
                // Downtime was entered manually by user
                if (downTime != null)
                {
                    // An existing downtime takes precedence over an existing flow time when no
                    // specific column drove the change.
                    flowTime = DateUtils.SecondsInDay() - Math.Min(downTime.Value, DateUtils.SecondsInDay());
                    return;
                }
                // Pump time was entered manually by user
                else if (flowTime != null)
                {
                    // With neither value present, both outputs remain null.
                    downTime = DateUtils.SecondsInDay() - Math.Min(flowTime.Value, DateUtils.SecondsInDay());
                    return;
                }
            }
        }

        /// <summary>
        /// Clears only the duration and type; the affect flags keep their values.
        /// </summary>
        private void _ClearDowntime(System.Data.DataRow row)
        {
            row[_downtimeColRef.duration] = DBNull.Value;
            row[_downtimeColRef.downtime_type] = DBNull.Value;
        }

        /// <summary>
        /// Recalculates through the general branch of _CalculateRow. On failure, the error is shown
        /// and e.CalcResultInfo is left unset.
        /// </summary>
        protected override void OnRecalculateData(object sender, OnRecalculateDataArgs e)
        {
            try
            {
                e.CalcResultInfo = _CalculateRow(e.Row, string.Empty);
            }
            catch (Exception ex)
            {
                RaiseStatusMessage(ex);
            }
        }
    }
}
