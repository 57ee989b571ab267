/*
 * Works out how a gas meter reading row is prefilled and how its screen controls are shown, from
 * the meter's code-list method properties read at a given date. DefaultTransactionDataFromItem
 * copies meter configuration values into a DataRow, then sets GOR, WGR and CGR from the linked
 * completion that applies at that date. GetLinkedCompletionItem and UpdateGasRatios do a similar
 * lookup and write as separate steps, with column names given as strings. SetControlVisibility is
 * applied one control at a time and only changes controls whose mapped property has the MTR_READ
 * datatype.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;

namespace Velroren.AvocetVM.OGStandard.Client.Screens.Gas
{
    public static class GasMeterReadUtils
    {
        public static void DefaultTransactionDataFromItem(Item gasMeter, DataRow row, MtrReadColRef colRef, GasMeterDef meterDef, DateTime asOf, SerializableDictionary<DateTime, Item> linkedCompletionItems = null, bool forceSetValues = true)
        {
            // No default is given for the measurement and volume methods, so they stay null when
            // unset and none of the configuration branches below match; density falls back to
            // NONE.
            var measMethod = gasMeter.GetPropertyCodeListValue(meterDef.Type.Name, asOf, null);
            var gasVolMethod = gasMeter.GetPropertyCodeListValue(meterDef.GasVolM.Name, asOf, null);
            var dgMeth = gasMeter.GetPropertyCodeListValue(meterDef.GasDensM.Name, asOf, "NONE");

            var meterRowDef = new MtrReadDef("MTR_READ");

            // With forceSetValues false the configuration columns are left as they are and only
            // the ratio columns below are written.
            if(forceSetValues)
            {
                // ORIFICE and the DE-with-CHART case are exclusive, so a row gets either plate and
                // pipe sizes or a coefficient, never both; the coefficient defaults to 1.0 when
                // the meter has none.
                if (measMethod == "ORIFICE")
                {
                    row[(int)colRef.plate_size] = gasMeter.GetPropertyDecimal("PLATE_SIZE", asOf).ToDbFriendly();
                    row[(int)colRef.pipe_size] = gasMeter.GetPropertyDecimal("PIPE_SIZE", asOf).ToDbFriendly();
                }

                else if (measMethod == "DE" && gasVolMethod == "CHART")
                {
                    row[(int)colRef.coefficient] = gasMeter.GetPropertyDecimal("COEFFICIENT", asOf, 1.0M).ToDbFriendly();
                }

                // Flowing gas density is copied only for the three methods that also make
                // FLW_GAS_DENS visible and editable in SetControlVisibility.
                if (dgMeth == "MANUAL_FLW" || dgMeth == "MANUAL" || dgMeth == "GRAVITY")
                {
                    row[(int)colRef.flw_gas_dens] = gasMeter.GetPropertyDecimal("FLW_GAS_DENS", asOf).ToDbFriendly();
                }
            }

            //set up up gas ratio defaults if this was at a completion
            Item linkedCompletionItem = null;
            // Keeps the item of the last key in enumeration order whose date is on or before asOf;
            // with keys at days 1, 60 and 150 and asOf at day 100, that is the day 60 item,
            // provided keys enumerate in ascending order.
            if(linkedCompletionItems != null)
            {
                foreach (var changeDateTime in linkedCompletionItems.Keys)
                {
                    if (changeDateTime <= asOf)
                    {
                        linkedCompletionItem = linkedCompletionItems[changeDateTime];
                    }
                }              
            }

            // When no completion applies, linkedCompletionItem is null and the null-conditional
            // passes null as each ratio value.
            row.TrySetValue((int)colRef.gor, meterRowDef.Gor, linkedCompletionItem?.GetPropertyDecimal("GOR", asOf));
            row.TrySetValue((int)colRef.wgr, meterRowDef.Wgr, linkedCompletionItem?.GetPropertyDecimal("WGR", asOf));
            row.TrySetValue((int)colRef.cgr, meterRowDef.Cgr, linkedCompletionItem?.GetPropertyDecimal("CGR", asOf));
        }

        public static void SetControlVisibility(ILayoutControl control, Item item, GasMeterDef meterDef, DateTime currDate, ControlMapManager mapMgr)
        {
            // Get flow property methods
            var measMethod = item.GetPropertyCodeListValue(meterDef.Type.Name, currDate, "DE");
            var gasDensMethod = item.GetPropertyCodeListValue(meterDef.GasDensM.Name, currDate, "NONE");
            var gasEgyMethod = item.GetPropertyCodeListValue(meterDef.GasEgyM.Name, currDate, "NONE");
            var gasMassMethod = item.GetPropertyCodeListValue(meterDef.GasMassM.Name, currDate, "NONE");
            var gasVolMethod = item.GetPropertyCodeListValue(meterDef.GasVolM.Name, currDate, "NONE");
            var pressReadMethod = item.GetPropertyCodeListValue(meterDef.PressReadM.Name, currDate, "NONE");
            // Only its presence matters: METER_FACTOR is shown when the meter has any value for
            // it.
            decimal? mtrFactor = item.GetPropertyDecimal(meterDef.MtrFactor.Name, currDate);

            // get control map
            var controlMap = mapMgr.GetControlMap(control.Id);

            // bail out now if this control does not map to the combo cube or is not an MTR_READ property
            if (controlMap?.PropDef == null || controlMap.PropDef.Datatype != "MTR_READ")
            {
                return;
            }

            var property = controlMap.PropDef.Name;

            // adjust visibilites of mtr_read properties that were defined in the DEF but need to be hidden
            switch (property)
            {
                // PRESS is only ever made read-only; nothing in this method sets it back to
                // editable.
                case "PRESS":
                    if (pressReadMethod == "AVG_ROOT_A" || pressReadMethod == "AVG_ROOT_G" || pressReadMethod == "LINEAR_PCT")
                    {
                        control.IsReadOnly = true;
                    }
                    break;
                case "DIFF_PRESS":
                    // Differential pressure applies to the ORIFICE, VCONE_PTUBE, VCONE_TPLATE and
                    // WAFER_CONE types or a CHART volume method; the same group gates DIFF_ROOT
                    // and DIFF_PCT.
                    control.IsVisible = measMethod == "ORIFICE" || measMethod == "VCONE_PTUBE" || measMethod == "VCONE_TPLATE" || measMethod == "WAFER_CONE" || gasVolMethod == "CHART";
                    if (pressReadMethod == "AVG_ROOT_A" || pressReadMethod == "AVG_ROOT_G" || pressReadMethod == "LINEAR_PCT")
                    {
                        control.IsReadOnly = true;
                    }
                    break;
                // The root and percent fields take over from PRESS and DIFF_PRESS: with AVG_ROOT_G
                // on an ORIFICE meter, PRESS and DIFF_PRESS become read-only while STAT_ROOT and
                // DIFF_ROOT are shown and editable.
                case "STAT_ROOT":
                    control.IsVisible = pressReadMethod == "AVG_ROOT_A" || pressReadMethod == "AVG_ROOT_G";
                    control.IsReadOnly = false;
                    break;
                case "DIFF_ROOT":
                    control.IsVisible = (measMethod == "ORIFICE" || measMethod == "VCONE_PTUBE" || measMethod == "VCONE_TPLATE" || measMethod == "WAFER_CONE" || gasVolMethod == "CHART") && (pressReadMethod == "AVG_ROOT_A" || pressReadMethod == "AVG_ROOT_G");
                    control.IsReadOnly = false;
                    break;
                case "STAT_PCT":
                    control.IsVisible = pressReadMethod == "LINEAR_PCT";
                    control.IsReadOnly = false;
                    break;
                case "DIFF_PCT":
                    control.IsVisible = (measMethod == "ORIFICE" || measMethod == "VCONE_PTUBE" || measMethod == "VCONE_TPLATE" || measMethod == "WAFER_CONE" || gasVolMethod == "CHART") && pressReadMethod == "LINEAR_PCT";
                    control.IsReadOnly = false;
                    break;
                case "CUM_MASS":
                    control.IsVisible = gasMassMethod == "CUMULATIVE";
                    control.IsReadOnly = false;
                    break;
                case "CUM_GAS_VOL":
                    control.IsVisible = gasVolMethod == "CUMULATIVE" || gasVolMethod == "CUMULATIVE_FLW";
                    control.IsReadOnly = false;
                    break;
                case "CUM_GAS_EGY":
                    control.IsVisible = gasEgyMethod == "CUMULATIVE";
                    control.IsReadOnly = false;
                    break;
                case "PULSE_COUNT":
                    control.IsVisible = gasVolMethod == "AGA7";
                    control.IsReadOnly = false;
                    break;
                case "IND_GAS_MASS":
                    control.IsVisible = (gasMassMethod == "MANUAL" || gasMassMethod == "CUMULATIVE");
                    control.IsReadOnly = false;
                    break;
                case "IND_GAS_VOL":
                    // Indicated volume is shown for the manual, cumulative and chart methods, but
                    // is read-only for CUMULATIVE and CUMULATIVE_FLW.
                    control.IsVisible = gasVolMethod == "MANUAL" || gasVolMethod == "CUMULATIVE" || gasVolMethod == "CUMULATIVE_FLW" || gasVolMethod == "MANUAL_FLW" || gasVolMethod == "MANUAL_MTR" || gasVolMethod == "CHART";
                    control.IsReadOnly = gasVolMethod == "CUMULATIVE" || gasVolMethod == "CUMULATIVE_FLW";
                    break;
                case "IND_GAS_EGY":
                    control.IsVisible = gasEgyMethod != "NONE";
                    control.IsReadOnly = gasEgyMethod != "MANUAL";
                    break;
                // Cases that set only IsVisible leave IsReadOnly at whatever value the control
                // already had.
                case "GAS_MASS":
                    control.IsVisible = gasMassMethod != "NONE";
                    break;
                case "GAS_VOL":
                case "OVRD_GAS_VOL":
                    control.IsVisible = gasVolMethod != "NONE";
                    break;
                case "GAS_ENERGY":
                    control.IsVisible = gasEgyMethod != "NONE";
                    break;
                case "GAS_DENS":
                    control.IsVisible = gasDensMethod != "NONE";
                    // Density is visible for any method but NONE and editable only for MANUAL and
                    // MANUAL_STD.
                    control.IsReadOnly = gasDensMethod != "MANUAL" && gasDensMethod != "MANUAL_STD";
                    break;
                case "FLW_GAS_VOL":
                    // FLW_GAS_VOL here and KFACTOR below are shown only for their one method, and
                    // whenever shown they are read-only.
                    control.IsVisible = gasVolMethod == "CHART";
                    control.IsReadOnly = gasVolMethod == "CHART";
                    break;
                case "FLW_GAS_DENS":
                    control.IsVisible = gasDensMethod == "MANUAL_FLW" || gasDensMethod == "GRAVITY" || gasDensMethod == "MANUAL";
                    control.IsReadOnly = gasDensMethod != "MANUAL_FLW" && gasDensMethod != "MANUAL" && gasDensMethod != "GRAVITY";
                    break;
                case "PLATE_SIZE":
                case "PIPE_SIZE":
                    control.IsVisible = measMethod == "ORIFICE" || measMethod == "VCONE_PTUBE" || measMethod == "VCONE_TPLATE" || measMethod == "WAFER_CONE";
                    break;
                case "COEFFICIENT":
                    control.IsVisible = measMethod == "DE" && gasVolMethod == "CHART";
                    control.IsReadOnly = false;
                    break;
                case "METER_FACTOR":
                    control.IsVisible = mtrFactor != null;
                    break;
                case "KFACTOR":
                    control.IsVisible = gasVolMethod == "AGA7";
                    control.IsReadOnly = gasVolMethod == "AGA7";
                    break;
                // Other MTR_READ properties keep their current visibility and read-only state.
                default:
                    break;
            }
        }

        public static void UpdateGasRatios(DateTime? asOfDateTime, DataRow row, string GORColName, string WGRColName, string CGRColName, Item completion, string mtrReadDef)
        {
            // The row definition name is passed in here, whereas DefaultTransactionDataFromItem
            // always uses MTR_READ.
            var meterRowDef = new MtrReadDef(mtrReadDef);
            // A null date becomes DateTime's default value, its minimum, so the ratios are read at
            // the earliest possible date.
            var asOf = asOfDateTime ?? new DateTime();

            // A null completion yields null for each ratio.
            var gor = completion?.GetPropertyDecimal("GOR", asOf);
            row.TrySetValue(GORColName, meterRowDef.Gor, gor);

            var wgr = completion?.GetPropertyDecimal("WGR", asOf);
            row.TrySetValue(WGRColName, meterRowDef.Wgr, wgr);

            var cgr = completion?.GetPropertyDecimal("CGR", asOf);
            row.TrySetValue(CGRColName, meterRowDef.Cgr, cgr);
        }

        public static Item GetLinkedCompletionItem(SerializableDictionary<DateTime, Item> linkedCompletionItems, DateTime? asOfDateTime)
        {
            // Returns a new empty Item rather than null when nothing matches, so callers always
            // get an object.
            var currItem = new Item();
            if (linkedCompletionItems != null)
            {
                foreach (var changeDateTime in linkedCompletionItems.Keys)
                {
                    // The lifted comparison with a null asOfDateTime is false for every key, so a
                    // null date also returns the empty Item; otherwise the last qualifying key in
                    // enumeration order wins, as in DefaultTransactionDataFromItem.
                    if (changeDateTime <= asOfDateTime)
                    {
                        currItem = linkedCompletionItems[changeDateTime];
                    }
                }
            }

            return currItem;
        }
    }
}
