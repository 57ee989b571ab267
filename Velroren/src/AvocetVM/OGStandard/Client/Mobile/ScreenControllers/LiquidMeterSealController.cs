using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
	/// <summary>
	/// Screen controller for meter seals: fills the seal-point picker from the meter's configured
	/// points, carries the previous seal number forward, and tags new seals.
	/// </summary>
	public class LiquidMeterSealController : SingleTransInputScreenController
	{
		public LiquidMeterSealController(string screenId)
			: base(screenId)
		{
		}
		
		public override string ScreenConfig
		{
			get
			{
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

		public override string ScreenTitle
		{
			get
			{
				return ResMgr.GetString("Screen.LiquidMeterSeal", "Liquid Meter Seal");
			}
		}

        protected override void AfterGetDataCompleted(object sender, AfterGetDataCompletedArgs e)
        {
            //populate the dropdown
            DataRow currentRow = this.GetCurrentRecord();
            
            string selectedPointName = currentRow != null ?
                currentRow.GetString("SEAL_SEAL_POINT") :
                null;

            ControlMap pointCtrlMap = this.ControlMapManager["SEAL_SEAL_POINT"];
            if (pointCtrlMap == null)
                return;

            // Only points with a value on the meter at the current date and a matching
            // SEAL_POINT_TYPE code text are offered; others are silently dropped.
            Dictionary<string, string> codeTexts = CodeListCache.GetCodeTextLookup(CodeListCache.GetCodeList("SEAL_POINT_TYPE"));
            List<ItemPropertyDef> meterSealPoints = GetMeterSealPointPropertyDefs();

            List<KeyValuePair<object, string>> gatheredPoints = new List<KeyValuePair<object, string>>();

            foreach (ItemPropertyDef propertyDef in meterSealPoints)
            {
                string value = Item.GetPropertyCodeListValue(propertyDef.Name, this.CurrDate, null);
                string text;
                if (!string.IsNullOrEmpty(value))
                    if (codeTexts.TryGetValue(value, out text))
                        gatheredPoints.Add(new KeyValuePair<object, string>(value, text));
            }

            // The row's current point is passed as the selected value so it stays chosen when the
            // picker is refilled.
            this.Screen?.GetControlFormatter<Android.Views.View>()?.SetPickerValues(pointCtrlMap, this.Screen, gatheredPoints, selectedPointName);
        }

		protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
		{
			/*
			 * try to set the off condition of the previous seal
			 * but only if this row was an add of a new seal, and the old seal off was not already set
			 */
			var changedRow = e.Row;
			if (e.ColumnName == "SEAL_SEAL_POINT" &&
				string.IsNullOrEmpty(changedRow.GetString("SEAL_SEAL_OFF")))
			{
				// all rows will have a start time, we know this row doesnt already, 
				// because of the if clause that precedes this
				DateTime? changedStart = changedRow.GetNullableDateTime("SEAL_START_DATETIME");
				string changedPointName = changedRow.GetString("SEAL_SEAL_POINT");

				// user probibly just changed the point type of an existing seal, we shouldnt try to guess
				// the previous seal which it might overwrite
				if (changedStart.HasValue && !string.IsNullOrEmpty(changedPointName))
				{
					string foundBefore = null;

					// we need the most recent time that this point type was sealed on
					// and chose the off timestamp from that seal
					foreach (DataRowView referenceItem in this.ScreenView)
					{
						DateTime? referenceStart = referenceItem.Row.GetNullableDateTime("SEAL_START_DATETIME");
						if (referenceStart.HasValue)
						{
							if (referenceStart >= changedStart)
								break;

							string referencePointName = referenceItem.Row.GetString("SEAL_SEAL_POINT");

							if (changedPointName == referencePointName)
								foundBefore = referenceItem.Row.GetString("SEAL_SEAL_ON");
						}
					}

					// The off seal is only filled in when an earlier seal of the same point
					// recorded an on number; on the row, from which the controls are refreshed
					// after this handler, and on the control so it shows the value.
					if (!string.IsNullOrEmpty(foundBefore))
					{
						changedRow.TrySetValue("SEAL_SEAL_OFF", foundBefore);
						this.Screen.GetInputControlManager().SetValue("SEAL_SEAL_OFF", foundBefore);
					}
				}
			}
		}

		public static List<ItemPropertyDef> GetMeterSealPointPropertyDefs()
		{
			List<ItemPropertyDef> defs = new List<ItemPropertyDef>();
			List<ItemPropertyDef> allMeterDefs = ItemTypeDefCache.GetPropertyDefsOrdered("LIQUID_METER");
			// Matches any property name containing SEAL_POINT_ followed by digits, for example
			// SEAL_POINT_1 or SEAL_POINT_12, kept in the cached definition order.
			Regex pointMatcher = new Regex("SEAL_POINT_[0-9]+", RegexOptions.Compiled);

			foreach (ItemPropertyDef def in allMeterDefs)
				if (pointMatcher.IsMatch(def.Name))
					defs.Add(def);

			return defs;
		}

		protected override void BeforeSave(object sender, BeforeSaveArgs e)
		{
			SealColRef sealcr = new SealColRef(ScreenTable, true, "");

			// Only rows added in this session are tagged as not tied to a ticket; existing rows
			// keep their ticket number.
			foreach (DataRow row in ScreenTable.Rows)
				if (row.RowState == DataRowState.Added)
					row.TrySetValue(sealcr.ticket_no.ColumnName, "NON-TICKET SEAL");

			// The tag is set before the base save so it is stored with the rows.
			base.BeforeSave(sender, e);
		}
	}
}
