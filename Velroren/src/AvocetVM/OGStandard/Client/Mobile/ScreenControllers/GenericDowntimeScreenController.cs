/*
 * Drives the downtime transaction input screen, where each row is a downtime period with a start,
 * an end or a duration, a type, affected fluids and a comment. The calculation priority comes from
 * the navigation parameters at initialization and steers everything after it: which layout map and
 * input control are used, which field is mandatory, how rows are fixed up and how overlaps are
 * measured. The column references are built after the form data is loaded and saved locally, so
 * fixup and validation rely on that step having run first. Before table errors are shown,
 * start/end and overlap warnings are added to the screen's own validation.
 */
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Enums.Downtime;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Validation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    internal class GenericDowntimeScreenController : SingleTransInputScreenController
    {
        /// <summary>
        /// Used only to supply the duration property definition when an empty duration is filled
        /// in.
        /// </summary>
        private readonly DowntimeDef _downtimeDef = new DowntimeDef();
        /// <summary>
        /// Set in OnScreenInitialize. When the navigation argument is missing or unparsable it
        /// stays at the enum's default value, and the layout, fixup and validation all branch on
        /// it.
        /// </summary>
        private DowntimeCalculationPriority _calculationPriority;
        /// <summary>
        /// Created in WhileGetFormDataAfterLocalSave over the current ScreenTable. It is null until
        /// then, so fixup and validation must not run before it.
        /// </summary>
        private DowntimeColRef _colRef;

        public GenericDowntimeScreenController(string screenId)
            : base(screenId)
        {
        }

        /// <summary>
        /// Declares the downtime control mappings and two layouts. The default layout shows
        /// DURATION and not END_DATETIME, while EndDatetimePriority does the reverse, so exactly
        /// one of the two can be edited on screen. START_DATETIME can only be changed on new rows.
        /// </summary>
        public override string ScreenConfig
        {
            get
            {
                return @"
                <config>
                    <!-- input contol mappings-->
                    <ControlMapGroup TypeName='DOWNTIME'>
                            <ControlMap Property='START_DATETIME' AllowChangeOnNewOnly='True' UIStyle='DateTime' />
                            <ControlMap Property='END_DATETIME' UIStyle='DateTime' />
                            <ControlMap Property='DURATION' UIStyle='Duration2DigitHour' ScreenUom='h' />
                            <ControlMap Property='P_DOWNTIME_TYPE' />
                            <ControlMap Property='P_COMMENT' UIStyle='TextMultiline' Width='416' Height='96' />
                            <ControlMap Property='DOWNTIME_TYPE' />
                            <ControlMap Property='COMMENT' UIStyle='TextMultiline' Width='416' Height='96' />
                            <ControlMap Property='AFFECT_OIL' />
                            <ControlMap Property='AFFECT_WATER' />
                            <ControlMap Property='AFFECT_GAS' />
                            <ControlMap Property='LAST_UPDT_USER' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
                            <ControlMap Property='LAST_UPDT_DATE' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
                    </ControlMapGroup>
                    <TableLayoutMap Id='default'>
                            <TableLayoutControl Id='DOWNTIME_START_DATETIME' ColumnSpan='3' />
                            <TableLayoutControl Id='DOWNTIME_DURATION' ColumnSpan='3' />
                            <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE' ColumnSpan='3' />
                            <TableLayoutControl Id='DOWNTIME_AFFECT_OIL' />
                            <TableLayoutControl Id='DOWNTIME_AFFECT_GAS' Column='1' />
                            <TableLayoutControl Id='DOWNTIME_AFFECT_WATER' Column='2' />
                            <TableLayoutControl Id='DOWNTIME_COMMENT' ColumnSpan='3' />
                            <TableLayoutControl Id='DOWNTIME_LAST_UPDT_USER' IsReadOnly='true' />
                            <TableLayoutControl Id='DOWNTIME_LAST_UPDT_DATE' Column='1' IsReadOnly='true' />
                    </TableLayoutMap>
                    <TableLayoutMap Id='EndDatetimePriority'>
                            <TableLayoutControl Id='DOWNTIME_START_DATETIME' Column='0' />
                            <TableLayoutControl Id='DOWNTIME_END_DATETIME' Column='0' />
                            <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE' Column='0' ColumnSpan='2' />
                            <TableLayoutControl Id='DOWNTIME_AFFECT_OIL' Column='0' />
                            <TableLayoutControl Id='DOWNTIME_AFFECT_GAS' Column='1' />
                            <TableLayoutControl Id='DOWNTIME_AFFECT_WATER' Column='2' />
                            <TableLayoutControl Id='DOWNTIME_COMMENT' Column='0' ColumnSpan='3' />
                            <TableLayoutControl Id='DOWNTIME_LAST_UPDT_USER' Column='0' IsReadOnly='true' />
                            <TableLayoutControl Id='DOWNTIME_LAST_UPDT_DATE' Column='1' IsReadOnly='true' />
                    </TableLayoutMap>
            </config>";
            }
        }

        /// <summary>
        /// Selects the layout map from the calculation priority and marks the visible end field as
        /// mandatory and the hidden one as optional.
        /// </summary>
        public override void GetLayoutMapId(object sender, GetLayoutMapIdArgs e)
        {
            string layoutMapId;
            var dict = new Dictionary<string, bool>();

            if (_calculationPriority == DowntimeCalculationPriority.EndDatetime)
            {
                dict["DOWNTIME_DURATION"] = false;
                dict["DOWNTIME_END_DATETIME"] = true;
                layoutMapId = "EndDatetimePriority";
            }
            else
            {
                dict["DOWNTIME_DURATION"] = true;
                dict["DOWNTIME_END_DATETIME"] = false;
                layoutMapId = "default";
            }

            ILayoutMap tableLayoutMap = LayoutMapManager[layoutMapId];
            // Mandatory flags are only changed on layouts loaded from a local file. Layouts from
            // any other source keep their own settings, and a missing map is skipped.
            if (tableLayoutMap != null && tableLayoutMap.Source == LayoutMapSource.LocalFile)
            {
                foreach (var kvp in dict)
                {
                    ILayoutControl control = tableLayoutMap[kvp.Key];
                    if (control != null)
                    {
                        control.IsMandatory = kvp.Value;
                    }
                }
            }

            // Forces the duration to display in hours on every layout request, whatever the
            // configuration says. The stored value is in seconds, as the fixup code shows.
            var controlMap = ControlMapManager.GetControlMap("DOWNTIME_DURATION");

            if (controlMap != null)
            {
                controlMap.ScreenUom = "h";
            }

            e.LayoutMapId = layoutMapId;
        }

        /// <summary>
        /// Registers the end field that matches the priority as an input control, which is the same
        /// field GetLayoutMapId makes mandatory.
        /// </summary>
        protected override void AfterApplyScreenConfig(object sender, AfterApplyScreenConfigArgs e)
        {
            if (_calculationPriority == DowntimeCalculationPriority.EndDatetime)
            {
                Screen.InputControlManager.RegisterInput("DOWNTIME_END_DATETIME");
            }
            else
            {
                Screen.InputControlManager.RegisterInput("DOWNTIME_DURATION");
            }

            string crudPermissions = string.Empty;
            // With CreateOnly permissions, every control map becomes editable on new rows only, so
            // existing downtime records cannot be changed through this screen.
            if (LastNavigationParams.TryGetConfigArgValue(ReservedScreenArgKey.CRUDPermissions, out crudPermissions) && crudPermissions == "CreateOnly")
            {
                foreach (var controlMap in ControlMapManager.ControlMaps)
                {
                    controlMap.AllowChangeOnNewOnly = true;
                }
            }
        }

        /// <summary>
        /// The base initialization runs first, and the transaction settings below then override
        /// whatever it put into the arguments.
        /// </summary>
        protected override async Task OnScreenInitialize(object sender, OnTransInputFormInitializeArgs e)
        {
            await base.OnScreenInitialize(sender, e);

            string transactionType;
            // The TransactionType argument may name a different transaction, but the configuration
            // type stays DOWNTIME, so the DOWNTIME ControlMapGroup in ScreenConfig still applies.
            if (!e.NavigationParams.TryGetConfigArgValue("TransactionType", out transactionType))
            {
                transactionType = "DOWNTIME";
            }

            e.TransactionType = transactionType;
            e.ConfigTransactionType = "DOWNTIME";
            e.IsTransactionNameRemoved = false;
            e.BusinessLogicAssemblyName = "Velroren.AvocetVM.ServerObjects";
            e.BusinessLogicClassName = "Velroren.AvocetVM.Server.Screens.TransInputFormBL";

            string priority;
            // The return value is ignored. If the argument is absent, priority stays null and
            // GetValueOrDefault falls back to the enum default.
            e.NavigationParams.TryGetConfigArgValue("DowntimeCalculationPriority", out priority);
            this._calculationPriority = MiscUtils.GetEnumValue<DowntimeCalculationPriority>(priority).GetValueOrDefault();
        }

        /// <summary>
        /// Rebuilds the column references against the freshly loaded ScreenTable, because any
        /// earlier instance may point at a replaced table.
        /// </summary>
        protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {
            _colRef = new DowntimeColRef(this.ScreenTable, true, string.Empty);
        }

        protected override void OnFixupData(object sender, OnFixupDataArgs e)
        {
            // Rows that are not current are left alone, so values are never written into deleted
            // rows.
            foreach (DataRow row in ScreenTable.Rows)
            {
                // Only care about current rows, not ModifiedOriginals or Deleted
                if (DataSetUtils.IsCurrentRow(row))
                {
                    _FixupDataCore(row);
                }
            }
        }

        /// <summary>
        /// Overlap warnings come first in the list, followed by start-on-or-after-end warnings.
        /// Both are attached as extra descriptors to the screen's normal validation.
        /// </summary>
        protected override void BeforeShowTableValidationErrors(object sender, BeforeShowTableValidationErrorsArgs e)
        {
            List<RowErrorDescriptor> overlappingRowErrorDescriptors = _GetOverlappingDateDescriptors();
            overlappingRowErrorDescriptors.AddRange(_GetStartDateEndDateDescriptors());

            e.AdditionalDescriptors = overlappingRowErrorDescriptors;
        }

        /// <summary>
        /// Returns a warning on the end column when both dates are set and the start is not
        /// strictly earlier than the end. For example, a start and end both at 10:00 are flagged. A
        /// missing date on either side, a null row or a non-current row gives null.
        /// </summary>
        private RowErrorDescriptor _GetStartDateEndDateDescriptorCore(DataRow row)
        {
            RowErrorDescriptor rowErrorDescriptor = null;
            if (row != null && DataSetUtils.IsCurrentRow(row))
            {
                var isValid = true;

                var startDatetime = row.GetNullableDateTime(_colRef.start_datetime);
                var endDatetime = row.GetNullableDateTime(_colRef.end_datetime);

                if (startDatetime.HasValue && endDatetime.HasValue && startDatetime.Value >= endDatetime.Value)
                {
                    isValid = false;
                }

                if (!isValid)
                {
                    // Both dates are known to be set here, because isValid only becomes false when
                    // both have values.
                    var errorMessage = ResMgr.GetStringFormat("Screen.Generic.StartDateAfterEndDate", "The Start Date {0} is on or after the End Date {1}", startDatetime.Value, endDatetime.Value);
                    rowErrorDescriptor = new RowErrorDescriptor(row, _colRef.end_datetime, ValidationLevel.Warning, errorMessage);
                }
            }

            return rowErrorDescriptor;
        }

        /// <summary>
        /// Fills in derived values on one current row according to the calculation priority. The
        /// start datetime must be set, since it is read with Value.
        /// </summary>
        private void _FixupDataCore(DataRow row)
        {
            if (_calculationPriority == DowntimeCalculationPriority.EndDatetime)
            {
                DateTime startDateTime = TypeConvertUtils.ToNullableDateTime(row[_colRef.start_datetime]).Value;
                DateTime endDateTime = TypeConvertUtils.ToNullableDateTime(row[_colRef.end_datetime]) ?? ItemDates.End;
            }
            else if (_calculationPriority == DowntimeCalculationPriority.Duration)
            {
                DateTime startDateTime = TypeConvertUtils.ToNullableDateTime(row[_colRef.start_datetime]).Value;
                decimal? duration = TypeConvertUtils.ToNullableDecimal(row[_colRef.duration]);

                // An empty duration is filled with 24 hours in seconds (86400), and the end
                // datetime is left unchanged.
                if (duration == null)
                {
                    var openDowntimeDuration = TimeSpan.FromHours(24);
                    row.TrySetValue(_colRef.duration, _downtimeDef.Duration, Convert.ToDecimal(openDowntimeDuration.TotalSeconds));
                }
                else
                {
                    // Duration is stored in seconds. A start of 08:00 with a duration of 7200
                    // gives an end of 10:00.
                    DateTime closedDowntimeEndDateTime = startDateTime.AddSeconds(Convert.ToDouble(duration.Value));
                    row.TrySetValue(_colRef.end_datetime, closedDowntimeEndDateTime);
                }
            }
        }

        /// <summary>
        /// Checks every current or added row, sorted by start datetime. Only rows that fail the
        /// start/end check produce a descriptor, and a null ScreenTable gives an empty list.
        /// </summary>
        private IEnumerable<RowErrorDescriptor> _GetStartDateEndDateDescriptors()
        {
            List<RowErrorDescriptor> rowErrorDescriptors = new List<RowErrorDescriptor>();
            if (this.ScreenTable != null)
            {
                DataView dataView = new DataView(this.ScreenTable, string.Empty, _colRef.start_datetime.ColumnName, DataViewRowState.CurrentRows | DataViewRowState.Added);
                foreach (DataRowView dataRowView in dataView)
                {
                    RowErrorDescriptor rowErrorDescriptor = _GetStartDateEndDateDescriptorCore(dataRowView.Row);

                    if (rowErrorDescriptor != null)
                    {
                        rowErrorDescriptors.Add(rowErrorDescriptor);
                    }
                }
            }
            return rowErrorDescriptors;
        }

        /// <summary>
        /// Warns when nextRow starts at or after row's start but before row's end, with the end
        /// exclusive. With the Duration priority, a row starting at 08:00 with 7200 seconds ends at
        /// 10:00, so a next row starting at 09:30 is flagged and one starting at 10:00 is not.
        /// </summary>
        private RowErrorDescriptor _GetOverlappingDateDescriptorCore(DataRow row, DataRow nextRow)
        {
            RowErrorDescriptor rowErrorDescriptor = null;

            if (nextRow != null && DataSetUtils.IsCurrentRow(nextRow) && row != null && DataSetUtils.IsCurrentRow(row))
            {
                var isValid = true;

                var nextRowStartDatetime = nextRow.GetNullableDateTime(_colRef.start_datetime).Value;
                var rowStartDateTimeValue = row.GetNullableDateTime(_colRef.start_datetime).Value;

                // Under the Duration priority a row with no duration has no known end and is never
                // flagged.
                if (_calculationPriority == DowntimeCalculationPriority.Duration)
                {
                    var rowDuration = row.GetNullableDecimal(_colRef.duration);
                    if (rowDuration != null)
                    {
                        DateTime actualRowEndDateTime = rowStartDateTimeValue.AddSeconds(Convert.ToDouble(rowDuration.Value));
                        if (nextRowStartDatetime >= rowStartDateTimeValue && nextRowStartDatetime < actualRowEndDateTime)
                        {
                            isValid = false;
                        }
                    }
                }
                else if (_calculationPriority == DowntimeCalculationPriority.EndDatetime)
                {
                    // Under the EndDatetime priority a row with no end date is treated as open,
                    // and its end is taken as its start plus DateUtils.OpenDowntimeDuration
                    // seconds.
                    DateTime actualRowEndDate = rowStartDateTimeValue.AddSeconds(Convert.ToDouble(DateUtils.OpenDowntimeDuration));
                    DateTime? rowEndDatetime = TypeConvertUtils.ToNullableDateTime(row[_colRef.end_datetime]);
                    if (rowEndDatetime.HasValue)
                    {
                        actualRowEndDate = rowEndDatetime.Value;
                    }
                    if (nextRowStartDatetime >= rowStartDateTimeValue && nextRowStartDatetime < actualRowEndDate)
                    {
                        isValid = false;
                    }
                }

                if (!isValid)
                {
                    var errorMessage = ResMgr.GetStringFormat("Screen.Downtime.OverlapDateValidation", "Screen.Downtime.OverlapDateValidation {0}", nextRowStartDatetime);

                    // The warning goes on whichever field the user edits under the current
                    // priority, so it shows beside the control that can resolve it. With any other
                    // priority no descriptor is created.
                    if (_calculationPriority == DowntimeCalculationPriority.Duration)
                    {
                        rowErrorDescriptor = new RowErrorDescriptor(row, _colRef.duration, ValidationLevel.Warning, errorMessage);
                    }
                    else if (_calculationPriority == DowntimeCalculationPriority.EndDatetime)
                    {
                        rowErrorDescriptor = new RowErrorDescriptor(row, _colRef.end_datetime, ValidationLevel.Warning, errorMessage);
                    }
                }
            }

            return rowErrorDescriptor;
        }

        /// <summary>
        /// Sorts the current and added rows by start datetime and compares each row only with the
        /// one after it. The earlier row of each overlapping pair gets the warning.
        /// </summary>
        private List<RowErrorDescriptor> _GetOverlappingDateDescriptors()
        {
            List<RowErrorDescriptor> rowErrorDescriptors = new List<RowErrorDescriptor>();
            if (this.ScreenTable != null)
            {
                DataView dataView = new DataView(this.ScreenTable, string.Empty, "DOWNTIME_START_DATETIME", DataViewRowState.CurrentRows | DataViewRowState.Added);
                DataRowView rowView = null;
                foreach (DataRowView nextRowView in dataView)
                {
                    if (rowView != null)
                    {
                        RowErrorDescriptor rowErrorDescriptor = _GetOverlappingDateDescriptorCore(rowView.Row, nextRowView.Row);
                        if (rowErrorDescriptor != null)
                        {
                            rowErrorDescriptors.Add(rowErrorDescriptor);
                        }
                    }
                    // The previous row is carried forward, so the first row is only ever compared
                    // as the earlier half of a pair.
                    rowView = nextRowView;
                }
            }
            return rowErrorDescriptors;
        }
    }
}
