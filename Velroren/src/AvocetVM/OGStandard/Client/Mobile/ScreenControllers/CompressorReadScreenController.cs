/*
 * Runs the mobile entry screen for compressor readings (COMP_READ rows) for the current item. The
 * XML config maps each reading property to an input control and offers a default layout and one
 * layout per stage count. BeforeLayoutConfigApplied then hides or unlocks controls based on the
 * item's SEAL_PRESS_MEAS and CUMULATIVE_M values. New rows get a last-service date and a service
 * duration, and run time and cumulative run time are kept in step by a CumulativeCalculator
 * whenever the cumulative method at the row's date is not "NONE". Validation adds an error when
 * cumulative run time exceeds the item's rollover. _colRef and _cumCalc are built in
 * WhileGetFormDataAfterLocalSave, and the row handlers assume that has already run.
 */
using Velroren.AvocetVM.Client.Mobile.Screens;
using Velroren.AvocetVM.Client.Mobile.UI;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Validation;
using System;
using System.Data;
using System.Linq;
using System.Text;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// Each handler is an override invoked by the base input screen; the only state kept between
    /// calls is the column reference and the cumulative calculator.
    /// </summary>
    public class CompressorReadScreenController : SingleTransInputScreenController
    {
      
        /// <summary>
        /// Only its ServiceDur definition is used, when writing the service duration column.
        /// </summary>
        private readonly CompReadDef _def = new CompReadDef();
        /// <summary>
        /// Its Uom is the unit the rollover is converted into before comparison, and its Label
        /// names the cumulative field in the rollover error.
        /// </summary>
        private readonly ItemPropertyDef _cumRunTimePropDef;
        /// <summary>
        /// Only its Label is used, as the second name in the rollover error message.
        /// </summary>
        private readonly ItemPropertyDef _rolloverPropDef;
        /// <summary>
        /// Supplies the column names of ScreenTable; it is null until
        /// WhileGetFormDataAfterLocalSave runs, so every handler that reads it depends on that call
        /// coming first.
        /// </summary>
        private CompReadColRef _colRef;

        /// <summary>
        /// Recreated on each WhileGetFormDataAfterLocalSave call and used only when the row's
        /// cumulative method is not "NONE".
        /// </summary>
        private CumulativeCalculator _cumCalc; 
       

        public CompressorReadScreenController(string screenId)
            : base(screenId)
        {
            // The same provider is used through a second interface, so the resolved object must
            // also implement IItemPropertyDefCacheProvider; otherwise the as-casts below give null
            // and the lookups throw.
            ITypeDefCacheProvider parent = TinyIoC.TinyIoCContainer.Current.Resolve<ITypeDefCacheProvider>();

            //cumrun property def for the run time property def uom string
            _cumRunTimePropDef = (parent as IItemPropertyDefCacheProvider).GetPropertyDef("COMP_READ", "CUM_RUN_TIME");

            //rollover property def for the rollover label
            _rolloverPropDef = (parent as IItemPropertyDefCacheProvider).GetPropertyDef("COMPRESSOR", "ROLLOVER");
            
        }

        #region ScreenController Overrides
        public override string ScreenTitle => ResMgr.GetString("Screen.CompressorReading", "Compressor Read");

        public override string ScreenConfig
        {
            get
            {
                // Control Ids are formed as type name plus property, e.g. COMP_READ_SUCT_PRESS,
                // and these Ids are what the layout maps and the handlers below switch on.
                // COMPRESSOR_STAGE_1 shows no extra stage pairs, and each higher stage map adds
                // the STGn pressure/temperature pair up to its number. The default map matches
                // stage 4 plus FUEL_VOL.
                return @"
<config>
<!-- input contol mappings-->
	<ControlMapGroup TypeName='COMP_READ'>
		<ControlMap Property='START_DATETIME' AllowChangeOnNewOnly='True' />
		<ControlMap Property='LAST_SERVICE' />
		<ControlMap Property='SERVICE_DUR' UIStyle='DurationAsNumeric' />
		<ControlMap Property='CUM_RUN_TIME' />
		<ControlMap Property='RUN_TIME' />
		<ControlMap Property='RPM' />
		<ControlMap Property='SUCT_PRESS' />
		<ControlMap Property='SUCT_TEMP' />
		<ControlMap Property='DISC_PRESS' />
		<ControlMap Property='DISC_TEMP' />
		<ControlMap Property='STG2_PRESS' />
		<ControlMap Property='STG2_TEMP' />
		<ControlMap Property='STG3_PRESS' />
		<ControlMap Property='STG3_TEMP' />
		<ControlMap Property='STG4_PRESS' />
		<ControlMap Property='STG4_TEMP' />
		<ControlMap Property='OIL_PRESS' />
		<ControlMap Property='OIL_TEMP' />
		<ControlMap Property='WATER_TEMP' />
		<ControlMap Property='SEAL_PRESS' />
		<ControlMap Property='FUEL_VOL' />
		<controlMap Property='LAST_UPDT_USER' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
		<controlMap Property='LAST_UPDT_DATE' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
	</ControlMapGroup>
	<TableLayoutMap Id='default'>
		<TableLayoutControl Id='COMP_READ_START_DATETIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_CUM_RUN_TIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_RUN_TIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_RPM' Column='0' />
		<TableLayoutControl Id='COMP_READ_SUCT_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_SUCT_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_DISC_PRESS' Column='0' />
		<TableLayoutControl Id='COMP_READ_DISC_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_STG2_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_STG2_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_STG3_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_STG3_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_STG4_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_STG4_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_OIL_TEMP' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_OIL_PRESS' Column='1' />
		<TableLayoutControl Id='COMP_READ_WATER_TEMP' Column='0' />
		<TableLayoutControl Id='COMP_READ_SEAL_PRESS' Column='1' />
		<TableLayoutControl Id='COMP_READ_FUEL_VOL' Column='0' />
		<TableLayoutControl Id='COMP_READ_LAST_UPDT_USER' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='COMP_READ_LAST_UPDT_DATE' Column='1' IsReadOnly='true' />
	</TableLayoutMap>
	<TableLayoutMap Id='COMPRESSOR_STAGE_1'>
		<TableLayoutControl Id='COMP_READ_START_DATETIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_CUM_RUN_TIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_RUN_TIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_RPM' Column='0' />
		<TableLayoutControl Id='COMP_READ_SUCT_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_SUCT_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_DISC_PRESS' Column='0' />
		<TableLayoutControl Id='COMP_READ_DISC_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_OIL_TEMP' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_OIL_PRESS' Column='1' />
		<TableLayoutControl Id='COMP_READ_WATER_TEMP' Column='0' />
		<TableLayoutControl Id='COMP_READ_SEAL_PRESS' Column='1' />
		<TableLayoutControl Id='COMP_READ_LAST_UPDT_USER' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='COMP_READ_LAST_UPDT_DATE' Column='1' IsReadOnly='true' />
	</TableLayoutMap>
	<TableLayoutMap Id='COMPRESSOR_STAGE_2'>
		<TableLayoutControl Id='COMP_READ_START_DATETIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_CUM_RUN_TIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_RUN_TIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_RPM' Column='0' />
		<TableLayoutControl Id='COMP_READ_SUCT_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_SUCT_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_DISC_PRESS' Column='0' />
		<TableLayoutControl Id='COMP_READ_DISC_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_STG2_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_STG2_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_OIL_TEMP' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_OIL_PRESS' Column='1' />
		<TableLayoutControl Id='COMP_READ_WATER_TEMP' Column='0' />
		<TableLayoutControl Id='COMP_READ_SEAL_PRESS' Column='1' />
		<TableLayoutControl Id='COMP_READ_LAST_UPDT_USER' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='COMP_READ_LAST_UPDT_DATE' Column='1' IsReadOnly='true' />
	</TableLayoutMap>
	<TableLayoutMap Id='COMPRESSOR_STAGE_3'>
		<TableLayoutControl Id='COMP_READ_START_DATETIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_CUM_RUN_TIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_RUN_TIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_RPM' Column='0' />
		<TableLayoutControl Id='COMP_READ_SUCT_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_SUCT_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_DISC_PRESS' Column='0' />
		<TableLayoutControl Id='COMP_READ_DISC_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_STG2_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_STG2_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_STG3_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_STG3_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_OIL_TEMP' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_OIL_PRESS' Column='1' />
		<TableLayoutControl Id='COMP_READ_WATER_TEMP' Column='0' />
		<TableLayoutControl Id='COMP_READ_SEAL_PRESS' Column='1' />
		<TableLayoutControl Id='COMP_READ_LAST_UPDT_USER' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='COMP_READ_LAST_UPDT_DATE' Column='1' IsReadOnly='true' />
	</TableLayoutMap>
	<TableLayoutMap Id='COMPRESSOR_STAGE_4'>
		<TableLayoutControl Id='COMP_READ_START_DATETIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_CUM_RUN_TIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_RUN_TIME' Column='0' />
		<TableLayoutControl Id='COMP_READ_RPM' Column='0' />
		<TableLayoutControl Id='COMP_READ_SUCT_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_SUCT_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_DISC_PRESS' Column='0' />
		<TableLayoutControl Id='COMP_READ_DISC_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_STG2_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_STG2_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_STG3_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_STG3_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_STG4_PRESS' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_STG4_TEMP' Column='1' />
		<TableLayoutControl Id='COMP_READ_OIL_TEMP' Column='0' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
		<TableLayoutControl Id='COMP_READ_OIL_PRESS' Column='1' />
		<TableLayoutControl Id='COMP_READ_WATER_TEMP' Column='0' />
		<TableLayoutControl Id='COMP_READ_SEAL_PRESS' Column='1' />
		<TableLayoutControl Id='COMP_READ_LAST_UPDT_USER' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='COMP_READ_LAST_UPDT_DATE' Column='1' IsReadOnly='true' />
	</TableLayoutMap>
</config>
			";
            }
        }

        protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {
            // The true argument and empty prefix are passed straight to CompReadColRef; the
            // calculator receives the run-time, cumulative, reset and start-date column names, the
            // item, and the names of the item's rollover, rollover-unit and cumulative-method
            // properties, followed by the RUN_TIME property definition.
            _colRef = new CompReadColRef(ScreenTable, true, string.Empty);
            //set up cumulative calculator object
            _cumCalc = new CumulativeCalculator("COMP_READ_RUN_TIME",
                                                    "COMP_READ_CUM_RUN_TIME",
                                                    "COMP_READ_RESET_RUN_TIME",
                                                    "COMP_READ_START_DATETIME",
                                                    Item,
                                                    "ROLLOVER",
                                                    "ROLLOVER_UOM",
                                                    "CUMULATIVE_M",
                                                    ItemTypeDefCache.GetPropertyDef("COMP_READ", "RUN_TIME"));
        }

        public override void BeforeLayoutConfigApplied(object sender, BeforeLayoutConfigAppliedArgs e)
        {
            // Adjusts only data context 0, and only when a layout map is supplied; the item
            // properties are read at CurrDate, not at any row's date.
            if (e.DataContext == 0 && e.LayoutMap != null)
            {
                //check if the compressor device has a seal pressure measurement
                bool? sealPressMeas = Item.GetPropertyBoolean("SEAL_PRESS_MEAS", CurrDate);
                // Falls back to "NONE" when the item has no CUMULATIVE_M value, which is treated
                // the same as an explicit "NONE" below.
                string cumulativeMeth = Item.GetPropertyCodeListValue("CUMULATIVE_M", CurrDate, "NONE");

                /*
                 if the item does not have SEAL_PRESS_MEAS or the value is false, hide the control for
                 COMP_READ_SEAL_PRESS
                 */

                foreach (ILayoutControl layoutControl in e.LayoutMap.Controls)
                {
                    switch (layoutControl.Id)
                    {
                        case "COMP_READ_SEAL_PRESS":
                            // The nullable value is passed straight through, so visibility follows
                            // the item's SEAL_PRESS_MEAS value at CurrDate.
                            layoutControl.IsVisible = sealPressMeas;
                            break;
                        case "COMP_READ_CUM_RUN_TIME":
                        case "COMP_READ_RESET_RUN_TIME":
                            // With no cumulative method both cumulative controls are hidden; for
                            // any other method their visibility is left as configured.
                            if (cumulativeMeth == "NONE")
                                layoutControl.IsVisible = false;
                            break;
                        case "COMP_READ_RUN_TIME":
                            // Only the "NONE" case changes the run time control, making it
                            // editable; other methods leave its read-only setting as it was.
                            if (cumulativeMeth == "NONE")
                            {
                                layoutControl.IsReadOnly = false;
                            }
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Fills defaults for a freshly added row: last service and duration first, then the
        /// cumulative calculation against the previous row.
        /// </summary>
        protected override void AfterNewData(object sender, AfterNewDataArgs e)
        {
            //fill last service if input control exists
            if (ControlMapManager.GetControlMap("COMP_READ_LAST_SERVICE").IsControlVisible(ControlTypesEnum.Input))
            {
                // Starts from the item's LAST_SERVICE at CurrDate and then takes the latest value
                // found in the table's current rows.
                DateTime? lastService = Item.GetPropertyDateTime("LAST_SERVICE", CurrDate);
                foreach (DataRow row in e.NewRow.Table.Rows)
                {
                    if (row.IsCurrent())
                    {
                        //COMP_READ last service if not null and greater than the last service from the item
                        DateTime? rowLastService = TypeConvertUtils.ToNullableDateTime(row[_colRef.last_service]);
                        // A row value wins when it is later, or whenever the running value is
                        // null. For example, with the item at 1 Mar and rows holding 15 Feb and 10
                        // Mar, the result is 10 Mar.
                        if ((rowLastService != null && rowLastService > lastService) || lastService == null)
                        {
                            lastService = rowLastService;
                        }
                    }
                }
                // Written before the duration is computed because _CalculateServiceDuration reads
                // the last-service column back from the row.
                CalcUtils.TrySetValue(e.NewRow, _colRef.last_service, lastService);

                _CalculateServiceDuration(e.NewRow);
            }

            // The method is looked up at the new row's start date. The previous row is the one
            // before it by the datetime column in ScreenView.
            if (_GetCumulativeMethod(e.NewRow) != "NONE")
            {
                _cumCalc.Calculate(e.NewRow, InputFormUtils.GetPreviousRow(ScreenView, e.NewRow, DatetimeColumnName));
            }
        }

        /// <summary>
        /// Adds the rollover check to the errors shown for a single row.
        /// </summary>
        protected override void BeforeShowRowValidationErrors(object sender, BeforeShowRowValidationErrorsArgs e)
        {
            RowErrorDescriptor cumDescriptor = _GetCumulativeDescriptor(e.Row);
            if (cumDescriptor != null)
            {
                e.AppendAdditionalDescriptor(cumDescriptor);
            }
        }

        /// <summary>
        /// Runs the same rollover check over the whole table, skipping rows that are not current.
        /// </summary>
        protected override void BeforeShowTableValidationErrors(object sender, BeforeShowTableValidationErrorsArgs e)
        {
            foreach (DataRow row in e.Table.Rows)
            {
                if (row.IsCurrent())
                {

                    RowErrorDescriptor cumDescriptor = _GetCumulativeDescriptor(row);
                    if (cumDescriptor != null)
                    {
                        e.AppendAdditionalDescriptor(cumDescriptor);
                    }
                }
            }

        }

        /// <summary>
        /// Returns null unless the row has a start date, a cumulative method other than "NONE", and
        /// both a rollover and a cumulative run time. Otherwise it returns an error on the
        /// cumulative column only when cumulative is strictly greater. For example, a rollover of
        /// 100000 with a cumulative of 100500 gives an error, while 100000 does not.
        /// </summary>
        private RowErrorDescriptor _GetCumulativeDescriptor(DataRow row)
        {
            RowErrorDescriptor descriptor = null;
            string cumMethod = _GetCumulativeMethod(row);
            DateTime? rowDate = row.GetNullableDateTime(_colRef.start_datetime);
            if (rowDate != null && cumMethod != "NONE")
            {
                // Rollover and its unit are read at the row's own date, so a change to the item's
                // rollover applies only to rows dated after it.
                decimal? rollover = Item.GetPropertyDecimal("ROLLOVER", rowDate.Value);
                string rolloverUom = Item.GetPropertyCodeListValue("ROLLOVER_UOM", rowDate.Value);
                // With no rollover unit the raw value is compared as is; otherwise it is converted
                // into the cumulative run time property's unit so both sides share a unit.
                if (!string.IsNullOrEmpty(rolloverUom))
                {
                    rollover = UnitConverterCache.Convert(rolloverUom, _cumRunTimePropDef.Uom, rollover);
                }
                decimal? cumRunTime = row.GetNullableDecimal(_colRef.cum_run_time);
                if(rollover != null && cumRunTime != null)
                {
                    if (cumRunTime > rollover)
                    {
                        // The format's first placeholder gets the cumulative run time label, the
                        // second the rollover label.
                        string msg = string.Format(ResMgr.GetString("Screen.CompressorReading.CumulativeGTRollover_2", "{0} is greater than compressor's {1}."), _cumRunTimePropDef.Label, _rolloverPropDef.Label);
                        descriptor = new RowErrorDescriptor(row, _colRef.cum_run_time, ValidationLevel.Error, msg);
                    }
                }
            }
            return descriptor;
        }

        /// <summary>
        /// Recomputes dependent values after an edit: date or last-service changes redo the service
        /// duration, and run-time edits redo the cumulative pair.
        /// </summary>
        protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
        {
            try
            {
                switch (e.ColumnName)
                {
                    case "COMP_READ_START_DATETIME":
                    case "COMP_READ_LAST_SERVICE":
                        _CalculateServiceDuration(e.Row);
                        break;
                    case "COMP_READ_RUN_TIME":
                    case "COMP_READ_CUM_RUN_TIME":
                        if (_GetCumulativeMethod(e.Row) != "NONE")
                        {
                            // The edited column name is passed as a third argument, unlike the
                            // call in AfterNewData.
                            _cumCalc.Calculate(e.Row, InputFormUtils.GetPreviousRow(ScreenView, e.Row, DatetimeColumnName), e.ColumnName);
                        }
                        break;
                }
            }
            catch (Exception ex2)
            {
                // Any exception from the recalculation is shown as a status message rather than
                // propagated to the caller.
                RaiseStatusMessage(ex2);
            }
        }

        /// <summary>
        /// Stores the seconds between the row's last service and its start date. For example, last
        /// service 1 Jan 00:00 and start 3 Jan 12:00 gives 216000.
        /// </summary>
        private void _CalculateServiceDuration(DataRow row)
        {
            if (row != null)
            {
                DateTime? rowDateTime = TypeConvertUtils.ToNullableDateTime(row[_colRef.start_datetime]);
                DateTime? lastService = TypeConvertUtils.ToNullableDateTime(row[_colRef.last_service]);
                decimal? serviceDur = null;
                if (rowDateTime != null && lastService != null)
                {
                    // A last service on or before the row date is used directly; a later one is
                    // replaced by the item's LAST_SERVICE as of the row date.
                    if (lastService <= rowDateTime)
                    {
                        TimeSpan diff = rowDateTime.Value.Subtract(lastService.Value);
                        serviceDur = TypeConvertUtils.ToNullableDecimal(diff.TotalSeconds);
                    }
                    //if the last service is greater than the row date, use the last service from the item
                    else
                    {
                        lastService = Item.GetPropertyDateTime("LAST_SERVICE", rowDateTime.Value);
                        // If the item has no LAST_SERVICE at that date, this comparison with null
                        // is false and the duration stays null.
                        if (lastService <= rowDateTime)
                        {
                            TimeSpan diff = rowDateTime.Value.Subtract(lastService.Value);
                            serviceDur = TypeConvertUtils.ToNullableDecimal(diff.TotalSeconds);
                        }
                    }
                }

                // Written even when null, so a missing date clears any previously stored duration.
                CalcUtils.TrySetValue(row, _colRef.service_dur, _def.ServiceDur, serviceDur);
            }
        }

        private string _GetCumulativeMethod(DataRow row)
        {
            string cumulativeMeth = "NONE";
            // The as-cast turns DBNull or a non-date value into null, which makes the method
            // "NONE" for rows without a start date.
            DateTime? rowDate = row["COMP_READ_START_DATETIME"] as DateTime?;
            if (rowDate != null)
            {
                cumulativeMeth = Item.GetPropertyCodeListValue("CUMULATIVE_M", rowDate.Value, "NONE");
            }

            return cumulativeMeth;
        }

        /// <summary>
        /// Sets the display units once data has loaded: hours for both run time fields and "d" for
        /// the service duration.
        /// </summary>
        protected override void AfterGetDataCompleted(object sender, AfterGetDataCompletedArgs e)
        {
            SetScreenUom("COMP_READ_RUN_TIME", "h");
            SetScreenUom("COMP_READ_CUM_RUN_TIME", "h");
            SetScreenUom("COMP_READ_SERVICE_DUR", "d");
        }


        #endregion
    }
}
