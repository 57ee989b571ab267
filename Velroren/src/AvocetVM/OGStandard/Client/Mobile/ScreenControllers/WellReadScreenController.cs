/*
 * Drives a mobile well-reading screen whose rows are recalculated by a PumpCalc after every
 * control change, for duplicated new rows, and on recalculate requests. The column references are
 * bound to the screen table in WhileGetFormDataAfterLocalSave, and the calculator is built there,
 * so that handler must run before any calculation. A flag set when a row is created or loaded
 * decides whether editing FLOW_TIME also writes PUMP_TIME. Calculation errors are caught in the
 * change and recalculate handlers and shown as status messages.
 */
using System;
using System.Threading.Tasks;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Client.Mobile;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.OGStandard.Calculation;
using Velroren.AvocetVM.OGStandard.Data.ColRef;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    public class WellReadScreenController : SingleTransInputScreenController
    {
        #region Fields

        /// <summary>
        /// Null until WhileGetFormDataAfterLocalSave runs, and rebuilt on each run of that handler.
        /// </summary>
        private PumpCalc _pumpCalc;
        /// <summary>
        /// True for new non-duplicated rows and for loaded records with no pump time. While it is
        /// true, edits to FLOW_TIME are copied into PUMP_TIME.
        /// </summary>
        private bool _allowPumpFlowTimeChange;
        /// <summary>
        /// Unbound until SetColumnReferences is called with the screen table. The flow_time and
        /// pump_time references are used as row column keys throughout.
        /// </summary>
        private WellReadColRef _wellReadColRef = new WellReadColRef(false, "WELL_READ_", string.Empty);

        #endregion Fields

        #region Constructors

        public WellReadScreenController(string screenId) : base(screenId)
        {
        }

        #endregion Constructors

        #region Overrides

        protected override async Task OnScreenInitialize(object sender, OnTransInputFormInitializeArgs e)
        {
            // The base initialisation runs first, and the values below are then set on the same
            // arguments.
            await base.OnScreenInitialize(sender, e);
            string transactionType;
            // The transaction type can come from the navigation parameters and defaults to
            // WELL_READ. The config type stays WELL_READ, so the layout is the same for any type
            // passed in.
            if (!e.NavigationParams.TryGetConfigArgValue("TransactionType", out transactionType))
            {
                transactionType = "WELL_READ";
            }

            e.TransactionType = transactionType;
            e.ConfigTransactionType = "WELL_READ";
            e.IsTransactionNameRemoved = true;
            e.BusinessLogicAssemblyName = "Velroren.AvocetVM.ServerObjects";
            e.BusinessLogicClassName = "Velroren.AvocetVM.Server.Screens.TransInputFormBL";
        }

        public override string ScreenConfig
        {
            get
            {
                // The three GRPBOX entries create label-only controls. In the layout they span
                // both columns and start a new bordered group, acting as section headings for well
                // head, pump and plunger. LAST_UPDT_USER and LAST_UPDT_DATE are mapped read-only
                // and have no auto-created control id.
                return @"
                <config>
                    <!-- input contol mappings-->
                    <controlMap
                        id='GRPBOX_WELL_HEAD'
                        AutoCreateControlIdBehavior='LabelOnly'
                        labelStyle='Resource' labelFontWeight='Bold' labelConfig='Screen.Label.GroupBoxWellHead' altLabelText='Well Head'
                    />
                    <controlMap
                        id='GRPBOX_PUMP'
                        AutoCreateControlIdBehavior='LabelOnly'
                        labelStyle='Resource' labelFontWeight='Bold' labelConfig='Screen.Label.GroupBoxPump' altLabelText='Pump'
                    />
                    <controlMap
                        id='GRPBOX_PLUNGER'
                        AutoCreateControlIdBehavior='LabelOnly'
                        labelStyle='Resource' labelFontWeight='Bold' labelConfig='Screen.Label.GroupBoxPlunger' altLabelText='Plunger'
                    />
                	<ControlMapGroup TypeName='WELL_READ'>
                		<!--<ControlMap Property='START_DATETIME' AllowChangeOnNewOnly='True' />-->
                		<ControlMap Property='FLOW_TIME' />
                		<ControlMap Property='TUBING_TEMP' />
                		<ControlMap Property='TUBING_PRESS' />
                		<ControlMap Property='CASING_TEMP' />
                		<ControlMap Property='CASING_PRESS1' />
                		<ControlMap Property='CASING_PRESS2' />
                		<ControlMap Property='CASING_PRESS3' />
                		<ControlMap Property='CASING_PRESS4' />
                		<ControlMap Property='BH_PRESS' />
                		<ControlMap Property='BH_TEMP' />
                		<ControlMap Property='FLUID_LEVEL' />
                		<ControlMap Property='FLUID_LVL_OP' />
                		<ControlMap Property='CHOKE_1' />
                		<ControlMap Property='CHOKE_2' />
                		<ControlMap Property='PUMP_TIME' />
                		<ControlMap Property='PUMP_RPM' />
                		<ControlMap Property='PUMP_SPM' />
                		<ControlMap Property='PUMP_STROKE' />
                		<ControlMap Property='PUMP_DEPTH' />
                		<ControlMap Property='UP_CURRENT' />
                		<ControlMap Property='DN_CURRENT' />
                		<ControlMap Property='PUMP_FREQUENCY' />
                		<ControlMap Property='PUMP_VOLTS' />
                		<ControlMap Property='PUMP_STARTS' />
                		<ControlMap Property='PUMP_CUM_STARTS' />
                		<ControlMap Property='PUMP_OIL_LEVEL' />
						<ControlMap Property='PUMP_EFFICIENCY' />
						<ControlMap Property='PUMP_HYD_PRESS' />
						<ControlMap Property='PUMP_TORQUE' />
						<ControlMap Property='PUMP_ROD_WT' />
                		<ControlMap Property='PLUNG_OPEN_TIME' />
                		<ControlMap Property='PLUNG_CL_TIME' />
                		<ControlMap Property='PLUNG_TRIPS' />
                		<ControlMap Property='PLUNG_CYCLES' />
                		<ControlMap Property='PLUNG_ARRIVALS' />
						<ControlMap Property='EST_LIQ_VOL_RT' />
						<ControlMap Property='EST_OIL_VOL_RT' />
						<ControlMap Property='EST_GAS_VOL_RT' />
						<ControlMap Property='EST_WAT_VOL_RT' />
                		<ControlMap Property='PROD_STATUS' />
                		<ControlMap Property='LAST_UPDT_USER' AutoCreateControlIdBehavior='None' readOnly='true' />
                		<ControlMap Property='LAST_UPDT_DATE' AutoCreateControlIdBehavior='None' readOnly='true' />
                	</ControlMapGroup>
                    <TableLayoutMap Id='default'>
                        <!--<TableLayoutControl Id='START_DATETIME' Column='0' />-->
                        <TableLayoutControl Id='FLOW_TIME' Column='0' />
                		<TableLayoutControl Id='PROD_STATUS' Column='1' />
                
                        <TableLayoutControl Id='GRPBOX_WELL_HEAD' Column='0' ColumnSpan='2' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
                        <TableLayoutControl Id='TUBING_TEMP' Column='0' />
                        <TableLayoutControl Id='TUBING_PRESS' Column='1' />
                        <TableLayoutControl Id='CASING_TEMP' Column='0' />
                        <TableLayoutControl Id='CASING_PRESS1' Column='0' />
                        <!-- <TableLayoutControl Id='CASING_PRESS2' Column='1' />
                        <TableLayoutControl Id='CASING_PRESS3' Column='0' />
                        <TableLayoutControl Id='CASING_PRESS4' Column='1' /> -->
                        <TableLayoutControl Id='BH_PRESS' Column='0' />
                        <TableLayoutControl Id='BH_TEMP' Column='1' />
                        <TableLayoutControl Id='FLUID_LEVEL' Column='0' IsNewGroup='true' />
                        <TableLayoutControl Id='FLUID_LVL_OP' Column='1' />
                        <TableLayoutControl Id='CHOKE_1' Column='0' />
                        <TableLayoutControl Id='CHOKE_2' Column='1' />
                        <TableLayoutControl Id='UP_CURRENT' Column='0' />
                        <TableLayoutControl Id='DN_CURRENT' Column='1' />
                
                        <TableLayoutControl Id='GRPBOX_PUMP' Column='0' ColumnSpan='2' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
                        <TableLayoutControl Id='PUMP_TIME' Column='0' />
                        <TableLayoutControl Id='PUMP_DEPTH' Column='1' />
                        <TableLayoutControl Id='PUMP_STROKE' Column='0' />
                        <TableLayoutControl Id='PUMP_RPM' Column='0' />
                        <TableLayoutControl Id='PUMP_SPM' Column='1' />
                        <TableLayoutControl Id='PUMP_FREQUENCY' Column='0' />
                        <TableLayoutControl Id='PUMP_VOLTS' Column='1' />
                        <TableLayoutControl Id='PUMP_CUM_STARTS' Column='0' />
                        <TableLayoutControl Id='PUMP_STARTS' Column='1' />
                        <TableLayoutControl Id='PUMP_OIL_LEVEL' Column='0' />
                
                        <TableLayoutControl Id='GRPBOX_PLUNGER' Column='0' ColumnSpan='2' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
                        <TableLayoutControl Id='PLUNG_OPEN_TIME' Column='0' />
                        <TableLayoutControl Id='PLUNG_CL_TIME' Column='1' />
                        <TableLayoutControl Id='PLUNG_TRIPS' Column='0' />
                        <TableLayoutControl Id='PLUNG_CYCLES' Column='1' />
                        <TableLayoutControl Id='PLUNG_ARRIVALS' Column='0' />
                    </TableLayoutMap>
                </config>
			        ";
            }
        }

        public override string ScreenTitle
        {
            get
            {
                return ResMgr.GetString("Screen.WellRead", "Well Read Default");
            }
        }

        /// <summary>
        /// Empty override, so the base handling of this event does not run for this screen.
        /// </summary>
        protected override void AfterApplyScreenConfig(object sender, AfterApplyScreenConfigArgs e) { }

        protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {
            // The references are bound before PumpCalc is built from them, so the calculator sees
            // columns of the current table.
            this._wellReadColRef.SetColumnReferences(this.ScreenTable);
            this._pumpCalc = new PumpCalc(this._wellReadColRef);
        }

        protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
        {
            // Runs the copy and calculation for the changed column. Any exception is shown as a
            // status message instead of escaping the change event.
            try
            {
                var calcResultInfo = this._CalculateRow(e.Row, e.ColumnName);
                this.RaiseStatusMessage(calcResultInfo);
            }
            catch (Exception ex)
            {
                this.RaiseStatusMessage(ex);
            }
        }

        protected override void AfterNewData(object sender, AfterNewDataArgs e)
        {
            var row = e.NewRow;
            if (row != null)
            {
                // A fresh row starts with flow and pump time both set to DateUtils.SecondsInDay,
                // and FLOW_TIME edits are allowed to follow into PUMP_TIME. A duplicated row keeps
                // its copied values and the flag as it was, and is recalculated at once with no
                // column name. Unlike the change handler, this path does not catch exceptions.
                if (!e.Duplicate)
                {
                    row[this._wellReadColRef.flow_time] = DateUtils.SecondsInDay();
                    row[this._wellReadColRef.pump_time] = DateUtils.SecondsInDay();
                    this._allowPumpFlowTimeChange = true;
                }
                else
                {
                    var calcResultInfo = this._CalculateRow(row, string.Empty);
                    this.RaiseStatusMessage(calcResultInfo);
                }

            }
        }

        protected override void AfterGetDataCompleted(object sender, AfterGetDataCompletedArgs e)
        {
            var row = this.GetCurrentRecord();
            if (row != null)
            {
                // Copying is allowed only while the loaded record has no pump time, so a stored
                // pump time is never replaced by FLOW_TIME edits. With no current record, copying
                // is off.
                var pumpTime = row.GetNullableDecimal(this._wellReadColRef.pump_time);
                this._allowPumpFlowTimeChange = !pumpTime.HasValue;
            }
            else
            {
                this._allowPumpFlowTimeChange = false;
            }
        }

        #endregion Overrides

        #region Privage and Protected Methods

        private CalcResultInfo _CalculateRow(System.Data.DataRow row, string columnName)
        {
            // The cast throws if the row has no read time. The change and recalculate handlers
            // catch that and report it.
            var readTime = (DateTime)row[this.DatetimeColumnName];
            var result = new CalcResultInfo();

            // Only a FLOW_TIME edit triggers the copy, and the empty column name used by the
            // recalculate and duplicate paths skips it. For example, entering a flow time of 43200
            // on a new row sets the pump time to 43200 before the calculation runs.
            if (string.Equals(columnName, "FLOW_TIME"))
            {
                var flowTime = row.GetNullableDecimal(this._wellReadColRef.flow_time);
                if (this._allowPumpFlowTimeChange)
                {
                    row.TrySetValue(this._wellReadColRef.pump_time, ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_TIME"), flowTime);
                }
            }

            // The calculator gets the item, the row and the changed column name. Its result is
            // appended to a fresh CalcResultInfo, which is what callers pass on or display.
            result.Append(this._pumpCalc.Calculate(this.Item, row, columnName));
            return result;
        }

        protected override void OnRecalculateData(object sender, OnRecalculateDataArgs e)
        {
            try
            {
                // Recalculates the whole row with no column name, so the FLOW_TIME copy is
                // skipped. If it fails, the error is reported and e.CalcResultInfo is left unset.
                e.CalcResultInfo = this._CalculateRow(e.Row, string.Empty);
            }
            catch (Exception ex)
            {
                this.RaiseStatusMessage(ex);
            }
        }
        #endregion Privage and Protected Methods
    }
}
