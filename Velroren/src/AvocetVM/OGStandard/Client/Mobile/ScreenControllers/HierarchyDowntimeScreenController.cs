using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using Velroren.AvocetVM.Enums.Downtime;

using Velroren.AvocetVM.Client.Mobile.Controls;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.Utilities;

using Velroren.AvocetVM.Config;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;

using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;

using Velroren.AvocetVM.UI;

using Velroren.AvocetVM.Utilities;

using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// Screen controller for Downtime input information controls. 
    /// This screen controller is just for Well Course Iterate
    /// </summary>
    internal class HierarchyDowntimeScreenController : SingleTransInputScreenController
    {
        #region Fields
        /// <summary>
        /// Downtime calculation priority
        /// </summary>
        /// <remarks>
        /// Either it's based on duration or end date
        /// </remarks>
        private DowntimeCalculationPriority _calculationPriority;

        /// <summary>
        /// Data column reference
        /// </summary>
        private DowntimeColRef _colRef;

        /// <summary>
        /// Downtime property definitions
        /// </summary>
        private readonly DowntimeDef _downtimeDef = new DowntimeDef();

        /// <summary>
        /// Maximum hierarchy level -- maximum downtime grouping controls
        /// </summary>
        private const int _maxLevel = 5;
        #endregion Fields

        #region Construction
        /// <summary>
        /// HIL screen controller constructor
        /// </summary>
        /// <param name="screen">The screen</param>
        public HierarchyDowntimeScreenController(string screen)
            : base(screen)
        {
        }
        #endregion Construction

        #region SingleTransInputScreenController Overrides

        protected override void AfterApplyScreenConfig(object sender, AfterApplyScreenConfigArgs e)
        {
            // Only the field that drives the calculation is registered as input, end time or
            // duration depending on the priority.
            if (_calculationPriority == DowntimeCalculationPriority.EndDatetime)
            {
                Screen.InputControlManager.RegisterInput("DOWNTIME_END_DATETIME");
            }
            else
            {
                Screen.InputControlManager.RegisterInput("DOWNTIME_DURATION");
            }

            string crudPermissions = string.Empty;
            // For create-only screens, every mapped field becomes editable on new rows only.
            if (LastNavigationParams.TryGetConfigArgValue(ReservedScreenArgKey.CRUDPermissions, out crudPermissions) && crudPermissions == "CreateOnly")
            {
                foreach (var controlMap in ControlMapManager.ControlMaps)
                {
                    controlMap.AllowChangeOnNewOnly = true;
                }
            }
        }

        /// <summary>
        /// Return layout map for screen area.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">The event argument containing screen area to get layout map id for and containing
        /// returned from task with layout map id for the screen area.</param>
        /// <remarks>The layout map id is chosen from the configured number of downtime levels
        /// and the downtime calculation priority.</remarks>
        public override void GetLayoutMapId(
            object sender,
            GetLayoutMapIdArgs e)
        {
            string layoutMapId = "default";
            // Any level count outside 1 to 5 leaves the id as "default". That becomes "defaultdur"
            // or "defaultend", which matches no TableLayoutMap in ScreenConfig.
            int downtimeLevels = ConfigCache.GetDowntimeLevels(DataConfig.AppId);
            switch (downtimeLevels)
            {
                case 1:
                    layoutMapId = "level1";
                    break;
                case 2:
                    layoutMapId = "level2";
                    break;
                case 3:
                    layoutMapId = "level3";
                    break;
                case 4:
                    layoutMapId = "level4";
                    break;
                case 5:
                    layoutMapId = "level5";
                    break;
            }

            ControlMap durCtrlMap = ControlMapManager.GetControlMap("DOWNTIME_DURATION");
            ControlMap endDateCtrlMap = ControlMapManager.GetControlMap("DOWNTIME_END_DATETIME");
            // This must run after OnScreenInitialize has set _calculationPriority. The suffix here
            // has to form a TableLayoutMap id in ScreenConfig, for example 3 levels with end-date
            // priority gives "level3end".
            switch (_calculationPriority)
            {
                // Only one of duration and end time is mandatory at a time, and it is the one
                // shown by the layout the suffix selects. Any other priority value adds no suffix
                // and leaves both flags as they were.
                case DowntimeCalculationPriority.Duration:
                    layoutMapId += "dur";
                    if (durCtrlMap != null)
                    {
                        durCtrlMap.IsMandatory = true;
                    }
                    if (endDateCtrlMap != null)
                    {
                        endDateCtrlMap.IsMandatory = false;
                    }
                    break;
                case DowntimeCalculationPriority.EndDatetime:
                    layoutMapId += "end";
                    if (durCtrlMap != null)
                    {
                        durCtrlMap.IsMandatory = false;
                    }
                    if (endDateCtrlMap != null)
                    {
                        endDateCtrlMap.IsMandatory = true;
                    }
                    break;
            }

            // The duration control is always displayed in hours, whichever priority is in effect,
            // matching ScreenUom='h' in the control map.
            if (durCtrlMap != null)
            {
                durCtrlMap.ScreenUom = "h";
            }

            e.LayoutMapId = layoutMapId;
        }

        /// <summary>
        /// Initialize screen task
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">The event argument containing transaction type and returned from this task
        /// with configuration transaction type, transaction name and business logic class information.</param>
        /// <returns>Task</returns>
        protected override async Task OnScreenInitialize(
            object sender,
            OnTransInputFormInitializeArgs e)
        {
            await base.OnScreenInitialize(sender, e);

            // set the transaction type
            string transactionType;
            // "DOWNTIME" is the fallback when the navigation parameters do not name a transaction
            // type. The configuration type below is always "DOWNTIME", whatever type is stored.
            if (!e.NavigationParams.TryGetConfigArgValue("TransactionType", out transactionType))
            {
                transactionType = "DOWNTIME";
            }
            e.TransactionType = transactionType;

            e.ConfigTransactionType = "DOWNTIME";

            e.IsTransactionNameRemoved = false;

            // ************************************************************************************
            // Client To Server Business Logic:
            // In Some Cases we specify a different client to server business logic class because no 
            // real logic runs on the client side.  For example, in the case of a mobile client.
            // ************************************************************************************
            e.BusinessLogicAssemblyName = "Velroren.AvocetVM.ServerObjects";
            e.BusinessLogicClassName = "Velroren.AvocetVM.Server.Screens.TransInputFormBL";

            // Downtime Calculation Priority will be passed in thru the Nav Param of the Copilot Customized action
            var navParams = e.NavigationParams.GetConfigArgs();
            if (navParams.ContainsKey("DowntimeCalculationPriority"))
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
                // is not a DowntimeCalculationPriority member, so initialisation fails on a bad
                // parameter.
                _calculationPriority = (DowntimeCalculationPriority)Enum.Parse(typeof(DowntimeCalculationPriority), navParams["DowntimeCalculationPriority"]);
            }
            else
            {
                // With no parameter supplied, end-date entry is the default, which makes the end
                // time mandatory and uses the "...end" layouts.
                _calculationPriority = DowntimeCalculationPriority.EndDatetime;
            }
        }
        #endregion SingleTransInputScreenController Overrides

        #region TransInputFormControlContainerController Overrides
        /// <summary>
        /// Retrieve screen configuration.
        /// </summary>
        public override string ScreenConfig
        {
            get
            {
                // Each TableLayoutMap id must equal a level prefix plus "dur" or "end" as built in
                // GetLayoutMapId. The type controls 1 to 4 start hidden, and the chosen layout
                // lists only as many type controls as there are configured levels.
                const string screenConfig = @"
                <config>
                <!-- input contol mappings-->
	                <ControlMapGroup TypeName='DOWNTIME'>
		                <ControlMap Property='START_DATETIME' UIStyle='DateTime' AllowChangeOnNewOnly='True' />
		                <ControlMap Property='END_DATETIME' UIStyle='DateTime' />
		                <ControlMap Property='DURATION' UIStyle='Duration2DigitHour' ScreenUom='h' />
		                <ControlMap Id='DOWNTIME_DOWNTIME_TYPE_0' Property='DOWNTIME_TYPE' InputControl='inpDowntimeType0' LabelStyle='Resource' LabelConfig='Screen.Hierarchy.Downtime.1' LabelControl='lblDowntimeType0' DisplayControl='inpDowntimeTypeDropDown0' />
		                <ControlMap Id='DOWNTIME_DOWNTIME_TYPE_1' Property='DOWNTIME_TYPE' InputControl='inpDowntimeType1' LabelStyle='Resource' LabelConfig='Screen.Hierarchy.Downtime.2' LabelControl='' DisplayControl='inpDowntimeTypeDropDown1' Visible='false' />
		                <ControlMap Id='DOWNTIME_DOWNTIME_TYPE_2' Property='DOWNTIME_TYPE' InputControl='inpDowntimeType2' LabelStyle='Resource' LabelConfig='Screen.Hierarchy.Downtime.3' LabelControl='' DisplayControl='inpDowntimeTypeDropDown2' Visible='false' />
		                <ControlMap Id='DOWNTIME_DOWNTIME_TYPE_3' Property='DOWNTIME_TYPE' InputControl='inpDowntimeType3' LabelStyle='Resource' LabelConfig='Screen.Hierarchy.Downtime.4' LabelControl='' DisplayControl='inpDowntimeTypeDropDown3' Visible='false' />
		                <ControlMap Id='DOWNTIME_DOWNTIME_TYPE_4' Property='DOWNTIME_TYPE' InputControl='inpDowntimeType4' LabelStyle='Resource' LabelConfig='Screen.Hierarchy.Downtime.5' LabelControl='' DisplayControl='inpDowntimeTypeDropDown4' Visible='false' />
		                <ControlMap Property='COMMENT' UIStyle='TextMultiline' Width='304' Height='96' />
	                </ControlMapGroup>
                    <TableLayoutMap Id='default'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DURATION'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_1'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_2'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_3'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                    <TableLayoutMap Id='level1dur'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DURATION'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                    <TableLayoutMap Id='level2dur'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DURATION'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_1'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                    <TableLayoutMap Id='level3dur'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DURATION' />
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_1'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_2'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                    <TableLayoutMap Id='level4dur'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DURATION'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_1'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_2'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_3'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                    <TableLayoutMap Id='level5dur'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DURATION'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_1'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_2'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_3'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_4'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                    <TableLayoutMap Id='level1end'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_END_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                    <TableLayoutMap Id='level2end'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_END_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_1'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                    <TableLayoutMap Id='level3end'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_END_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_1'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_2'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                    <TableLayoutMap Id='level4end'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_END_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_1'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_2'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_3'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                    <TableLayoutMap Id='level5end'>
                        <TableLayoutControl Id='DOWNTIME_START_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_END_DATETIME' />
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_0'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_1'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_2'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_3'/>
                        <TableLayoutControl Id='DOWNTIME_DOWNTIME_TYPE_4'/>
                        <TableLayoutControl Id='DOWNTIME_COMMENT'/>
                    </TableLayoutMap>
                </config>";
                return screenConfig;
            }
        }
        #endregion TransInputFormControlContainerController Overrides

        #region Base TransInputFormControlContainerController Overrides

        /// <summary>
        /// Post form data retrieval handler.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">The event argument.</param>
        protected override void AfterGetFormData(
            object sender,
            AfterGetFormDataArgs e)
        {
        }

        protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {
            // _colRef is created only here, after the local save. The validation helpers read
            // columns through it, so they must not run before this handler or they hit a null
            // reference.
            _colRef = new DowntimeColRef(ScreenTable, true, string.Empty);
        }

        /// <summary>
        /// Fixup data, for example autofill columns.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">The event argument.</param>
        protected override void OnFixupData(
            object sender,
            OnFixupDataArgs e)
        {
            foreach (DataRow row in ScreenTable.Rows)
            {
                // Only current rows, not deleted ones, are fixed up.
                if (DataSetUtils.IsCurrentRow(row))
                {
                    _FixupDataCore(row);
                }
            }
        }

        /// <summary>
        /// Validate data.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">The event argument.</param>
        protected override void BeforeShowTableValidationErrors(
            object sender,
            BeforeShowTableValidationErrorsArgs e)
        {
            List<RowErrorDescriptor> descriptors = _GetOverlappingDateDescriptors();
            descriptors.AddRange(_GetStartDateEndDateDescriptors(ScreenView));
            descriptors.AddRange(_GetValidateLeafCodeDescriptors(ScreenTable));
            e.AppendAdditionalDescriptors(descriptors);

            _ShowHierarchyLeafError(CurrentRecord);
        }

        /// <summary>
        /// Controller specific validations
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">The event argument.</param>
        protected override void BeforeShowRowValidationErrors(
            object sender,
            BeforeShowRowValidationErrorsArgs e)
        {
            RowErrorDescriptor descriptor = _GetStartDateEndDateDescriptorCore(e.Row);
            if (descriptor != null)
            {
                e.AppendAdditionalDescriptor(descriptor);
            }

            descriptor = _GetValidateLeafCodeDescriptorCore(e.Row);
            if (descriptor != null)
            {
                e.AppendAdditionalDescriptor(descriptor);
            }

            _ShowHierarchyLeafError(e.Row);
        }

        protected override void UpdateControlValuesInternal()
        {
            base.UpdateControlValuesInternal();
            // The reason controls bind DOWNTIME_TYPE under ids of their own, which name no column,
            // so the base skips them; they are given the stored reason here.
            for (int level = 0; level < _maxLevel && CurrentRecord != null && Screen != null; level++)
            {
                Screen.InputControlManager.SetValue("DOWNTIME_DOWNTIME_TYPE_" + level, CurrentRecord.GetString(_colRef.downtime_type));
            }
        }
        #endregion Base TransInputFormControlContainerController Overrides

        #region Private Methods
        /// <summary>
        /// Get all validate leaf code descriptors
        /// </summary>
        /// <param name="table">The table to get the data</param>
        /// <returns>Row error descriptors</returns>
        private IEnumerable<RowErrorDescriptor> _GetValidateLeafCodeDescriptors(DataTable table)
        {
            var descriptors = new List<RowErrorDescriptor>();
            if (table != null)
            {
                // Every row of the table is visited, including deleted ones. Any null descriptor
                // from the core check is dropped, so the result is empty, never null, when there
                // are no errors or no table.
                foreach (DataRow row in table.Rows)
                {
                    var descriptor = _GetValidateLeafCodeDescriptorCore(row);
                    if (descriptor != null)
                    {
                        descriptors.Add(descriptor);
                    }
                }
            }
            return descriptors;
        }

        /// <summary>
        /// Get validate leaf code descriptor
        /// </summary>
        /// <param name="row">New row</param>
        /// <returns>A row error descriptor</returns>
        private RowErrorDescriptor _GetValidateLeafCodeDescriptorCore(DataRow row)
        {
            RowErrorDescriptor descriptor = null;
            if (row != null && DataSetUtils.IsCurrentRow(row))
            {
                // A reason that is the parent of another code in the list is not a leaf, so the
                // reason has to be chosen down to its last level. An empty reason is not checked.
                var code = row.GetString(_colRef.downtime_type);
                var codeList = ControlMapManager.GetControlMap("DOWNTIME_DOWNTIME_TYPE_0").CodeListResolved;
                if (!string.IsNullOrEmpty(code) && CodeListCache.GetParentCodeLookup(CodeListCache.GetCodeList(codeList)).ContainsValue(code))
                {
                    var msg = ResMgr.GetString("Screen.Hierarchy.Downtime.LeafCodeRequired", "The downtime reason must be chosen down to its last level.");
                    descriptor = new RowErrorDescriptor(row, _colRef.downtime_type, ValidationLevel.Error, msg);
                }
            }
            return descriptor;
        }

        /// <summary>
        /// Get the descriptors for the data view that don't meet the start date end date comparison
        /// </summary>
        /// <param name="view">the data view</param>
        /// <returns>the descriptors that don't meet the start date end date comparison</returns>
        private IEnumerable<RowErrorDescriptor> _GetStartDateEndDateDescriptors(DataView view)
        {
            var descriptors = new List<RowErrorDescriptor>();
            if (view != null)
            {
                // This walks the view's rows in the view's own order. Rows the view filters out
                // are never checked.
                foreach (DataRowView rowView in view)
                {
                    var descriptor = _GetStartDateEndDateDescriptorCore(rowView.Row);
                    if (descriptor != null)
                    {
                        descriptors.Add(descriptor);
                    }
                }
            }

            return descriptors;
        }

        /// <summary>
        /// Get the descriptors for the data view that don't meet the start date end date comparison
        /// </summary>
        /// <param name="row">The data row</param>
        /// <returns>the descriptors that don't meet the start date end date comparison</returns>
        private RowErrorDescriptor _GetStartDateEndDateDescriptorCore(
            DataRow row)
        {
            RowErrorDescriptor descriptor = null;
            // Deleted or detached rows are skipped because reading their current values is not
            // allowed.
            if (row != null && DataSetUtils.IsCurrentRow(row))
            {
                var validData = true;
                var startDate = row.GetNullableDateTime(_colRef.start_datetime);
                var endDate = row.GetNullableDateTime(_colRef.end_datetime);
                // Equal start and end times are rejected too, so a downtime must span a positive
                // interval. The check runs only when both values are present, and a missing end
                // date is not an error here.
                if (startDate.HasValue && endDate.HasValue && startDate.Value >= endDate.Value)
                {
                    validData = false;
                }

                if (!validData)
                {
                    // Reaching this point means both values were present, so reading .Value here
                    // cannot throw.
                    var msg = ResMgr.GetStringFormat("Screen.Generic.StartDateAfterEndDate", "The Start Date {0} is on or after the End Date {1}", startDate.Value, endDate.Value);
                    descriptor = new RowErrorDescriptor(row, _colRef.end_datetime, ValidationLevel.Error, msg);
                }
            }
            
            return descriptor;
        }

        /// <summary>
        /// Get the descriptor for any overalpping date times for downtime records
        /// </summary>
        /// <param name="row">the data row</param>
        /// <param name="nextRow">the next chronological data row</param>
        /// <returns>a row error descriptor with overlap downtime message</returns>
        private RowErrorDescriptor _GetOverlappingDateDescriptorCore(
            DataRow row, DataRow nextRow)
        {
            RowErrorDescriptor descriptor = null;
            if (nextRow != null && DataSetUtils.IsCurrentRow(nextRow) &&
                row != null && DataSetUtils.IsCurrentRow(row))
            {
                var validData = true;
                // Both start times are read with .Value, so a current row that has no
                // DOWNTIME_START_DATETIME throws InvalidOperationException. Callers must pass only
                // rows whose start time is set.
                var nextStart = nextRow.GetNullableDateTime(_colRef.start_datetime).Value;
                var start = row.GetNullableDateTime(_colRef.start_datetime).Value;

                if (_calculationPriority == DowntimeCalculationPriority.Duration)
                {
                    var dur = row.GetNullableDecimal(_colRef.duration);
                    if (dur.HasValue)
                    {
                        // AddSeconds treats the stored duration as seconds, even though the
                        // control is shown in hours. For example, a duration of 7200 gives an end
                        // 2 hours after start, so any later start within those 2 hours counts as
                        // an overlap.
                        var end = start.AddSeconds(Convert.ToDouble(dur.Value));
                        // The window is half-open, [start, end). A next record that starts exactly
                        // at this row's end does not count as an overlap, but one starting at the
                        // same instant as this row does.
                        if (nextStart >= start && nextStart < end)
                        {
                            validData = false;
                        }
                    }
                }
                else if (_calculationPriority == DowntimeCalculationPriority.EndDatetime)
                {
                    // A row with no end time is treated as still open. Its end is taken as start
                    // plus DateUtils.OpenDowntimeDuration seconds, so a following record that
                    // starts inside that window is still reported as overlapping.
                    var end = start.AddSeconds(Convert.ToDouble(DateUtils.OpenDowntimeDuration));
                    var tempDate = row[_colRef.end_datetime].ToNullableDateTime();
                    if (tempDate.HasValue)
                    {
                        end = tempDate.Value;
                    }
                    // This uses the same half-open [start, end) test as the duration branch. An
                    // end time equal to the next start is accepted.
                    if (nextStart >= start && nextStart < end)
                    {
                        validData = false;
                    }
                }

                if (!validData)
                {
                    var msg = ResMgr.GetStringFormat("Screen.Downtime.OverlapDateValidation", "Screen.Downtime.OverlapDateValidation {0}", nextStart);
                    // The error is attached to whichever field defines the end under the current
                    // priority. The user is then pointed at the control that is shown and required
                    // on this layout.
                    if (_calculationPriority == DowntimeCalculationPriority.Duration)
                    {
                        descriptor = new RowErrorDescriptor(row, _colRef.duration, ValidationLevel.Error, msg);
                    }
                    else if (_calculationPriority == DowntimeCalculationPriority.EndDatetime)
                    {
                        descriptor = new RowErrorDescriptor(row, _colRef.end_datetime, ValidationLevel.Error, msg);
                    }
                }
            }

            return descriptor;
        }

        /// <summary>
        /// Get the descriptors for any overlapped date time of the downtime records
        /// </summary>
        /// <returns>List of row errors</returns>
        private List<RowErrorDescriptor> _GetOverlappingDateDescriptors()
        {
            var descriptors = new List<RowErrorDescriptor>();
            if (ScreenTable != null)
            {
                // Rows are sorted by start time so that each row is compared only with its
                // immediate chronological successor. Overlaps between rows that are not adjacent
                // are detected only through that chain.
                DataView dataView = new DataView(ScreenTable, string.Empty,
                                                 "DOWNTIME_START_DATETIME",
                                                 DataViewRowState.CurrentRows | DataViewRowState.ModifiedCurrent);

                // This holds the previous row in sort order. The first row has nothing to compare
                // against and only becomes the left side of the next comparison.
                DataRowView previous = null;
                foreach (DataRowView dv in dataView)
                {
                    if (previous != null)
                    {
                        // The earlier row is passed as the one that owns the error, and the later
                        // row supplies only its start time.
                        var descriptor = _GetOverlappingDateDescriptorCore(previous.Row, dv.Row);
                        if (descriptor != null)
                        {
                            descriptors.Add(descriptor);
                        }
                    }

                    previous = dv;
                }
            }

            return descriptors;
        }

        private void _ShowHierarchyLeafError(DataRow row)
        {
            // The reason controls all bind DOWNTIME_TYPE under ids of their own, so a descriptor on
            // that column does not reach them; the leaf error is set on each of them here.
            var descriptor = _GetValidateLeafCodeDescriptorCore(row);
            for (int level = 0; level < _maxLevel && Screen != null; level++)
            {
                Screen.InputControlManager.SetValidationMessage("DOWNTIME_DOWNTIME_TYPE_" + level,
                    descriptor == null ? InfoEnum.None : InfoEnum.Error, descriptor == null ? string.Empty : descriptor.Message);
            }
        }

        /// <summary>
        /// Fills in the field that follows from the other under the calculation priority: the
        /// duration, in seconds, from the start and end, or the end from the start and duration.
        /// </summary>
        /// <param name="row">The data row</param>
        private void _FixupDataCore(DataRow row)
        {
            // A row missing its start, or the field it is derived from, is left as it is.
            var start = row.GetNullableDateTime(_colRef.start_datetime);
            var end = row.GetNullableDateTime(_colRef.end_datetime);
            var dur = row.GetNullableDecimal(_colRef.duration);
            if (start.HasValue && end.HasValue && _calculationPriority == DowntimeCalculationPriority.EndDatetime)
            {
                row.TrySetValue(_colRef.duration, _downtimeDef.Duration, Convert.ToDecimal((end.Value - start.Value).TotalSeconds));
            }
            else if (start.HasValue && dur.HasValue && _calculationPriority == DowntimeCalculationPriority.Duration)
            {
                row.TrySetValue(_colRef.end_datetime, start.Value.AddSeconds(Convert.ToDouble(dur.Value)));
            }
        }
        #endregion Methods
    }
}
