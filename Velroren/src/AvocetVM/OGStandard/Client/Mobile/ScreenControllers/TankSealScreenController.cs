/*
 * Drives a mobile input screen for seal records. The constructor turns the SEAL_POINT_TYPE code
 * list into a code-to-text lookup. After data loads, that lookup filters the item's own seal-point
 * codes into the SEAL_POINT picker. During editing and fix-up, the end time is kept one second
 * after the start when the transaction's change interval is FIXED. A SEAL_OFF value can also be
 * filled from the latest earlier row at the same seal point. Before saving, new rows get a fixed
 * ticket number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Velroren.AvocetVM.Client.Mobile;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.OGStandard.Client.Utilities;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    public sealed class TankSealScreenController : SingleTransInputScreenController
    {
        /// <summary>
        /// Maps each SEAL_POINT_TYPE code to its display text. It is filled once per controller and
        /// used to decide which item codes may appear in the picker.
        /// </summary>
        private readonly Dictionary<string, string> _sealPointLookup;

        public TankSealScreenController(string screenId) : base(screenId)
        {
            var codeList = CodeListCache.GetCodeList("SEAL_POINT_TYPE");
            _sealPointLookup = CodeListCache.GetCodeTextLookup(codeList);
        }

        #region Overrides

        public override String ScreenConfig
        {
            get
            {
                // The layout names each control as SEAL_ plus the mapped property. These are the
                // same names the handlers below read as row columns.
                return @"
<config>
<!-- input contol mappings-->
	<ControlMapGroup TypeName='SEAL'>
		<ControlMap Property='SEAL_OFF' />
		<ControlMap Property='SEAL_POINT' UIStyle='AsComboBox' />
		<ControlMap Property='SEAL_ON' />
		<ControlMap Property='COMMENTS' UIStyle='TextMultiline' Width='304' height='96' />
	</ControlMapGroup>
	<TableLayoutMap Id='default'>
		<TableLayoutControl Id='SEAL_SEAL_POINT' Column='0' />
		<TableLayoutControl Id='SEAL_SEAL_OFF' Column='0' />
		<TableLayoutControl Id='SEAL_SEAL_ON' Column='0' />
		<TableLayoutControl Id='SEAL_COMMENTS' Column='0' />
	</TableLayoutMap>
</config>
			";
            }
        }

        #endregion Overrides

        #region Overrides

        /// <summary>
        /// Builds the picker from the seal-point property definitions. Each definition's code-list
        /// value on the item at CurrDate is added as a code/text pair, but only when it is
        /// non-empty and found in the lookup. The current record's SEAL_SEAL_POINT is passed as the
        /// selected value. If the control map or the formatter is missing, the picker is left as it
        /// was.
        /// </summary>
        protected override void AfterGetDataCompleted(object sender, AfterGetDataCompletedArgs e)
        {
            var currentRow = this.GetCurrentRecord();
            var sealPointValue = currentRow?.GetString("SEAL_SEAL_POINT");
            var controlMap = this.ControlMapManager["SEAL_SEAL_POINT"];
            if (controlMap == null) return;

            var sealCodes = OGStandardUtils.GetTankSealPointPropertyDefs();

            var dataSource = new List<KeyValuePair<object, string>>();
            foreach (var code in sealCodes)
            {
                var value = this.Item.GetPropertyCodeListValue(code.Name, this.CurrDate);
                string text;
                if (!string.IsNullOrEmpty(value) && _sealPointLookup.TryGetValue(value, out text))
                {
                    dataSource.Add(new KeyValuePair<object, string>(value, text));
                }
            }

            var controlFormatter = this.Screen?.GetControlFormatter<Android.Views.View>();
            if (controlFormatter == null) return;
            controlFormatter.SetPickerValues(controlMap, this.Screen, dataSource, sealPointValue);
        }

        protected override void OnFixupData(object sender, OnFixupDataArgs e)
        {
            // Outside FIXED intervals, end times are left as entered.
            if (this.TransactionDef.ChangeInterval == "FIXED")
            {
                foreach (DataRow dataRow in this.ScreenTable.Rows)
                {
                    if (dataRow.IsEditRow())
                    {
                        var sealStartDateTime = dataRow.GetNullableDateTime("SEAL_START_DATETIME");
                        var sealEndDateTime = dataRow.GetNullableDateTime("SEAL_END_DATETIME");
                        // A row with no start time is kept too, so the AddSeconds below only
                        // runs when the start has a value.
                        if (sealStartDateTime == null || (sealEndDateTime != null && sealEndDateTime > sealStartDateTime))
                        {
                            continue;
                        }

                        // An end that is missing or not after the start becomes start plus one
                        // second. For example, start 08:00:00 with end 08:00:00 gives end
                        // 08:00:01.
                        sealEndDateTime = sealStartDateTime.Value.AddSeconds(1);
                        dataRow.TrySetValue("SEAL_END_DATETIME", sealEndDateTime);
                    }
                }
            }
        }

        protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
        {
            var row = e.Row;
            switch (e.ColumnName)
            {
                case "SEAL_SEAL_POINT":
                    {
                        // A SEAL_OFF value the user already entered is never overwritten.
                        var sealOff = row.GetString("SEAL_SEAL_OFF");
                        if (string.IsNullOrEmpty(sealOff))
                        {
                            var startDateTime = row.GetNullableDateTime("SEAL_START_DATETIME");
                            var sealPoint = row.GetString("SEAL_SEAL_POINT");
                            if (startDateTime != null && !string.IsNullOrEmpty(sealPoint))
                            {
                                string newSealOff = null;
                                // Walks the view in order and stops at the first row whose start
                                // is at or after this row's start, so the loop assumes ascending
                                // start order. Among the earlier rows at the same seal point, the
                                // last one's SEAL_ON wins. Example: A sealed S1 at 08:00 and S2 at
                                // 09:00, with the current row at 10:00, gives S2.
                                foreach (DataRowView rowView in this.ScreenView)
                                {
                                    var tempDateTime = rowView.Row.GetNullableDateTime("SEAL_START_DATETIME");
                                    if (tempDateTime != null)
                                    {
                                        if (tempDateTime >= startDateTime)
                                        {
                                            break;
                                        }

                                        var tempSealPoint = rowView.Row.GetString("SEAL_SEAL_POINT");
                                        if (sealPoint == tempSealPoint)
                                        {
                                            newSealOff = rowView.Row.GetString("SEAL_SEAL_ON");
                                        }
                                    }
                                }

                                if (!string.IsNullOrEmpty(newSealOff))
                                {
                                    // Set on the row, from which the controls are refreshed after
                                    // this handler, and on the control so it shows the value.
                                    row.TrySetValue("SEAL_SEAL_OFF", newSealOff);
                                    this.Screen.GetInputControlManager().SetValue("SEAL_SEAL_OFF", newSealOff);
                                }
                            }
                        }

                        break;
                    }

                case "SEAL_START_DATETIME":
                    {
                        if (this.TransactionDef.ChangeInterval == "FIXED")
                        {
                            // A null start leaves the end time untouched.
                            var startDateTime = e.Row["SEAL_START_DATETIME"].ToNullableDateTime();
                            if (startDateTime != null)
                            {
                                var endDateTime = startDateTime.Value.AddSeconds(1);
                                e.Row["SEAL_END_DATETIME"] = endDateTime;
                            }
                        }

                        break;
                    }
            }
        }

        protected override void BeforeSave(object sender, BeforeSaveArgs e)
        {
            // Only the column name is read from the column references. Added rows get the fixed
            // ticket value, while modified rows keep theirs. The base runs afterwards so it sees
            // the filled column.
            var sealColRef = new SealColRef(this.ScreenTable, true, string.Empty);
            foreach (DataRow dataRow in this.ScreenTable.Rows)
            {
                if (dataRow.RowState == DataRowState.Added)
                {
                    dataRow.TrySetValue(sealColRef.ticket_no.ColumnName, "NON-TICKET SEAL");
                }
            }

            base.BeforeSave(sender, e);
        }

        #endregion Overrides
    }
}
