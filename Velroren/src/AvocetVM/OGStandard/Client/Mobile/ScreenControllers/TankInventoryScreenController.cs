/*
 * Drives a mobile tank inventory entry screen. It declares the screen's controls and layout in
 * XML, registers inputs and fills the fraction-divider combo boxes. It loads tank strap, ticket
 * and analysis data when form data is fetched, then builds an InventoryCalc over them once the
 * screen table exists. Validation runs before each input change, and recalculation runs after
 * changes, on new or duplicated rows and on recalculate requests, with errors shown as status
 * messages. It also chooses start times for new rows from the DefaultStartTime navigation argument
 * and builds a graph table that merges ticket volumes into a copy of the inventory rows.
 */
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Calculation.Tank;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.OGStandard.Client.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.OGStandard.Screens.Tank;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Client;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Validation;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// The fields at the bottom are shared state filled in stages. BeforeGetFormData loads the
    /// tables, and WhileGetFormDataAfterLocalSave builds _inventoryCalc from them. Validation,
    /// value-change, new-row and recalculate handlers all call _inventoryCalc, so they rely on
    /// those two steps having run first.
    /// </summary>
    public sealed class TankInventoryScreenController : SingleTransInputScreenController
    {

        public TankInventoryScreenController(string screenId) : base(screenId)
        {
        }

        /// <summary>
        /// Awaits the base initialization first, then requests the TANK_STRAP_DET item definition
        /// through ItemTypeDefCache and discards the result. Both awaits use ConfigureAwait(false),
        /// so the rest of the method may continue off the calling context.
        /// </summary>
        protected override async Task OnScreenInitialize(object sender, OnTransInputFormInitializeArgs e)
        {
            await base.OnScreenInitialize(sender, e).ConfigureAwait(false);
            await ItemTypeDefCache.GetItemDefAsync("TANK_STRAP_DET").ConfigureAwait(false);
        }

        /// <summary>
        /// The XML maps INVENTORY properties to input controls and arranges them in bordered
        /// groups: liquid level, liquid volume, free-water level, oil, water/BSW and differences.
        /// The TICKET TICKET_VOL control is declared with AutoBind false, and its value is supplied
        /// by GetGraphTable rather than by normal binding.
        /// </summary>
        public override string ScreenConfig
        {
            get
            {
                return @"
<config>
<!-- input contol mappings-->
	<ControlMapGroup TypeName='INVENTORY'>
		<ControlMap Property='START_DATETIME' AllowChangeOnNewOnly='True' UIStyle='MultiControlDateTime' />
		<ControlMap Property='TEMPERATURE' />
		<ControlMap Property='AMBIENT_TEMP' />
		<ControlMap Property='OBS_TEMP' />
		<ControlMap Property='LEVEL' />
		<ControlMap Property='LEVEL_FT' />
		<ControlMap Property='LEVEL_IN' />
		<ControlMap Property='LEVEL_FRAC' />
		<ControlMap Property='LEVEL_FRAC_DIV' UIStyle='AsComboBox' />
		<ControlMap Property='LEVEL_PCT' />
		<ControlMap Property='FW_LVL' />
		<ControlMap Property='FW_LVL_FT' />
		<ControlMap Property='FW_LVL_IN' />
		<ControlMap Property='FW_LVL_FRAC' />
		<ControlMap Property='FW_LVL_FRAC_DIV' UIStyle='AsComboBox' />
		<ControlMap Property='FW_LVL_PCT' />
		<ControlMap Property='BSW_VOL_FRAC' minValue='0' maxValue='100' />
		<ControlMap Property='FLW_LIQ_DENS' />
		<ControlMap Property='LIQ_DENS' />
		<ControlMap Property='FLW_LIQ_VOL' minValue='0' />
		<ControlMap Property='LIQ_VOL' minValue='0' />
		<ControlMap Property='FLW_OIL_DENS' />
		<ControlMap Property='OIL_DENS' />
		<ControlMap Property='FLW_WET_OIL_VOL' minValue='0' />
		<ControlMap Property='WET_OIL_VOL' minValue='0' />
		<ControlMap Property='OIL_VOL' minValue='0' />
		<ControlMap Property='FLW_WAT_DENS' />
		<ControlMap Property='WATER_DENS' />
		<ControlMap Property='FREE_WAT_VOL' minValue='0' />
		<ControlMap Property='WAT_IN_OIL_VOL' minValue='0' />
		<ControlMap Property='WATER_VOL' minValue='0' />
		<ControlMap Property='FL_LIQ_VOL_DIFF' />
		<ControlMap Property='LIQ_VOL_DIFF' />
		<ControlMap Property='FL_OIL_VOL_DIFF' />
		<ControlMap Property='OIL_VOL_DIFF' />
		<ControlMap Property='FR_WAT_VOL_DIFF' />
		<ControlMap Property='WAT_VOL_DIFF' />
		<ControlMap Property='OVRD_GAS_VOL' />
		<ControlMap Property='OVRD_LIQ_VOL' />
		<ControlMap Property='OVRD_OIL_VOL' />
		<ControlMap Property='OVRD_WATER_VOL' />
		<ControlMap Property='CALC_OIL_VOL' />
		<ControlMap Property='CALC_WATER_VOL' />
		<ControlMap Property='COMMENT_1' UIStyle='TextMultiline' width='416' height='112' />
		<ControlMap Property='LAST_UPDT_USER' AutoCreateControlIdBehavior='None' readOnly='true' />
		<ControlMap Property='LAST_UPDT_DATE' AutoCreateControlIdBehavior='None' readOnly='true' />
	</ControlMapGroup>
	<ControlMap TypeName='TICKET' Property='TICKET_VOL' AutoCreateControlIdBehavior='None' AutoBind='false' />
    <TableLayoutMap Id='default'>
		<TableLayoutControl Id='INVENTORY_START_DATETIME' Column='0'  />
		<TableLayoutControl Id='INVENTORY_TEMPERATURE' Column='0'  />

		<TableLayoutControl Id='INVENTORY_LEVEL_FT' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='INVENTORY_LEVEL_IN' Column='1'  />
		<TableLayoutControl Id='INVENTORY_LEVEL_FRAC' Column='2'  />
		<TableLayoutControl Id='INVENTORY_LEVEL' Column='3'  />

		<TableLayoutControl Id='INVENTORY_FLW_LIQ_DENS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='INVENTORY_LIQ_DENS' Column='1'  IsReadOnly='true' />
		<TableLayoutControl Id='INVENTORY_FLW_LIQ_VOL' Column='0'  />
        <TableLayoutControl Id='INVENTORY_OVRD_LIQ_VOL' Column='0' />
		<TableLayoutControl Id='INVENTORY_LIQ_VOL' Column='1' IsReadOnly='true' />

		<TableLayoutControl Id='INVENTORY_FW_LVL_FT' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='INVENTORY_FW_LVL_IN' Column='1'  />
		<TableLayoutControl Id='INVENTORY_FW_LVL_FRAC' Column='2'  />
		<TableLayoutControl Id='INVENTORY_FW_LVL' Column='3'  />
        <TableLayoutControl Id='INVENTORY_FREE_WAT_VOL' Column='0' />

		<TableLayoutControl Id='INVENTORY_FLW_OIL_DENS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='INVENTORY_OBS_TEMP' Column='1'  />
		<TableLayoutControl Id='INVENTORY_OIL_DENS' Column='2'  IsReadOnly='true' />
        <TableLayoutControl Id='INVENTORY_FLW_WET_OIL_VOL' Column='0'  IsReadOnly='true' />
        <TableLayoutControl Id='INVENTORY_WET_OIL_VOL' Column='1'  IsReadOnly='true' />
        <TableLayoutControl Id='INVENTORY_OVRD_OIL_VOL' Column='0' />
        <TableLayoutControl Id='INVENTORY_OIL_VOL' Column='0'  IsReadOnly='true' />

		<TableLayoutControl Id='INVENTORY_BSW_VOL_FRAC' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='INVENTORY_FLW_WAT_DENS' Column='0'  />
		<TableLayoutControl Id='INVENTORY_WATER_DENS' Column='1'  IsReadOnly='true' />
        <TableLayoutControl Id='INVENTORY_WAT_IN_OIL_VOL' Column='0' />
        <TableLayoutControl Id='INVENTORY_OVRD_WATER_VOL' Column='0' />
        <TableLayoutControl Id='INVENTORY_WATER_VOL' Column='1' IsReadOnly='true' />

		<TableLayoutControl Id='INVENTORY_LIQ_VOL_DIFF' Column='0' IsReadOnly='true' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='INVENTORY_OIL_VOL_DIFF' Column='1' IsReadOnly='true' />
		<TableLayoutControl Id='INVENTORY_WAT_VOL_DIFF' Column='2' IsReadOnly='true' />

        <TableLayoutControl Id='TICKET_TICKET_VOL' Column='0' IsNewGroup='true' />
        <TableLayoutControl Id='INVENTORY_COMMENT_1' Column='0' ColumnSpan='2' />
        <TableLayoutControl Id='INVENTORY_LAST_UPDT_USER' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='INVENTORY_LAST_UPDT_DATE' Column='1' IsReadOnly='true' />
    </TableLayoutMap>
</config>
                ";
            }
        }
        /// <summary>
        /// Takes the localized title from the resource key, with the given English text as the
        /// fallback.
        /// </summary>
        public override string ScreenTitle
        {
            get
            {
                return ResMgr.GetString("Screen.TankInventory", "Tank Inventory");
            }
        }

        /// <summary>
        /// Runs after the XML config is applied. It registers every control that calculation logic
        /// reacts to, fills the two fraction-divider combo boxes, and applies the CreateOnly
        /// permission rule.
        /// </summary>
        protected override void AfterApplyScreenConfig(object sender, AfterApplyScreenConfigArgs e)
        {
            var ctrlMgr = Screen.GetInputControlManager(0);
            // Register controls with logic have no controlmap on Screen
            ctrlMgr.RegisterInput("INVENTORY_TEMPERATURE");
            // Each registered id is the type name, an underscore and the property, matching the
            // TableLayoutControl ids in ScreenConfig.
            ctrlMgr.RegisterInput("INVENTORY_AMBIENT_TEMP");
            ctrlMgr.RegisterInput("INVENTORY_OBS_TEMP");
            ctrlMgr.RegisterInput("INVENTORY_LEVEL");
            ctrlMgr.RegisterInput("INVENTORY_LEVEL_FT");
            ctrlMgr.RegisterInput("INVENTORY_LEVEL_IN");
            ctrlMgr.RegisterInput("INVENTORY_LEVEL_FRAC");
            ctrlMgr.RegisterInput("INVENTORY_LEVEL_FRAC_DIV");
            ctrlMgr.RegisterInput("INVENTORY_LEVEL_PCT");
            ctrlMgr.RegisterInput("INVENTORY_FW_LVL");
            ctrlMgr.RegisterInput("INVENTORY_FW_LVL_FT");
            ctrlMgr.RegisterInput("INVENTORY_FW_LVL_IN");
            ctrlMgr.RegisterInput("INVENTORY_FW_LVL_FRAC");
            ctrlMgr.RegisterInput("INVENTORY_FW_LVL_FRAC_DIV");
            ctrlMgr.RegisterInput("INVENTORY_FW_LVL_PCT");
            ctrlMgr.RegisterInput("INVENTORY_FLW_LIQ_DENS");
            ctrlMgr.RegisterInput("INVENTORY_FLW_LIQ_VOL");
            ctrlMgr.RegisterInput("INVENTORY_FLW_OIL_DENS");
            ctrlMgr.RegisterInput("INVENTORY_FLW_WET_OIL_VOL");
            ctrlMgr.RegisterInput("INVENTORY_OIL_VOL");
            ctrlMgr.RegisterInput("INVENTORY_OIL_DENS");
            ctrlMgr.RegisterInput("INVENTORY_FREE_WAT_VOL");
            ctrlMgr.RegisterInput("INVENTORY_WAT_IN_OIL_VOL");
            ctrlMgr.RegisterInput("INVENTORY_BSW_VOL_FRAC");
            ctrlMgr.RegisterInput("INVENTORY_OVRD_LIQ_VOL");
            ctrlMgr.RegisterInput("INVENTORY_OVRD_OIL_VOL");
            ctrlMgr.RegisterInput("INVENTORY_OVRD_WATER_VOL");

            // Only the two divider columns get fraction entries. Their values set the denominator
            // that _ValidateFraction checks fraction inputs against.
            var colReferenceNames = new string[] {
                "INVENTORY_LEVEL_FRAC_DIV",
                "INVENTORY_FW_LVL_FRAC_DIV"
            };
            foreach (var c in colReferenceNames)
            {
                var controlMap = ControlMapManager[c]; //gets the control map from avocet
                // The formatter is typed to Android.Views.View, so this controller is tied to the
                // Android UI layer.
                var formatter = Screen.GetControlFormatter<Android.Views.View>();
                //now it will add all those tank strap fractions
                OGStandardUtils.AddFractionEntries(Screen, controlMap, formatter);
            }

            // Allow changes on new rows only if user has Create permissions only
            var perm = string.Empty;
            // When the CRUDPermissions argument is missing, or has any value other than
            // "CreateOnly", the control maps keep their own AllowChangeOnNewOnly settings. Only
            // START_DATETIME sets it in the config.
            if (LastNavigationParams.TryGetConfigArgValue(ReservedScreenArgKey.CRUDPermissions, out perm) && perm == "CreateOnly")
            {
                foreach (var c in ControlMapManager.ControlMaps)
                {
                    c.AllowChangeOnNewOnly = true;
                }
            }
        }

        /// <summary>
        /// Turns the raw result entries into DataTables for strap, strap detail, ticket, analysis
        /// and analysis point data. The analysis tables are indexed by start/end datetime so later
        /// lookups can find the analysis row for an inventory timestamp.
        /// </summary>
        protected override void BeforeGetFormData(object sender, BeforeGetFormDataArgs e)
        {
            var tankInventoryReturnInterpreter = new TankInventoryReturnInterpreter();
            // These three tables are used later without null checks: strap tables in InventoryCalc
            // and recalculation, the ticket table in _GetTicketTempAndDensity and GetGraphTable.
            this._strapTable = DataSetUtils.LoadDataTableFromResults(e.Entries.GetValue<object>("TANK_STRAP"));
            this._strapDetTable = DataSetUtils.LoadDataTableFromResults(e.Entries.GetValue<object>("TANK_STRAP_DET"));
            this._ticketTable = DataSetUtils.LoadDataTableFromResults(e.Entries.GetValue<object>("TICKET"));

            // TankInventoryReturnInterpreter extracts the analysis part of the entries before it
            // is loaded as a table.
            this._analysisTable = DataSetUtils.LoadDataTableFromResults(tankInventoryReturnInterpreter.GetAnalysisData(e.Entries));
            // When no analysis table is returned, the column references and lookup stay as built
            // by the field initializers.
            if (this._analysisTable != null)
            {
                // Column references must be bound to the table before Initialize, because
                // Initialize reads the start_datetime and end_datetime column references set here.
                this._analysisColRef.SetColumnReferences(this._analysisTable);
                this._analysisLookup.Initialize(this._analysisTable, this._analysisColRef.start_datetime, this._analysisColRef.end_datetime);
            }

            this._analysisPointTable = DataSetUtils.LoadDataTableFromResults(tankInventoryReturnInterpreter.GetAnalysisPointData(e.Entries));
            if (this._analysisPointTable != null)
            {
                this._analysisPointColRef.SetColumnReferences(this._analysisPointTable);
                this._analysisPointLookup.Initialize(this._analysisPointTable, this._analysisPointColRef.start_datetime, this._analysisPointColRef.end_datetime);
            }
        }

        /// <summary>
        /// Builds the column references and the InventoryCalc after the local save, once
        /// ScreenTable is available. It uses the strap tables loaded in BeforeGetFormData and the
        /// analysis column references set there.
        /// </summary>
        protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {
            this._inventoryColRef = new InventoryColRef(this.ScreenTable);
            this._inventoryCalc = new InventoryCalc(this._inventoryColRef, new TankStrapColRef(this._strapTable), new TankStrapDetColRef(this._strapDetTable), this._analysisColRef, this._analysisPointColRef);

        }
        /// <summary>
        /// Validates a pending value change and cancels it when out of range. On cancel it sets the
        /// error flag and shows the message. Columns not listed below pass through unchanged.
        /// </summary>
        protected override void BeforeInputControlValueChanged(object sender, InputControlValueCancelArgs e)
        {
            // The flag is cleared on every call, so it only reflects the most recent change.
            _isBeforeInputControlValueHasErrorStatus = false; //reset status error.
            // errMsg is set in each checked case but is only shown when the change is cancelled.
            var errMsg = string.Empty;
            var startDateTime = e.Row[this.DatetimeColumnName] as DateTime?;
            switch (e.ColumnName)
            {
                case "INVENTORY_LEVEL_IN":
                    // Inches must be 0 to 11, because whole feet are in the separate FT column. A
                    // null value is accepted.
                    e.Cancel = !this._ValidateInches(e.Value as decimal?);
                    errMsg = ResMgr.GetString("Screen.Validation.InchesError", "Invalid value");
                    break;
                case "INVENTORY_LEVEL_FRAC":
                    // The allowed fraction range depends on the increment for this item at the
                    // row's start time. For an increment of 4, values 0 to 3 pass and the message
                    // shows "between 0 and 3".
                    var incLvl = this._inventoryCalc.GetDefaultIncrement(this.Item, startDateTime);
                    e.Cancel = !this._ValidateFraction(e.Value as decimal?, incLvl);
                    errMsg = ResMgr.GetStringFormat("Screen.Validation.FractionError", "Fraction must be between {0} and {1}", 0, Convert.ToInt32(incLvl - 1));
                    break;
                case "INVENTORY_FW_LVL_IN":
                    e.Cancel = !this._ValidateInches(e.Value as decimal?);
                    errMsg = ResMgr.GetString("Screen.Validation.InchesError", "Invalid value");
                    break;
                case "INVENTORY_FW_LVL_FRAC":
                    var incFW = this._inventoryCalc.GetDefaultIncrement(this.Item, startDateTime);
                    e.Cancel = !this._ValidateFraction(e.Value as decimal?, incFW);
                    errMsg = ResMgr.GetStringFormat("Screen.Validation.FractionError", "Fraction must be between {0} and {1}", 0, Convert.ToInt32(incFW - 1));
                    break;
                case "INVENTORY_FW_LVL_PCT": // BSW
                case "INVENTORY_BSW_VOL_FRAC": // BSW
                case "INVENTORY_LEVEL_PCT":
                    // The range check runs only when the property is defined with the Percent data
                    // type. Otherwise the value is accepted as is.
                    if (e.PropDef != null && PropertyTypes.GetDataType(e.PropDef.Type).Equals(PropertyDataTypes.Percent))
                    {
                        e.Cancel = !this._ValidatePercent(e.Value as decimal?);
                        errMsg = ResMgr.GetStringFormat("Screen.Validation.PercentError", "Percent must be between 0 and 100");
                    }
                    break;
            }
            if (e.Cancel)
            {
                _isBeforeInputControlValueHasErrorStatus = true;
                this.RaiseStatusMessage(ValidationLevel.Error, errMsg);
            }
        }

        /// <summary>
        /// Clears the remembered first new start time, so the next GetNextDateTime call recomputes
        /// it from the new navigation parameters.
        /// </summary>
        protected override void OnSetNavigationParameter(object sender, OnSetNavigationParameterArgs e)
        {
            _firstNewDateTime = null; // reset as the date changed.
        }

        /// <summary>
        /// Picks the start time for a new row. With a DefaultStartTime argument, it computes a
        /// candidate, moves past days that already have rows, and checks create permission. Without
        /// the argument, or if permission is denied, it falls back to the base implementation.
        /// </summary>
        protected override System.DateTime GetNextDateTime(DateTime currentDateTime, DataView view, string changeInterval)
        {
            DateTime nextDateTime;
            var defAsOff = string.Empty;
            if (this.LastNavigationParams.TryGetConfigArgValue("DefaultStartTime", out defAsOff))
            {
                switch (defAsOff)
                {
                    case "Now":
                        // The first call bases the time on now. Each later call while
                        // _firstNewDateTime is set moves it forward one day, so consecutive new
                        // rows land on consecutive days at the same time of day.
                        if (!this._firstNewDateTime.HasValue)
                        {
                            // If the screen's end date is still in the future, the current moment
                            // is used. Otherwise the selected date is combined with the current
                            // time through DateUtils.Combine.
                            if (this.EndDate > System.DateTime.Now)
                            {
                                this._firstNewDateTime = DateUtils.TruncateSubSeconds(System.DateTime.Now);
                            }
                            else
                            {
                                this._firstNewDateTime = DateUtils.TruncateSubSeconds(DateUtils.Combine(this.LastNavigationParams.SelectedDate, System.DateTime.Now));
                            }
                        }
                        else
                        {                    
                             this._firstNewDateTime = _firstNewDateTime.Value.AddDays(1);
                        }
                        break;
                    // Like "Now", but it always combines the selected date with the current time,
                    // whatever the screen's end date.
                    case "NavigatorNow":
                        if (!this._firstNewDateTime.HasValue)
                        {
                            this._firstNewDateTime = DateUtils.TruncateSubSeconds(DateUtils.Combine(this.LastNavigationParams.SelectedDate, System.DateTime.Now));
                        }
                        else
                        {
                            this._firstNewDateTime = _firstNewDateTime.Value.AddDays(1);
                        }
                        break;
                    // Unlike the "Now" cases, the remaining cases are recomputed from the selected
                    // date on every call, not advanced by a day.
                    case "BeginOfDay":
                        this._firstNewDateTime = this.LastNavigationParams.SelectedDate;
                        break;
                    case "BeginOfProdDay":
                        // The production day start offset is added to the selected date. With a
                        // 6-hour offset the new row starts at 06:00 of the selected day. A zero
                        // offset gives the selected date itself.
                        var offset = ConfigCache.GetProdDayStart(DataConfig.AppId);
                        if (offset.TotalMilliseconds != 0)
                        {
                            this._firstNewDateTime = this.LastNavigationParams.SelectedDate.AddTicks(offset.Ticks);
                        }
                        else
                        {
                            this._firstNewDateTime = this.LastNavigationParams.SelectedDate;
                        }
                        break;
                    // This label is matched literally. It gives the last second of the selected
                    // day, 23:59:59.
                    case "EnfOfDay":
                        this._firstNewDateTime = this.LastNavigationParams.SelectedDate.AddDays(1).AddSeconds(-1);
                        break;
                    case "EndOfProdDay":
                        // Adds the production day offset, one day, then minus one second. With a
                        // 6-hour offset the result is 05:59:59 on the following day.
                        var offsetEnd = ConfigCache.GetProdDayStart(DataConfig.AppId);
                        if (offsetEnd.TotalMilliseconds != 0)
                        {
                            this._firstNewDateTime = this.LastNavigationParams.SelectedDate.AddTicks(offsetEnd.Ticks).AddDays(1).AddSeconds(-1);
                        }
                        else
                        {
                            this._firstNewDateTime = this.LastNavigationParams.SelectedDate.AddDays(1).AddSeconds(-1);
                        }
                        break;
                    default:
                        // Any other value is read as a number of seconds after the selected date.
                        // "3600" gives 01:00. A value that does not parse leaves seconds at 0,
                        // which gives the selected date itself.
                        long seconds = 0;
                        long.TryParse(defAsOff, out seconds);
                        this._firstNewDateTime = this.LastNavigationParams.SelectedDate.AddSeconds(seconds);
                        break;
                }

                // Compares by calendar day only. The time part of the candidate is kept when it is
                // moved forward.
                var nextDate = new DateTime(this._firstNewDateTime.Value.Year, this._firstNewDateTime.Value.Month, _firstNewDateTime.Value.Day);
                // Walks the screen view in order. Each row on the candidate's day pushes the
                // candidate one day later. For example, with rows on day 1 and day 2 and a
                // candidate of day 1 at 09:00, the result is day 3 at 09:00. The loop stops at the
                // first row past the candidate's day, so it relies on the view being sorted by
                // start time.
                foreach (DataRowView dataRowView in this.ScreenView)
                {
                    // Casts directly, so every row in the view must have a non-null
                    // INVENTORY_START_DATETIME.
                    var startTime = (DateTime)dataRowView["INVENTORY_START_DATETIME"];
                    startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day);
                    //hack: Since a navigator date may have existing rows, DefaultStartTime works
                    //      with a different semantics.
                    if (startTime == nextDate)
                    {
                        this._firstNewDateTime = _firstNewDateTime.Value.AddDays(1);
                        nextDate = nextDate.AddDays(1);
                    }
                    if (startTime > nextDate)
                    {
                        break;
                    }
                }
                nextDateTime = _firstNewDateTime.Value;
                string errMsg;
                // If the user may not create a row at the computed time, the base logic supplies
                // the time instead. The error message is discarded.
                if (!InputFormUtils.ValidateCreatePermissions(this.Item, this.TransactionType, nextDateTime, out  errMsg))
                {
                    nextDateTime = base.GetNextDateTime(currentDateTime, view, changeInterval);
                }

            }
            else
            {
                nextDateTime = base.GetNextDateTime(currentDateTime, view, changeInterval);
            }

            return nextDateTime;
        }
        
        /// <summary>
        /// After a value changes, runs InventoryCalc for the edited column, using the neighbouring
        /// rows and the analysis rows for the row's start time. Rows without a start time are
        /// skipped, and any exception becomes a status message.
        /// </summary>
        protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
        {
            try
            {
                var startDateTime = e.Row[this.DatetimeColumnName] as DateTime?;
                if (startDateTime != null)
                {
                    var densityCalcOccurred = false;
                    // Reads the tank's code-list property named by TankDef.VolumeM at the row's
                    // time, with "NONE" as the default. The result is passed to the density check.
                    var tankDensityM = this.Item.GetPropertyCodeListValue(this._tankDef.VolumeM.Name, startDateTime.Value, "NONE");
                    // The density check runs before Calculate, so it reflects the row's density
                    // before this recalculation.
                    if (!TankInventoryUtils.IsDensityValueExists(this.Item, e.Row, this._inventoryColRef, tankDensityM))
                    {
                        densityCalcOccurred = true;
                    }
                    DataRow prevRow, nextRow;
                    // Sporadic screens pass the row id column as well, so rows that share a
                    // timestamp can still be ordered when finding neighbours.
                    if (this.IsSporadic)
                    {
                        prevRow = InputFormUtils.GetPreviousRow(this.ScreenView, e.Row, this.DatetimeColumnName, this.RowIdColumnName);
                        nextRow = InputFormUtils.GetNextRow(this.ScreenView, e.Row, this.DatetimeColumnName, this.RowIdColumnName);

                    }
                    else
                    {
                        prevRow = InputFormUtils.GetPreviousRow(this.ScreenView, e.Row, this.DatetimeColumnName);
                        nextRow = InputFormUtils.GetNextRow(this.ScreenView, e.Row, this.DatetimeColumnName);
                    }

                    var cri = _inventoryCalc.Calculate(this.Item,e.ColumnName, e.Row,
                        prevRow,
                        nextRow,
                        this._analysisLookup[startDateTime.Value],
                        this._analysisPointLookup[startDateTime.Value], 
                        this._strapTable,
                        this._strapDetTable
                    );
                    // The calculation result is shown only when density was missing before the
                    // calculation. Otherwise Calculate's result info is discarded.
                    if (densityCalcOccurred)
                    { 
                        this.RaiseStatusMessage(cri);
                    }
                }
            }
            catch(Exception ex)
            {
                this.RaiseStatusMessage(ex);
            }
        }

        // method to validate inches
        private bool _ValidateInches(decimal? valueInches)
        {
            bool valid = true;
            if (valueInches != null)
            {
                valid = (valueInches >= 0 && valueInches <= 11);
            }
            return valid;
        }

        // method to validate percent as a fraction from 0 to 1
        private bool _ValidatePercent(decimal? valuePct)
        {
            bool valid = true;
            if (valuePct != null)
            {
                valid = (valuePct >= 0 && valuePct <= 1);
            }
            return valid;
        }
        // method to validate fractions
        private bool _ValidateFraction(decimal? valueFraction, decimal fractionDivider)
        {
            bool valid = true;
            if (valueFraction != null)
            {
                valid = (valueFraction >= 0 && valueFraction < fractionDivider);
            }
            return valid;
        }

        /// <summary>
        /// A brand-new row gets tank defaults, the fraction divider and ticket-based
        /// temperature/density. A duplicated row keeps its copied values and is recalculated
        /// against its neighbours, with the result or exception shown as a status message.
        /// </summary>
        protected override void AfterNewData(object sender, AfterNewDataArgs e)
        {
            var row = e.NewRow;
            if (row != null)
            {
                if (!e.Duplicate)
                {
                    // Without an item, a new non-duplicate row is left as created.
                    if (this.Item != null)
                    {
                        TankInventoryUtils.SetTankDefaults(row, this.Item, this._inventoryColRef);
                        var startDateTime = row[this.DatetimeColumnName] as DateTime?;
                        // Both the level and free-water level dividers get the same default
                        // increment, which is the denominator the fraction validation uses later.
                        var fractionDivider = this._inventoryCalc.GetDefaultIncrement(this.Item, startDateTime);
                        row[this._inventoryColRef.level_frac_div] = fractionDivider;
                        row[this._inventoryColRef.fw_lvl_frac_div] = fractionDivider;

                        // Runs after SetTankDefaults, and only fills temperature or liquid density
                        // where they are still empty.
                        _GetTicketTempAndDensity(row);
                    }
                }
                else
                {
                    DataRow prevRow, nextRow;
                    if (this.IsSporadic)
                    {
                        prevRow = InputFormUtils.GetPreviousRow(this.ScreenView, row, this.DatetimeColumnName, this.RowIdColumnName);
                        nextRow = InputFormUtils.GetNextRow(this.ScreenView, row, this.DatetimeColumnName, this.RowIdColumnName);

                    }
                    else
                    {
                        prevRow = InputFormUtils.GetPreviousRow(this.ScreenView, row, this.DatetimeColumnName);
                        nextRow = InputFormUtils.GetNextRow(this.ScreenView, row, this.DatetimeColumnName);
                    }

                    try
                    {
                        CalcResultInfo cri = null;
                        var startDateTime = row[this.DatetimeColumnName] as DateTime?;
                        if (startDateTime != null)
                        {
                            // When the row has a start time, the analysis and analysis point rows
                            // for that time are passed in. Without one, the shorter overload runs
                            // without analysis data.
                            cri = _inventoryCalc.Recalculate(Item,row, prevRow, nextRow,
                                _analysisLookup[startDateTime.Value],
                                _strapTable, _strapDetTable,
                                _analysisPointLookup[startDateTime.Value]
                                );
                        }
                        else
                        {
                            cri = _inventoryCalc.Recalculate(Item, row, prevRow, nextRow, _strapTable, _strapDetTable);
                        }
                        this.RaiseStatusMessage(cri);
                    }
                    catch (Exception ex1)
                    {
                        this.RaiseStatusMessage(ex1);
                    }
                }
            }
        }

        /// <summary>
        /// Recalculates one row on request and stores the result in e.CalcResultInfo. The previous
        /// row comes from the event args, while the next row is found here the same way as in the
        /// other handlers.
        /// </summary>
        protected override void OnRecalculateData(object sender, OnRecalculateDataArgs e)
        {
            var row = e.Row;
            if (row != null)
            {
                DataRow nextRow;
                if (this.IsSporadic)
                {
                    nextRow = InputFormUtils.GetNextRow(this.ScreenView, row, this.DatetimeColumnName, this.RowIdColumnName);
                }
                else
                {
                    nextRow = InputFormUtils.GetNextRow(this.ScreenView, row, this.DatetimeColumnName);
                }

                var startDateTime = row[this.DatetimeColumnName] as DateTime?;
                if (startDateTime != null)
                {
                    // The null argument here and in the overload below fills a parameter position
                    // of Recalculate whose meaning is not shown.
                    e.CalcResultInfo = _inventoryCalc.Recalculate(Item,
                    row, e.PreviousRow, nextRow,
                    _analysisLookup[startDateTime.Value],
                    _strapTable, _strapDetTable, null,
                    _analysisPointLookup[startDateTime.Value]);
                }
                else
                {
                    e.CalcResultInfo = _inventoryCalc.Recalculate(Item, row, e.PreviousRow, nextRow, _strapTable, _strapDetTable, null);
                }
            }
        }

        /// <summary>
        /// Sets initial temperature and density on a new row from tank properties. Water tanks are
        /// skipped in both branches.
        /// </summary>
        private void _GetTicketTempAndDensity(System.Data.DataRow row)
        {
            DateTime startDateTime = (DateTime)row["INVENTORY_START_DATETIME"];

            string substance = Item.GetPropertyCodeListValue("PRODUCT", startDateTime, "NONE");
            string densityMode = Item.GetPropertyCodeListValue("DENSITY_M", startDateTime, "NONE");

            // In LAST_TICKET density mode, values come from the latest ticket at or before the
            // row's start. Values already present on the row are not overwritten.
            if (substance != "WATER" && densityMode == "LAST_TICKET")
            {
                decimal? closeTemp = null;
                decimal? density = null;

                _GetTicketTempAndDensity(startDateTime, out closeTemp, out density);
                if (closeTemp.HasValue && row["INVENTORY_TEMPERATURE"] == DBNull.Value)
                {
                    row["INVENTORY_TEMPERATURE"] = closeTemp;
                }
                if (density.HasValue && row["INVENTORY_LIQ_DENS"] == DBNull.Value)
                {
                    row["INVENTORY_LIQ_DENS"] = density;
                }
            } else
            {
                // This branch reads the density mode at CurrDate, not at the row's start time as
                // above.
                string densityFromControl = Item.GetPropertyCodeListValue(_tankDef.DensityM.Name, CurrDate, "None");

                // In DEFAULT density mode, both liquid and oil density are set to the tank's
                // default density, overwriting any values present, and may be null.
                if (substance != "WATER" && densityFromControl == "DEFAULT")
                {

                    decimal? density = null;
                    density = _GetDefaultDensity();
                    row["INVENTORY_LIQ_DENS"] = density;
                    row["INVENTORY_OIL_DENS"] = density;
                }
            }
        }

        /// <summary>
        /// Scans tickets in table order and keeps the close temperature and density of the last
        /// ticket starting at or before startTime. It stops at the first later ticket, so the
        /// result is only correct if tickets are sorted by start time. Missing values fall back to
        /// tank defaults.
        /// </summary>
        private void _GetTicketTempAndDensity(DateTime startTime, out decimal? temp, out decimal? density)
        {
            temp = null;
            density = null;
            var ticketColRef = new TicketColRef(this._ticketTable);
            foreach (DataRow row in this._ticketTable.Rows)
            {
                // Every ticket start time is cast directly, so a null start time in the ticket
                // table throws here.
                if ((DateTime)row[ticketColRef.start_datetime] <= startTime)
                {
                    // A later matching ticket with an empty value overwrites an earlier non-null
                    // one with null, and the default fallback below then applies.
                    temp = row[ticketColRef.close_temp] as decimal?;
                    density = row[ticketColRef.density] as decimal?;
                }
                else
                {
                    break;
                }
            }
            if (!temp.HasValue)
            {
                temp = _GetDefaultTemp();
            }
            if (!density.HasValue)
            {
                density = _GetDefaultDensity();
            }
        }

        /// <summary>
        /// Returns the tank's default temperature at CurrDate. If the property is empty, it uses
        /// standard reference temperatures chosen by the property's unit: 60 °F, 15 °C, or those
        /// values converted to Rankine and Kelvin. Any other unit, or no item, yields null.
        /// </summary>
        private decimal? _GetDefaultTemp()
        {
            decimal? temp = null;
            if (Item != null) 
            {
                var tankItem = new TankDef();
                temp = Item.GetPropertyDecimal(tankItem.DefTemp.Name, CurrDate);
                if (temp == null)
                {
                    switch (tankItem.DefTemp.Uom)
                    {
                        case "F":
                            temp = 60.0m;
                            break;
                        case "C":
                            temp = 15.0m;
                            break;
                        case "R":
                            // Converts 60 °F rather than a fixed Rankine value, so R and F share
                            // the same reference point.
                            temp = UnitConverterCache.Convert("F", "R", 60.0m);
                            break;
                        case "K":
                            temp = UnitConverterCache.Convert("C", "K", 15.0m);
                            break;
                    }
                }
            }
            return temp;
        }
        
        /// <summary>
        /// Returns the tank's default liquid density at CurrDate, or null if there is no item or no
        /// value.
        /// </summary>
        private decimal? _GetDefaultDensity()
        {
            decimal? density = null;
            if (Item != null)
            {
                var tankItem = new TankDef();
                density = Item.GetPropertyDecimal(tankItem.DefLiqDens.Name, CurrDate);
            }
            return density;
        }

        /// <summary>
        /// Builds a graph-only copy of the screen table with ticket volumes merged in, leaving
        /// ScreenTable untouched. Ticket times with no inventory row get a new row filled from the
        /// ticket's opening values. Matching inventory rows get the ticket volume. Only the first
        /// ticket at each timestamp is used.
        /// </summary>
        protected override DataTable GetGraphTable()
        {
            var screenDataTable = this.ScreenTable.Copy();
            // Assumes the config's TICKET_TICKET_VOL column exists in the screen table. Indexing a
            // missing column returns null and the Ordinal read throws.
            var ticketVolColIndex = screenDataTable.Columns["TICKET_TICKET_VOL"].Ordinal;
            var colRef = new InventoryColRef(screenDataTable); 
            // The dictionaries group rows by exact start datetime, so a ticket matches an
            // inventory row only when the timestamps are identical to the tick.
            var screenTableRowDict = new RowDictionary<DateTime>(screenDataTable, colRef.start_datetime);

            var ticketColRef = new TicketColRef(this._ticketTable);
            var ticketTableRowDict = new RowDictionary<DateTime>(_ticketTable, ticketColRef.start_datetime);

            foreach (var ticketStartDt in ticketTableRowDict.Keys)
            {
                DateTime dtValue = (DateTime)ticketStartDt;
                DataRow ticketRow = ticketTableRowDict[dtValue][0];
                var lstRows = screenTableRowDict[dtValue];
                if (lstRows.Count == 0)
                {
                    var newRow = screenDataTable.NewRow();
                    // The synthetic row gets the standard transaction columns for this item and
                    // the inventory type's change interval, marked "RAW", at the ticket's time.
                    TransactionHelper.NewRowAddStandardColumnValues(_invDef.Def.Type, newRow, Item.ItemId, _invDef.Def.ChangeInterval, dtValue, "RAW");
                    newRow[ticketVolColIndex] = ticketRow[ticketColRef.ticket_vol];
                    newRow[colRef.flw_liq_vol] = ticketRow[ticketColRef.open_f_liq_vol];
                    newRow[colRef.oil_vol] = ticketRow[ticketColRef.open_oil_vol];
                    newRow[colRef.water_vol] = ticketRow[ticketColRef.open_wat_vol];
                    newRow[colRef.liq_mass] = ticketRow[ticketColRef.liq_mass];
                    newRow[colRef.oil_mass] = ticketRow[ticketColRef.oil_mass];
                    newRow[colRef.water_mass] = ticketRow[ticketColRef.water_mass];
                    newRow[colRef.level] = ticketRow[ticketColRef.open_lvl];

                    screenDataTable.Rows.Add(newRow);
                    // Adding the row to the dictionary keeps lookups consistent if the same
                    // timestamp is queried again.
                    screenTableRowDict.AddRow(newRow);
                }
                else
                {
                    // Every inventory row at the ticket's time gets the same ticket volume.
                    foreach (var row in lstRows)
                    {
                        row[ticketVolColIndex] = ticketRow[ticketColRef.ticket_vol];
                    }
                }
            }
            return screenDataTable;
        }
        /// <summary>
        /// Set in WhileGetFormDataAfterLocalSave and null until then, so validation and
        /// recalculation handlers depend on that call having happened.
        /// </summary>
        private InventoryCalc _inventoryCalc;
        private InventoryColRef _inventoryColRef;
        private DataTable _strapTable;
        private DataTable _strapDetTable;
        private DataTable _ticketTable;
        private DataTable _analysisTable;
        private DataTable _analysisPointTable;

        /// <summary>
        /// Used only for property names and units of tank definition fields, not to hold per-tank
        /// data.
        /// </summary>
        private TankDef _tankDef = new TankDef();
        private InventoryDef _invDef = new InventoryDef();
        /// <summary>
        /// Holds the last start time chosen for a new row so consecutive GetNextDateTime calls can
        /// step forward. Cleared by OnSetNavigationParameter.
        /// </summary>
        private DateTime? _firstNewDateTime;

        //Analysis columns and their dictionary by date-time
        private OilAnalysisColRef _analysisColRef = new OilAnalysisColRef(true);
        /// <summary>
        /// Filled in BeforeGetFormData. Indexed by a row's start time to get the analysis row
        /// passed to InventoryCalc.
        /// </summary>
        private DatedRowDictionary _analysisLookup = new DatedRowDictionary();
        /// <summary>
        /// Same structure as the analysis lookup, but for analysis point data, with its own column
        /// references bound to the analysis point table.
        /// </summary>
        private OilAnalysisColRef _analysisPointColRef = new OilAnalysisColRef(true);
        private DatedRowDictionary _analysisPointLookup = new DatedRowDictionary();
    }

}
