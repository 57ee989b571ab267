/*
 * Runs the mobile liquid ticket entry screen. It declares the ticket and seal controls and their
 * layout, registers the input controls, and adds seal, transfer-destination and duplicate-ticket
 * checks to validation. Loading form data stores the tank strap tables and the default gatherer
 * and transporter, and resolves the item's seal points. It then builds a TankTicketCalc over the
 * screen table's column references, and later recalculations read that shared state. Edits are
 * range-checked before they apply. After an edit the code applies defaults, calls the calculator,
 * refreshes product-dependent visibility and recomputes the unbound ticket difference. New rows
 * get level increments, parties, flow density, ticket number and end time defaulted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.OGStandard.Client.Utilities;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// Screen controller for a single liquid ticket transaction, built on
    /// SingleTransInputScreenController. Its handlers share the fields below, so the form-data
    /// handlers must have populated them before any edit, new-row or recalculation handler runs.
    /// </summary>
    public class LiquidTicketScreenController : SingleTransInputScreenController
    {
        /// <summary>
        /// Tank ticket calculator. It is created in WhileGetFormDataAfterLocalSave and used by
        /// every edit, new-row and recalculation handler, so those handlers depend on form data
        /// having been loaded first.
        /// </summary>
        private Velroren.AvocetVM.Calculation.TankTicketCalc _tankTicketCalc;
        /// <summary>
        /// Strap and strap detail tables loaded from the form-data entries in BeforeGetFormData.
        /// They are passed to the calculator on every Calculate and Recalculate call and are used
        /// to build its strap column references.
        /// </summary>
        private DataTable _strapTable;
        private DataTable _strapDetTable;
        /// <summary>
        /// Inventory results are loaded here alongside the strap tables; the shown handlers do not
        /// read this field again.
        /// </summary>
        private DataTable _inventoryTable;
        /// <summary>
        /// Default gatherer and transporter items taken from the form-data entries. AfterNewData
        /// copies them onto new, non-duplicated rows; either may be null, in which case those
        /// columns are left untouched.
        /// </summary>
        private Item _defGatherer;
        private Item _defTransporter;
        private TankDef _tankDef = new TankDef();
        private SealDef _sealDef = new SealDef();
        /// <summary>
        /// Column references for the seal columns and the ticket columns. Both are pointed at
        /// ScreenTable in WhileGetFormDataAfterLocalSave; the ticket references are also
        /// initialized in OnScreenInitialize. Validation and calculation read columns by these
        /// ordinals.
        /// </summary>
        private SealColRef _sealColRef = new SealColRef(true);
        private TicketDef _ticketDef = new TicketDef();
        private TicketColRef _ticketColRef = new TicketColRef();
        /// <summary>
        /// Seal point codes that the current item has, refreshed in BeforeGetFormData. When the
        /// list is empty, BeforeLayoutConfigApplied hides all three seal controls.
        /// </summary>
        private List<string> _sealPointValues = new List<string>();
        /// <summary>
        /// Item property definitions whose code-list values name the item's seal points. They are
        /// read both when resolving visibility and when building the seal point picker.
        /// </summary>
        private List<ItemPropertyDef> _sealPointDefs = OGStandardUtils.GetTankSealPointPropertyDefs();

        public LiquidTicketScreenController(string screenId) : base(screenId)
        {
        }

        /// <summary>
        /// Initializes ticket column references and awaits loading of the TICKET and DISP_TYPE item
        /// definitions and the DISP_TYPE code list. The DISP_TYPE branch of
        /// AfterInputControlValueChanged later reads these synchronously through GetPropertyDef and
        /// GetCodeRow.
        /// </summary>
        protected override async Task OnScreenInitialize(object sender, OnTransInputFormInitializeArgs e)
        {
            _ticketColRef.Initialize();
            await ItemTypeDefCache.GetItemDefAsync("TICKET").ConfigureAwait(false);
            await ItemTypeDefCache.GetItemDefAsync("DISP_TYPE").ConfigureAwait(false);
            await CodeListCache.GetCodeListAsync("DISP_TYPE").ConfigureAwait(false);
        }

        /// <summary>
        /// Screen configuration.
        /// </summary>
        public override string ScreenConfig =>
            @"
<config>
<!-- input contol mappings-->
	<ControlMapGroup TypeName='TICKET'>
		<ControlMap Property='START_DATETIME' UIStyle='DateTime' AllowChangeOnNewOnly='True' AltLabelText = 'Ticket Time' />
		<ControlMap Property='END_DATETIME' IsMandatory='true' UIStyle='DateTime' />
		<ControlMap Property='TYPE' />
		<ControlMap Property='DISP_TYPE' />
		<ControlMap Property='TICKET_NO' IsMandatory='true' />
		<ControlMap Property='ALT_TICKET_NO' />
		<ControlMap Property='PRODUCT' />
		<ControlMap Property='XFER_ITEM_ID' DisplayProperty='XFER_ITEM_ID_NAME' />
		<ControlMap Property='XFER_NAME' />
		<ControlMap Property='TRANSP_ITEM_ID' DisplayProperty='TRANSP_ITEM_ID_NAME' />
		<ControlMap Property='TRANSP_NAME' />
		<ControlMap Property='GATHER_ITEM_ID' DisplayProperty='GATHER_ITEM_ID_NAME' />
		<ControlMap Property='PURCH_ITEM_ID' DisplayProperty='PURCH_ITEM_ID_NAME' />
		<ControlMap Property='TEMP' />
        <ControlMap Property='OBS_TEMP' />
		<ControlMap Property='PRESS' />
		<ControlMap Property='LIQ_VOL' />
		<ControlMap Property='FLW_LIQ_VOL' />
		<ControlMap Property='OIL_VOL' />
		<ControlMap Property='WATER_VOL' />
		<ControlMap Property='BSW_VOL_FRAC' />
		<ControlMap Property='FLW_DENSITY' />
		<ControlMap Property='DENSITY' />
		<ControlMap Property='REMARKS' />
		<ControlMap Property='TRUCK_NUMBER' />
		<ControlMap Property='OPEN_TEMP' />
		<ControlMap Property='OPEN_PRESS' />
		<ControlMap Property='CLOSE_F_LIQ_VOL' />
		<ControlMap Property='CLOSE_LVL' />
		<ControlMap Property='CLOSE_LVL_FT' />
		<ControlMap Property='CLOSE_LVL_IN' />
		<ControlMap Property='CLOSE_LVL_FRAC' />
		<ControlMap Property='CLOSE_LVL_FR_D' UIStyle='AsComboBox' />
		<ControlMap Property='CLOSE_LVL_PCT' />
		<ControlMap Property='OPEN_F_LIQ_VOL' />
		<ControlMap Property='OPEN_LIQ_VOL' />
		<ControlMap Property='OPEN_LVL' />
		<ControlMap Property='OPEN_LVL_FT' />
		<ControlMap Property='OPEN_LVL_IN' />
		<ControlMap Property='OPEN_LVL_FRAC' />
		<ControlMap Property='OPEN_LVL_FR_D' UIStyle='AsComboBox' />
		<ControlMap Property='OPEN_LVL_PCT' />
		<ControlMap Property='OPEN_EMUL_FRAC' />
		<ControlMap Property='CLOSE_AMB_TEMP' />
		<ControlMap Property='CLOSE_SH_TMP_CF' />
		<ControlMap Property='CLOSE_RF_C_VOL' />
		<ControlMap Property='OPEN_AMB_TEMP' />
		<ControlMap Property='OPEN_SH_TMP_CF' />
		<ControlMap Property='OPEN_RF_C_VOL' />
		<ControlMap Property='CLOSE_TEMP' />
		<ControlMap Property='CLOSE_PRESS' />
		<ControlMap Property='CLOSE_LIQ_VOL' />
		<ControlMap Property='CLOSE_OIL_VOL' />
		<ControlMap Property='CLOSE_WAT_VOL' />
		<ControlMap Property='OPEN_OIL_VOL' />
		<ControlMap Property='OPEN_WAT_VOL' />
		<ControlMap Property='CLOSE_EMUL_FRAC' />
		<ControlMap Property='SULPHUR_FRAC' />
		<ControlMap Property='CHLORIDES' />
		<ControlMap Property='SAND' />
		<ControlMap Property='TICKET_VOL' />
		<ControlMap Property='OVRD_TICKET_VOL' />
		<ControlMap Property='CALC_TICKET_VOL' />
		<ControlMap Property='PURCHASER_VOL' />
		<ControlMap Property='USE_PURCH_VOL' />
		<ControlMap Id='TICKET_VOL_DIFF' Property='TICKET_VOL' AutoBind='false' LabelStyle='Resource' LabelConfig='LiquidTicket.TicketDiff' AltLabelText = 'Ticket difference' />
		<ControlMap Property='LAST_UPDT_USER' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
		<ControlMap Property='LAST_UPDT_DATE' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
	</ControlMapGroup>
	<ControlMapGroup TypeName='SEAL'>
		<ControlMap Property='SEAL_POINT' UIStyle='AsComboBox' />
		<ControlMap Property='SEAL_OFF' />
		<ControlMap Property='SEAL_ON' />
	</ControlMapGroup>
	<TableLayoutMap Id='default'>
		<TableLayoutControl Id='TICKET_START_DATETIME' Column='0' />
		<TableLayoutControl Id='TICKET_END_DATETIME' Column='1' />
		<TableLayoutControl Id='TICKET_TYPE' Column='0' />
		<TableLayoutControl Id='TICKET_DISP_TYPE' Column='1' />
		<TableLayoutControl Id='TICKET_TICKET_NO' Column='0' IsMandatory='true' />
		<TableLayoutControl Id='TICKET_PRODUCT' Column='1' ColumnSpan='2' />
		<TableLayoutControl Id='TICKET_ALT_TICKET_NO' Column='0' />

		<TableLayoutControl Id='TICKET_OPEN_TEMP' Column='0'  IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='TICKET_CLOSE_TEMP' Column='1' />

		<TableLayoutControl Id='TICKET_OPEN_PRESS' Column='0' />
		<TableLayoutControl Id='TICKET_CLOSE_PRESS' Column='1' />

		<TableLayoutControl Id='TICKET_OPEN_LVL_FT' Column='0' />
		<TableLayoutControl Id='TICKET_OPEN_LVL_IN' Column='1' />
		<TableLayoutControl Id='TICKET_OPEN_LVL_FRAC' Column='2' />
		<TableLayoutControl Id='TICKET_OPEN_LVL' Column='3' />

		<TableLayoutControl Id='TICKET_CLOSE_LVL_FT' Column='0' />
		<TableLayoutControl Id='TICKET_CLOSE_LVL_IN' Column='1' />
		<TableLayoutControl Id='TICKET_CLOSE_LVL_FRAC' Column='2' />
		<TableLayoutControl Id='TICKET_CLOSE_LVL' Column='3' />
		
		<TableLayoutControl Id='TICKET_OPEN_F_LIQ_VOL' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='TICKET_OPEN_LIQ_VOL' Column='1' IsReadOnly='true' />
		<TableLayoutControl Id='TICKET_CLOSE_F_LIQ_VOL' Column='2' IsReadOnly='true' />
		<TableLayoutControl Id='TICKET_CLOSE_LIQ_VOL' Column='3' IsReadOnly='true' />

		<TableLayoutControl Id='TICKET_OPEN_OIL_VOL' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='TICKET_CLOSE_OIL_VOL' Column='1' IsReadOnly='true' />

		<TableLayoutControl Id='TICKET_OPEN_WAT_VOL' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='TICKET_CLOSE_WAT_VOL' Column='1' IsReadOnly='true' />

		<TableLayoutControl Id='TICKET_TEMP' Column='0' />
		<TableLayoutControl Id='TICKET_PRESS' Column='1' />
		
		<TableLayoutControl Id='TICKET_BSW_VOL_FRAC' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='TICKET_FLW_DENSITY' Column='0' />
		<TableLayoutControl Id='TICKET_DENSITY' Column='1' IsReadOnly='true' />

		<TableLayoutControl Id='TICKET_FLW_LIQ_VOL' Column='0' IsNewGroup='true' />
		<TableLayoutControl Id='TICKET_LIQ_VOL' Column='1' IsNewGroup='true' />
		<TableLayoutControl Id='TICKET_OIL_VOL' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='TICKET_WATER_VOL' Column='1' IsReadOnly='true' />
		<TableLayoutControl Id='TICKET_PURCHASER_VOL' />
		<TableLayoutControl Id='TICKET_OVRD_TICKET_VOL' Column='1' />
		<TableLayoutControl Id='TICKET_USE_PURCH_VOL' />
		<TableLayoutControl Id='TICKET_TICKET_VOL' Column='0' />
		<TableLayoutControl Id='TICKET_VOL_DIFF' Column='0' IsReadOnly='true' />

		<TableLayoutControl Id='TICKET_XFER_ITEM_ID' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='TICKET_XFER_NAME' Column='1' />
		<TableLayoutControl Id='TICKET_TRANSP_ITEM_ID' Column='0' />
		<TableLayoutControl Id='TICKET_TRANSP_NAME' Column='1' />
		<TableLayoutControl Id='TICKET_GATHER_ITEM_ID' Column='0' />
		<TableLayoutControl Id='TICKET_PURCH_ITEM_ID' Column='0' />
		<TableLayoutControl Id='TICKET_TRUCK_NUMBER' Column='0' />

		<TableLayoutControl Id='SEAL_SEAL_POINT' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='SEAL_SEAL_OFF' Column='1' />
		<TableLayoutControl Id='SEAL_SEAL_ON' Column='2' />

		<TableLayoutControl Id='TICKET_REMARKS' Column='0' ColumnSpan='2' IsNewGroup='true' />
	</TableLayoutMap>
</config>
			";

        /// <summary>
        /// Runs after the XML configuration is applied. It registers the input controls, fills the
        /// fraction-denominator combo boxes, and resets the mandatory-exclusion list.
        /// </summary>
        protected override void AfterApplyScreenConfig(object sender, AfterApplyScreenConfigArgs e)
        {
            // Register input fields
            var inputControlManager = Screen.GetInputControlManager();
            // Each registered id is a control id from the configuration, built from the type name
            // and property. Most of them also appear as cases in AfterInputControlValueChanged,
            // where an edit to them triggers calculation.
            inputControlManager.RegisterInput("TICKET_START_DATETIME");
            inputControlManager.RegisterInput("TICKET_DISP_TYPE");
            inputControlManager.RegisterInput("TICKET_PRODUCT");
            inputControlManager.RegisterInput("TICKET_FLW_DENSITY");
            inputControlManager.RegisterInput("TICKET_DENSITY");
            inputControlManager.RegisterInput("TICKET_TEMP");
            inputControlManager.RegisterInput("TICKET_OBS_TEMP");
            inputControlManager.RegisterInput("TICKET_PRESS");
            inputControlManager.RegisterInput("TICKET_OPEN_LVL");
            inputControlManager.RegisterInput("TICKET_OPEN_LVL_FT");
            inputControlManager.RegisterInput("TICKET_OPEN_LVL_IN");
            inputControlManager.RegisterInput("TICKET_OPEN_LVL_FRAC");
            inputControlManager.RegisterInput("TICKET_OPEN_LVL_FR_D");
            inputControlManager.RegisterInput("TICKET_OPEN_LVL_PCT");
            inputControlManager.RegisterInput("TICKET_OPEN_TEMP");
            inputControlManager.RegisterInput("TICKET_CLOSE_LVL");
            inputControlManager.RegisterInput("TICKET_CLOSE_LVL_FT");
            inputControlManager.RegisterInput("TICKET_CLOSE_LVL_IN");
            inputControlManager.RegisterInput("TICKET_CLOSE_LVL_FRAC");
            inputControlManager.RegisterInput("TICKET_CLOSE_LVL_FR_D");
            inputControlManager.RegisterInput("TICKET_CLOSE_LVL_PCT");
            inputControlManager.RegisterInput("TICKET_CLOSE_TEMP");
            inputControlManager.RegisterInput("TICKET_OPEN_F_LIQ_VOL");
            inputControlManager.RegisterInput("TICKET_OPEN_LIQ_VOL");
            inputControlManager.RegisterInput("TICKET_CLOSE_F_LIQ_VOL");
            inputControlManager.RegisterInput("TICKET_CLOSE_LIQ_VOL");
            inputControlManager.RegisterInput("TICKET_OPEN_OIL_VOL");
            inputControlManager.RegisterInput("TICKET_CLOSE_OIL_VOL");
            inputControlManager.RegisterInput("TICKET_OPEN_WAT_VOL");
            inputControlManager.RegisterInput("TICKET_CLOSE_WAT_VOL");
            inputControlManager.RegisterInput("TICKET_OPEN_AMB_TEMP");
            inputControlManager.RegisterInput("TICKET_CLOSE_AMB_TEMP");
            inputControlManager.RegisterInput("TICKET_FLW_LIQ_VOL");
            inputControlManager.RegisterInput("TICKET_BSW_VOL_FRAC");
            inputControlManager.RegisterInput("TICKET_WATER_VOL");
            inputControlManager.RegisterInput("TICKET_OIL_VOL");
            inputControlManager.RegisterInput("TICKET_LIQ_VOL");
            inputControlManager.RegisterInput("TICKET_PURCHASER_VOL");
            inputControlManager.RegisterInput("TICKET_USE_PURCH_VOL");
            inputControlManager.RegisterInput("TICKET_OVRD_TICKET_VOL");
            inputControlManager.RegisterInput("SEAL_SEAL_POINT");
            inputControlManager.RegisterInput("SEAL_SEAL_OFF");
            inputControlManager.RegisterInput("SEAL_SEAL_ON");
            // TICKET_VOL_DIFF is a control with AutoBind='false' over TICKET_VOL. Its displayed
            // value is written directly by _TransientCalcs rather than coming from a row column.
            inputControlManager.RegisterInput("TICKET_VOL_DIFF");
            inputControlManager.RegisterInput("TICKET_TYPE");


            // The open and close fraction-denominator controls are configured AsComboBox. Each one
            // gets its choice list from OGStandardUtils.AddFractionEntries using the Android view
            // formatter.
            string[] fracLvlCols = new string[] { "TICKET_OPEN_LVL_FR_D", "TICKET_CLOSE_LVL_FR_D" };
            foreach (var col in fracLvlCols)
            {
                var controlMap = ControlMapManager[col];
                var controlFormatter = Screen.GetControlFormatter<Android.Views.View>();
                OGStandardUtils.AddFractionEntries(Screen, controlMap, controlFormatter);
            }

            // Set mandatory exclude column.
            MandatoryExcludeColumns.Clear();
            // The seal point is excluded from the generic mandatory check. It is required only
            // conditionally, when a seal on or seal off value is entered, and _GetSealDescriptor
            // enforces that.
            MandatoryExcludeColumns.Add("SEAL_SEAL_POINT");
        }

        /// <summary>
        /// Adds screen-specific errors for every current row in the table before table validation
        /// errors are shown: a missing seal point, transfer to the item itself, and a duplicate
        /// ticket number on the same date.
        /// </summary>
        protected override void BeforeShowTableValidationErrors(object sender, BeforeShowTableValidationErrorsArgs e)
        {
            foreach (DataRow row in e.Table.Rows)
            {
                if (row.IsCurrent())
                {
                    // _GetSealDescriptor is async because it awaits the seal definitions' labels.
                    // Here it runs on the thread pool and this synchronous handler blocks until
                    // the result is ready.
                    RowErrorDescriptor rowInfo = Task.Run(() => _GetSealDescriptor(row)).GetAwaiter().GetResult();
                    if (rowInfo != null)
                    {
                        e.AppendAdditionalDescriptor(rowInfo);
                    }

                    rowInfo = _GetTransferToDescriptor(row);
                    if (rowInfo != null)
                    {
                        e.AppendAdditionalDescriptor(rowInfo);
                    }

                    // The duplicate-ticket check runs only in table validation; the single-row
                    // handler below does not call it.
                    rowInfo = _GetDuplicateTicketDescriptor(row);
                    if (rowInfo != null)
                    {
                        e.AppendAdditionalDescriptor(rowInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Single-row counterpart of the table handler. It appends only the seal point and transfer
        /// destination errors for the row being shown.
        /// </summary>
        protected override void BeforeShowRowValidationErrors(object sender, BeforeShowRowValidationErrorsArgs e)
        {
            RowErrorDescriptor rowInfo = Task.Run(() => _GetSealDescriptor(e.Row)).GetAwaiter().GetResult();
            if (rowInfo != null)
            {
                e.AppendAdditionalDescriptor(rowInfo);
            }

            rowInfo = _GetTransferToDescriptor(e.Row);
            if (rowInfo != null)
            {
                e.AppendAdditionalDescriptor(rowInfo);
            }
        }

        /// <summary>
        /// Returns an error on the seal point column when seal off or seal on has a value but the
        /// seal point is empty; otherwise it returns null. For example, seal on '123' with no seal
        /// point gives an error whose message uses the SealDef labels for seal on and seal off.
        /// </summary>
        private async Task<RowErrorDescriptor> _GetSealDescriptor(DataRow row)
        {
            RowErrorDescriptor rowErrorInfo = null;

            var sealOff = row.GetString(_sealColRef.seal_off);
            var sealOn = row.GetString(_sealColRef.seal_on);
            var sealPoint = row.GetString(_sealColRef.seal_point);
            if (!string.IsNullOrEmpty(sealOff) || !string.IsNullOrEmpty(sealOn))
            {
                if (string.IsNullOrEmpty(sealPoint))
                {
                    var sealOnValue = await _sealDef.SealOnAsync().ConfigureAwait(false);
                    var sealOffValue = await _sealDef.SealOffAsync().ConfigureAwait(false);
                    var msg = string.Format(ResMgr.GetString("Screen.LiquidTicket.SealPointRequired_2", "A seal point is required when {0} or {1} is specified."),
                        sealOnValue.Label, sealOffValue.Label);
                    rowErrorInfo = new RowErrorDescriptor(row, _sealColRef.seal_point, ValidationLevel.Error, msg);
                }
            }

            return rowErrorInfo;
        }

        /// <summary>
        /// Returns an error when the transfer destination item id equals the screen's own Item id;
        /// an empty destination is accepted. The error is attached to XFER_ITEM_ID_NAME, the
        /// display column the user sees, rather than the id column.
        /// </summary>
        private RowErrorDescriptor _GetTransferToDescriptor(DataRow row)
        {
            RowErrorDescriptor rowErrorInfo = null;
            var transferToItemId = row.GetString(_ticketColRef.xfer_item_id);
            if (!string.IsNullOrEmpty(transferToItemId) && Item.ItemId.Equals(transferToItemId))
            {
                const string colName = "XFER_ITEM_ID_NAME"; // column to highlight
                var msg = string.Format(ResMgr.GetString("Screen.LiquidTicket.TransferToItem.Same", "Invalid transfer destination. The destination is the same as this item."));
                // Columns[colName] assumes the screen table contains XFER_ITEM_ID_NAME, as the
                // DisplayProperty mapping in the configuration expects.
                rowErrorInfo = new RowErrorDescriptor(row, row.Table.Columns[colName].Ordinal, ValidationLevel.Error, msg);
            }
            return rowErrorInfo;
        }

        /// <summary>
        /// Only newly added rows with a datetime are checked; existing, modified or undated rows
        /// return null at once.
        /// </summary>
        private RowErrorDescriptor _GetDuplicateTicketDescriptor(DataRow row)
        {
            if (row.RowState != DataRowState.Added || row.GetNullableDateTime(DatetimeColumnName) == null)
                return null;

            RowErrorDescriptor rowErrorInfo = null;
            // Scans the screen's view for another current row whose datetime falls on the same
            // calendar date and whose TICKET_TICKET_NO is equal. Time of day is ignored: tickets
            // 'A1' at 08:00 and 'A1' at 17:30 on the same day count as duplicates.
            var rowCurrent = ScreenView.Cast<DataRowView>();
            const string ticketCol = "TICKET_TICKET_NO";
            var duplicate = rowCurrent.Any(r => r.Row != row && r.Row.IsCurrent()
                    && r.Row.GetNullableDateTime(DatetimeColumnName)?.Date == row.GetNullableDateTime(DatetimeColumnName)?.Date
                    && r.Row.GetString(ticketCol) == row.GetString(ticketCol));

            if (duplicate)
            {
                // The message is built from the ticket number control's label text, so it follows
                // any label override in the configuration.
                var labelText = ControlMapManager.GetControlMap(ticketCol).LabelText;
                var msg = ResMgr.GetString(null, $"The value for {labelText} already exists. Please enter a unique value.");
                rowErrorInfo = new RowErrorDescriptor(row, row.Table.Columns[ticketCol].Ordinal, ValidationLevel.Error, msg);
            }
            return rowErrorInfo;
        }

        /// <summary>
        /// Runs once data has loaded. It fills the seal point picker with the item's seal points,
        /// hides the opening level control for certain gauge modes, and recomputes the ticket
        /// difference for the current record.
        /// </summary>
        protected override void AfterGetDataCompleted(object sender, AfterGetDataCompletedArgs e)
        {
            var row = GetCurrentRecord();
            // The current seal point is read before the picker is rebuilt so SetPickerValues can
            // keep it selected.
            string sealPoint = row?.GetString("SEAL_SEAL_POINT");

            var controlMap = ControlMapManager["SEAL_SEAL_POINT"];
            if (controlMap != null)
            {
                var item = Item;
                var values = new List<string>();
                // Collects each seal point code the item has at CurrDate, skipping properties
                // without a value.
                foreach (var def in _sealPointDefs)
                {
                    string codeValue = item.GetPropertyCodeListValue(def.Name, CurrDate, null);
                    if (!string.IsNullOrEmpty(codeValue))
                        values.Add(codeValue);
                }
                var dict = CodeListCache.GetCodeTextLookup(CodeListCache.GetCodeList("SEAL_POINT_TYPE"));

                var pickerValues = new List<KeyValuePair<object, string>>();
                // Only codes found in the SEAL_POINT_TYPE code list are offered, each paired with
                // its code text. A code missing from that list is silently dropped from the
                // picker.
                foreach (var value in values)
                {
                    if (dict.TryGetValue(value, out string text))
                    {
                        pickerValues.Add(new KeyValuePair<object, string>(value, text));
                    }
                }

                var controlFormatter = Screen?.GetControlFormatter<Android.Views.View>();
                if (controlFormatter != null)
                    controlFormatter.SetPickerValues(controlMap, Screen, pickerValues, sealPoint);
            }

            // Disable Gauge Length entry if open level values are not permitted.
            var gaugeMode = Item.GetPropertyCodeListValue("TICKET_M", CurrDate, "GAUGE_VOL");
            // The ticket method code defaults to GAUGE_VOL when the item has no TICKET_M value.
            // Only DE_MASS and DE_VOL hide the opening level control.
            if (gaugeMode == "DE_MASS" || gaugeMode == "DE_VOL")
            {
                var levelControlMap = ControlMapManager["TICKET_OPEN_LVL"];
                if (levelControlMap != null && levelControlMap.IsVisible && Screen != null)
                {
                    // The flag is set to false only long enough for ApplyVisibility to hide the
                    // rendered control. It is then restored to true, so the control map itself
                    // still reports the control as visible to later visibility passes.
                    levelControlMap.IsVisible = false;
                    Screen?.ApplyVisibility(levelControlMap);
                    levelControlMap.IsVisible = true;
                }
            }

            if (row != null)
            {
                _TransientCalcs(row);
            }
        }

        /// <summary>
        /// Rebuilds _sealPointValues from the item's seal point properties at CurrDate. These are
        /// the same codes the picker starts from, before the SEAL_POINT_TYPE filter is applied.
        /// </summary>
        private void _ResolveSealPointValues(Item item)
        {
            _sealPointValues.Clear();
            foreach (var def in _sealPointDefs)
            {
                string codeValue = item.GetPropertyCodeListValue(def.Name, CurrDate, null);
                if (!string.IsNullOrEmpty(codeValue))
                    _sealPointValues.Add(codeValue);
            }
        }

        /// <summary>
        /// Reads the extra result sets delivered with the form data before the screen table is
        /// built: strap and strap detail tables, inventory, and the default gatherer and
        /// transporter items. The defaults come from the disposition LiquidTicketReturnInterpreter
        /// and become null when the returned object is not an Item.
        /// </summary>
        protected override void BeforeGetFormData(object sender, BeforeGetFormDataArgs e)
        {
            var returnInterpreter = new Velroren.AvocetVM.OGStandard.Screens.Disposition.LiquidTicketReturnInterpreter();
            _strapTable = DataSetUtils.LoadDataTableFromResults(e.Entries.GetValue<object>("TANK_STRAP"));
            _strapDetTable = DataSetUtils.LoadDataTableFromResults(e.Entries.GetValue<object>("TANK_STRAP_DET"));
            _inventoryTable = DataSetUtils.LoadDataTableFromResults(e.Entries.GetValue<object>("INVENTORY"));

            // Resolve seal point values for resolving control visibility
            _ResolveSealPointValues(Item);

            _defGatherer = returnInterpreter.GetDefGathererData(e.Entries) as Item;
            _defTransporter = returnInterpreter.GetDefTransporterData(e.Entries) as Item;
        }

        /// <summary>
        /// Once ScreenTable exists, this binds the ticket and seal column references to it and
        /// builds the calculator. The references must be set before TankTicketCalc is constructed,
        /// because the calculator is given these references.
        /// </summary>
        protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {
            _ticketColRef.SetColumnReferences(ScreenTable);
            _sealColRef.SetColumnReferences(ScreenTable);

            var strapColRef = new TankStrapColRef(_strapTable, true);
            var strapDetColRef = new TankStrapDetColRef(_strapDetTable, true);
            // The calculator receives the ordinal of the screen's datetime column so it can read
            // each row's date.
            var datetimeOrdinal = ScreenTable.Columns[DatetimeColumnName].Ordinal;
            _tankTicketCalc = new TankTicketCalc(_ticketColRef, strapColRef, strapDetColRef, datetimeOrdinal);
        }

        /// <summary>
        /// If the item has no seal points, the seal point, seal off and seal on layout entries are
        /// marked invisible before the layout is applied. Otherwise the layout is left as
        /// configured.
        /// </summary>
        public override void BeforeLayoutConfigApplied(object sender, BeforeLayoutConfigAppliedArgs e)
        {
            // Disable seal point visibility
            if (_sealPointValues.Count == 0)
            {
                string[] toHide = new[] { "SEAL_SEAL_POINT", "SEAL_SEAL_OFF", "SEAL_SEAL_ON" };

                foreach (var colId in toHide)
                {
                    var layout = e.LayoutMap[colId];
                    if (layout != null)
                        layout.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Allows prevention of value change if criteria are not met.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Velroren.AvocetVM.Client.UI.InputControlValueCancelArgs" /> instance containing the event data.</param>
        protected override void BeforeInputControlValueChanged(object sender, InputControlValueCancelArgs e)
        {
            // The message is prepared for whichever case matches, but it is raised only when that
            // case sets e.Cancel. A valid value therefore produces no status message.
            string message = string.Empty;
            switch (e.ColumnName)
            {
                case "TICKET_OPEN_LVL_IN":
                case "TICKET_CLOSE_LVL_IN":
                    // Inches are accepted in the range 0 to 11 inclusive, and a null value is
                    // accepted. A value such as 12 or -1 cancels the change.
                    e.Cancel = !_ValidateInches(e.Value as decimal?);
                    message = ResMgr.GetString($"Screen.Validation.InchesError", "The number of inches must be between 0 and 11");
                    break;
                case "TICKET_OPEN_LVL_FRAC":
                case "TICKET_CLOSE_LVL_FRAC":
                    // The allowed fraction numerators depend on the item's default increment at
                    // the row's datetime. With an increment of 4, values 0 to 3 are valid, and the
                    // message reads 'between 0 and 3'.
                    var fractionDivider = _tankTicketCalc.GetDefaultIncrement(Item, TypeConvertUtils.ToNullableDateTime(e.Row[DatetimeColumnName]));
                    e.Cancel = !_ValidateFraction(e.Value as decimal?, fractionDivider);
                    message = ResMgr.GetStringFormat("Screen.Validation.FractionError", "Fraction must be between {0} and {1}", 0, (fractionDivider - 1));
                    break;
            }

            if (e.Cancel)
                RaiseStatusMessage(ValidationLevel.Error, message);
        }

        /// <summary>
        /// Applies the side effects of an edit. It may set dependent columns, runs full or
        /// column-specific calculation, refreshes water-dependent visibility when the product
        /// changes, recomputes the ticket difference, and reports the calculation result. Any
        /// exception is shown as a status message instead of propagating.
        /// </summary>
        protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
        {
            try
            {
                bool productChanged = false;
                bool bswChanged = false;
                // The product is captured before the switch so that a product changed indirectly,
                // for example by a disposition type default, is still detected below.
                var previousProduct = TypeConvertUtils.ToString(e.Row[_ticketColRef.product]);
                var calc = new CalcResultInfo();
                switch (e.ColumnName)
                {
                    // Changing the start time moves the end time to one second after it; for
                    // example, start 08:00:00 gives end 08:00:01. The start time is then passed to
                    // the column-specific calculation.
                    case "TICKET_START_DATETIME":
                        var startDateTime = e.Row[_ticketColRef.start_datetime] as DateTime?;
                        var endDateTimeControl = ControlMapManager["TICKET_END_DATETIME"];
                        if (startDateTime.HasValue)
                        {
                            // Automatically adjust end date to a second after start date
                            DateTime endDateTime = startDateTime.Value.AddSeconds(1);
                            e.Row[_ticketColRef.end_datetime] = endDateTime;
                        }
                        calc.Append(_tankTicketCalc.Calculate(Item, e.ColumnName, e.Row, _strapTable, _strapDetTable));
                        break;
                    // Looks up the chosen disposition type in the DISP_TYPE code list and reads
                    // its TK_PRODUCT and TK_BSW_VOL_FRAC properties as defaults. Any failure in
                    // the lookup leaves both defaults null, so nothing is overwritten.
                    case "TICKET_DISP_TYPE":
                        string product = null;
                        decimal? bsw = null;
                        var dispType = e.Row[_ticketColRef.disp_type] as string;
                        try
                        {
                            var dispTypeProductPropDef = ItemTypeDefCache.GetPropertyDef("DISP_TYPE", "TK_PRODUCT");
                            var dispTypeBswPropDef = ItemTypeDefCache.GetPropertyDef("DISP_TYPE", "TK_BSW_VOL_FRAC");
                            var codeRow = CodeListCache.GetCodeRow("DISP_TYPE", dispType);
                            if (codeRow != null)
                            {
                                product = codeRow.GetString(dispTypeProductPropDef.PropertyColumn);
                                bsw = codeRow.GetNullableDecimal(dispTypeBswPropDef.PropertyColumn);
                            }
                        }
                        catch (System.Exception)
                        {
                            product = null;
                            bsw = null;
                        }

                        if (product != null)
                        {
                            // TrySetValue reports whether it changed the row. A full Recalculate
                            // runs only when the product or BSW actually changed, so picking a
                            // type with matching defaults does not recalculate.
                            productChanged = CalcUtils.TrySetValue(e.Row, _ticketColRef.product, product);
                        }

                        if (bsw.HasValue)
                        {
                            var bswDef = _ticketDef.BswVolFrac;
                            bswChanged = CalcUtils.TrySetValue(e.Row, _ticketColRef.bsw_vol_frac, bswDef, bsw);
                        }

                        if (productChanged || bswChanged)
                            calc.Append(_tankTicketCalc.Recalculate(Item, e.Row, _strapTable, _strapDetTable));
                        break;
                    // A product edit forces the BSW fraction: WATER sets it to 1, and OIL or
                    // CONDENSATE set it to 0. Any other product keeps its current BSW. The whole
                    // ticket is then recalculated, and productChanged forces the visibility
                    // refresh below.
                    case "TICKET_PRODUCT":
                        productChanged = true;
                        var product1 = e.Row[_ticketColRef.product] as string;
                        decimal? bswValue = null;
                        var bswDef1 = _ticketDef.BswVolFrac;
                        if (product1 == "WATER")
                        {
                            bswValue = 1;
                            CalcUtils.TrySetValue(e.Row, _ticketColRef.bsw_vol_frac, bswDef1, bswValue);
                        }

                        if (product1 == "OIL" || product1 == "CONDENSATE")
                        {
                            bswValue = 0;
                            CalcUtils.TrySetValue(e.Row, _ticketColRef.bsw_vol_frac, bswDef1, bswValue);
                        }

                        calc.Append(_tankTicketCalc.Recalculate(Item, e.Row, _strapTable, _strapDetTable));
                        break;
                    // Every edit to a level, temperature, pressure, volume, density or
                    // volume-selection input runs the calculator for just the edited column. The
                    // calculator decides which dependent values follow from it.
                    case "TICKET_OVRD_TICKET_VOL":
                    case "TICKET_PURCHASER_VOL":
                    case "TICKET_USE_PURCH_VOL":
                    case "TICKET_OPEN_LVL":
                    case "TICKET_OPEN_LVL_FT":
                    case "TICKET_OPEN_LVL_IN":
                    case "TICKET_OPEN_LVL_FRAC":
                    case "TICKET_OPEN_LVL_FR_D":
                    case "TICKET_OPEN_LVL_PCT":
                    case "TICKET_OPEN_TEMP":
                    case "TICKET_CLOSE_LVL":
                    case "TICKET_CLOSE_LVL_FT":
                    case "TICKET_CLOSE_LVL_IN":
                    case "TICKET_CLOSE_LVL_FRAC":
                    case "TICKET_CLOSE_LVL_FR_D":
                    case "TICKET_CLOSE_LVL_PCT":
                    case "TICKET_CLOSE_TEMP":
                    case "TICKET_OPEN_OIL_VOL":
                    case "TICKET_CLOSE_OIL_VOL":
                    case "TICKET_OPEN_WAT_VOL":
                    case "TICKET_CLOSE_WAT_VOL":
                    case "TICKET_CLOSE_F_LIQ_VOL":
                    case "TICKET_OPEN_F_LIQ_VOL":
                    case "TICKET_OPEN_LIQ_VOL":
                    case "TICKET_CLOSE_LIQ_VOL":
                    case "TICKET_OPEN_AMB_TEMP":
                    case "TICKET_CLOSE_AMB_TEMP":
                    case "TICKET_FLW_LIQ_VOL":
                    case "TICKET_BSW_VOL_FRAC":
                    case "TICKET_WATER_VOL":
                    case "TICKET_OIL_VOL":
                    case "TICKET_LIQ_VOL":
                    case "TICKET_TEMP":
                    case "TICKET_OBS_TEMP":
                    case "TICKET_PRESS":
                    case "TICKET_FLW_DENSITY":
                    case "TICKET_DENSITY":
                    case "TICKET_TYPE":
                        calc.Append(_tankTicketCalc.Calculate(Item, e.ColumnName, e.Row, _strapTable, _strapDetTable));
                        break;
                }

                var product2 = TypeConvertUtils.ToString(e.Row[_ticketColRef.product]);
                // Visibility is refreshed if the product case ran or if the product value differs
                // from the one captured before the switch, by ordinal comparison.
                if (productChanged || !string.Equals(previousProduct, product2, StringComparison.Ordinal)) // Product updated
                {
                    _ResolveProductControlVisibility(e.Row);
                }

                // TICKET_VOL_DIFF is not bound to a column, so it is recomputed after every edit
                // that could change the volumes it compares.
                _TransientCalcs(e.Row);

                RaiseStatusMessage(calc);
            }
            catch (System.Exception ex)
            {
                RaiseStatusMessage(ex);
            }
        }

        /// <summary>
        /// Defaults a new row. A fresh row gets level increments, parties and flow density. A
        /// duplicated row is cleared and recalculated instead. Both kinds then receive a generated
        /// ticket number when one is available and an end time one second after the start.
        /// </summary>
        protected override void AfterNewData(object sender, AfterNewDataArgs e)
        {
            var newRow = e.NewRow;
            if (newRow != null)
            {
                if (!e.Duplicate)
                {
                    // Both fraction denominators start at the item's default increment as of
                    // CurrDate, matching the divider that the fraction range check uses.
                    var increment = _tankTicketCalc.GetDefaultIncrement(Item, CurrDate);
                    newRow["TICKET_CLOSE_LVL_FR_D"] = increment;
                    newRow["TICKET_OPEN_LVL_FR_D"] = increment;

                    if (_defGatherer != null)
                    {
                        // The default gatherer fills both the purchaser and the gatherer columns,
                        // each with id, type and name. Names are resolved as of the row's start
                        // datetime, so START_DATETIME is expected to be set here; .Value on a null
                        // datetime throws.
                        newRow["TICKET_PURCH_ITEM_ID"] = _defGatherer.ItemId;
                        newRow["PURCH_ITEM_ID_TYPE"] = _defGatherer.ItemType;
                        newRow["PURCH_ITEM_ID_NAME"] =
                            _defGatherer.GetPropertyString("NAME", newRow.GetNullableDateTime("TICKET_START_DATETIME").Value);

                        newRow["TICKET_GATHER_ITEM_ID"] = _defGatherer.ItemId;
                        newRow["GATHER_ITEM_ID_TYPE"] = _defGatherer.ItemType;
                        newRow["GATHER_ITEM_ID_NAME"] =
                            _defGatherer.GetPropertyString("NAME", newRow.GetNullableDateTime("TICKET_START_DATETIME").Value);
                    }

                    if (_defTransporter != null)
                    {
                        newRow["TICKET_TRANSP_ITEM_ID"] = _defTransporter.ItemId;
                        newRow["TRANSP_ITEM_ID_TYPE"] = _defTransporter.ItemType;
                        newRow["TRANSP_ITEM_ID_NAME"] =
                            _defTransporter.GetPropertyString("NAME", newRow.GetNullableDateTime("TICKET_START_DATETIME").Value);
                    }

                    // Flow density is carried over from the row that precedes the new one by
                    // datetime. If there is no earlier row, the column keeps whatever default it
                    // already has.
                    var prevRow = InputFormUtils.GetPreviousRow(ScreenTable, newRow, DatetimeColumnName);
                    if (prevRow != null)
                    {
                        var flwDensityDef = _ticketDef.FlwDensity;
                        // Default Flow Density value to the value of the last row.
                        CalcUtils.TrySetValue(newRow, _ticketColRef.flw_density, flwDensityDef, prevRow.GetNullableDecimal(_ticketColRef.flw_density));
                    }
                }
                else // Duplicate
                {
                    // A duplicated row drops its event group id and is recalculated against the
                    // strap tables so its derived values are consistent. The calculation result is
                    // not reported here.
                    CalcUtils.TrySetNull(newRow, _ticketColRef.event_group_id);
                    _tankTicketCalc.Recalculate(Item, newRow, _strapTable, _strapDetTable);
                    _TransientCalcs(newRow);
                    DataExtensionMethods.TrySetValue(newRow, _ticketColRef.ticket_no, ""); // We use blank if ticket no should not be copied, since null may be defaulted
                }

                // A generated ticket number, when the helper finds one, overwrites both the blank
                // set for duplicates and any defaulted value on a fresh row.
                if (MobileOGStandardClientObjectsShared.Utilities.LiquidTicketHelper.TryGetTicketNumber(ScreenTable, _ticketColRef, LastNavigationParams, Item, _settingsService.AsOfDate, NavigationDate, out string ticketNo))
                {
                    DataExtensionMethods.TrySetValue(newRow, _ticketColRef.ticket_no, ticketNo);
                }

                var start_dt = TypeConvertUtils.ToNullableDateTime(newRow[_ticketColRef.start_datetime]);
                var endDateTimeControl = ControlMapManager["TICKET_END_DATETIME"];
                if (start_dt.HasValue)
                {
                    // Automatically adjust end date to a second after start date
                    DateTime end_dt = start_dt.Value.AddSeconds(1);
                    newRow[_ticketColRef.end_datetime] = end_dt;
                }
            }
        }

        /// <summary>
        /// Returns true for null or for any value from 0 to 11 inclusive; for example, 11.5 returns
        /// false.
        /// </summary>
        private bool _ValidateInches(decimal? valueInches)
        {
            bool valid = true;
            if (valueInches.HasValue)
                valid = (valueInches.Value >= 0 && valueInches.Value <= 11);

            return valid;
        }

        /// <summary>
        /// Returns true for null or for 0 &lt;= value &lt; divider. The upper bound is exclusive:
        /// with divider 8, the value 7 passes and 8 fails.
        /// </summary>
        private bool _ValidateFraction(decimal? valueFraction, decimal fractionDivider)
        {
            bool valid = true;
            if (valueFraction.HasValue)
                valid = (valueFraction.Value >= 0 && valueFraction.Value < fractionDivider);

            return valid;
        }

        /// <summary>
        /// Computes the ticket difference and writes it to the unbound TICKET_VOL_DIFF control; the
        /// row is not modified. The volume compared depends on the product. The reference volume is
        /// the purchaser volume when USE_PURCH_VOL is true and a purchaser volume exists, otherwise
        /// the override volume.
        /// </summary>
        private void _TransientCalcs(DataRow row)
        {
            if (row != null)
            {
                int? volOrdinal = null;
                var product = row.GetString(_ticketColRef.product);
                // WATER compares against the water volume, OIL and CONDENSATE against the oil
                // volume, and any other product, including none, against the liquid volume.
                switch (product)
                {
                    case "WATER":
                        volOrdinal = _ticketColRef.water_vol;
                        break;
                    case "OIL":
                    case "CONDENSATE":
                        volOrdinal = _ticketColRef.oil_vol;
                        break;
                    default:
                        volOrdinal = _ticketColRef.liq_vol;
                        break;
                }

                if (volOrdinal != null)
                {
                    var purchVol = row.GetNullableDecimal(_ticketColRef.purchaser_vol);
                    var usePurchVol = row.GetNullableBool(_ticketColRef.use_purch_vol);
                    var ovrdVol = row.GetNullableDecimal(_ticketColRef.ovrd_ticket_vol);
                    var ticketVol = row.GetNullableDecimal((int)volOrdinal);

                    decimal? temp = null;
                    // Example: OIL with an oil volume of 100, purchaser volume 98 and
                    // USE_PURCH_VOL true gives -2. If USE_PURCH_VOL is false and there is no
                    // override, the nullable subtraction gives null and the control is cleared.
                    if (usePurchVol == true && purchVol != null)
                    {
                        temp = purchVol - ticketVol;
                    }
                    else
                    {
                        temp = ovrdVol - ticketVol;
                    }

                    // The control is updated only while a screen is attached; without one, the
                    // computed difference is discarded.
                    if (Screen != null)
                    {
                        Screen.InputControlManager.SetValue(ControlMapManager.GetControlMap("TICKET_VOL_DIFF"), temp);
                    }
                }
            }
        }

        /// <summary>
        /// For current rows only, hides BSW fraction, flow density and density and makes them
        /// read-only when the product is WATER. For other products, each control's visibility and
        /// read-only flags are restored from the default layout, or reset to the control map's own
        /// defaults when the layout leaves them unset.
        /// </summary>
        private void _ResolveProductControlVisibility(DataRow row)
        {
            if (DataSetUtils.IsCurrentRow(row))
            {
                bool isWater = (row[_ticketColRef.product] as string == "WATER");

                string[] controls = new string[]
                {
                    "TICKET_BSW_VOL_FRAC",
                    "TICKET_FLW_DENSITY",
                    "TICKET_DENSITY"
                };

                var identifier = "default";
                var layoutMap = LayoutMapManager[identifier];
                if (layoutMap != null)
                {
                    foreach (var colId in controls)
                    {
                        var layoutControl = layoutMap[colId];
                        if (layoutControl != null)
                        {
                            var controlMap = ControlMapManager[layoutControl.Id];
                            if (controlMap != null)
                            {
                                // BSW, Flow Density and Density are not applicable for water tickets
                                if (isWater)
                                {
                                    controlMap.IsVisible = false;
                                    controlMap.IsReadOnly = true;
                                    Screen.ApplyVisibility(controlMap);
                                }
                                else
                                {
                                    // Restoring from the layout rather than simply setting visible
                                    // means controls that the layout itself hides stay hidden
                                    // after switching away from water.
                                    if (layoutControl.IsVisible != null)
                                        controlMap.IsVisible = (bool)layoutControl.IsVisible;
                                    else
                                        controlMap.ResetIsVisible();
                                    if (layoutControl.IsReadOnly != null)
                                        controlMap.IsReadOnly = (bool)layoutControl.IsReadOnly;
                                    else
                                        controlMap.ResetIsReadOnly();
                                    Screen.ApplyVisibility(controlMap);
                                }
                            }
                        }
                    }

                    // Apply enabled info
                    ApplyEnabledInfoToCurrentRow(controls);
                }
            }
        }

        /// <summary>
        /// Full recalculation requested by the framework. The calculator's result is handed back
        /// through e, and the unbound ticket difference is refreshed to match the recalculated
        /// volumes.
        /// </summary>
        protected override void OnRecalculateData(object sender, OnRecalculateDataArgs e)
        {
            e.CalcResultInfo = _tankTicketCalc.Recalculate(Item, e.Row, _strapTable, _strapDetTable);
            _TransientCalcs(e.Row);
        }

        /// <summary>
        /// Moving to another record must refresh TICKET_VOL_DIFF, because that control holds no row
        /// value and would otherwise still show the previous record's difference.
        /// </summary>
        protected override void WhileSettingCurrentRecord(object sender, MobileClientObjectsShared.Screens.WhileSettingCurrentRecordArgs e)
        {
            _TransientCalcs(e.SourceRow);
        }

        public override string ScreenTitle => "Liquid Ticket";
    }
}
