/*
 * Builds the named parameter set for launching a report from the calling screen's name/value
 * pairs, falling back to the navigation parameters when the screen supplies nothing. Dates are
 * resolved first: `AS_OF_DATE`, then a `FROM_DATETIME`/`TO_DATETIME` range. Item id and name
 * follow, and the configured time-zone type comes last. `ITEM_NAME` reads `AS_OF_DATE`, so the
 * date section must run before the item section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Screens.Reports
{
    public class ReportsLaunchUtils
    {
        public static SerializableDictionary<string, object> PopulateReportParams(NavigationParams navigationParams, List<NameValuePair> screenData)
        {
            var rptParams = new SerializableDictionary<string, object>();

            #region Datetime params

            // If the report passed as part of the query config has param 'AS_OF_DATE',
            // pass in the value from the calling screen
            try
            {
                // `First` throws when no "AsOfDate" pair exists, and the cast throws when its
                // value is not a `DateTime`. Either case drops into the catch, which tries the
                // first column of a "CurrentRow" `DataRow` and then the selected date. A failing
                // cast on that row is not caught here and leaves the method.
                var screenParam = screenData.First(nvp => nvp.Key == "AsOfDate");
                rptParams["AS_OF_DATE"] = (DateTime)screenParam.Value;
            }
            catch (Exception)
            {
                NameValuePair targetItemRow = screenData.FirstOrDefault(nvp => nvp.Key == "CurrentRow");
                if (targetItemRow != null && targetItemRow.Value != null &&
                    targetItemRow.Value is System.Data.DataRow)
                {
                    System.Data.DataRow currentRow = targetItemRow.Value as System.Data.DataRow;
                    rptParams["AS_OF_DATE"] = (DateTime)currentRow[0];
                }
                else
                {
                    rptParams["AS_OF_DATE"] = navigationParams.SelectedDate;
                }
            }

            try
            {
                NameValuePair screenParam = screenData.FirstOrDefault(nvp => nvp.Key == "Rows");
                if (screenParam != null && screenParam.Value != null && screenParam.Value is IEnumerable<System.Data.DataRow> && (screenParam.Value as IEnumerable<System.Data.DataRow>).HasValues())
                {
                    // Rows are ordered by their first column. `FROM` is the earliest value, and
                    // `TO` is one day after the latest, so rows for day 1 and day 3 give `FROM`
                    // day 1 and `TO` day 4. Without rows, the range is the selected date plus one
                    // day.
                    List<System.Data.DataRow> orderedDataRows = (screenParam.Value as IEnumerable<System.Data.DataRow>).OrderBy(row => row[0]).ToList();
                    rptParams["FROM_DATETIME"] = orderedDataRows.First()[0];
                    rptParams["TO_DATETIME"] = ((DateTime)orderedDataRows.Last()[0]).AddDays(1);
                }
                else
                {
                    rptParams["FROM_DATETIME"] = navigationParams.SelectedDate;
                    rptParams["TO_DATETIME"] = navigationParams.SelectedDate.AddDays(1);
                }
            }
            catch (Exception)
            {
                // `AS_OF_DATE` always holds a `DateTime` by this point, so a failure above falls
                // back to a one-day range starting at that date.
                if (rptParams.ContainsKey("AS_OF_DATE"))
                {
                    object objAsOfDate = rptParams["AS_OF_DATE"];
                    if (objAsOfDate is DateTime)
                    {
                        DateTime asOfDate = (DateTime)objAsOfDate;
                        rptParams["FROM_DATETIME"] = asOfDate;
                        rptParams["TO_DATETIME"] = asOfDate.AddDays(1);
                    }
                }
            }
            #endregion
            #region Item params
            // An explicit "ItemId" pair wins over the first item selection.
            var itemIdparam = screenData.FirstOrDefault(nvp => nvp.Key == "ItemId");
            if (itemIdparam != null)
            {
                rptParams["ITEM_ID"] = itemIdparam.Value;
            }
            else if (navigationParams.ItemSelections != null && navigationParams.ItemSelections.HasValues())
            {
                rptParams["ITEM_ID"] = navigationParams.ItemSelections[0].ItemId;
            }

            var itemIdsparam = screenData.FirstOrDefault(nvp => nvp.Key == "ItemIds");
            if (itemIdsparam != null)
            {
                List<string> targetItemIds = itemIdsparam.Value as List<string>;
                // A list of more than one id replaces the single `ITEM_ID` with the whole list; a
                // one-element list leaves the scalar value in place.
                if (targetItemIds != null && targetItemIds.Count > 1)
                {
                    rptParams["ITEM_ID"] = targetItemIds;
                }
            }
            var itemsParam = screenData.FirstOrDefault(nvp => nvp.Key == "Items");
            if (itemsParam != null)
            {
                IEnumerable<ItemCore.Item> targetItems = itemsParam.Value as IEnumerable<ItemCore.Item>;
                if (targetItems != null && targetItems.Any())
                {
                    ItemCore.Item targetItem = targetItems.First();

                    // The name of only the first item is used, resolved as of the `AS_OF_DATE`
                    // chosen above.
                    rptParams["ITEM_NAME"] = targetItem.GetNameSafe((DateTime)rptParams["AS_OF_DATE"]);
                }
            }
            #endregion

            //Adding DateTime TimeZoneInfo  which is used to display proper DateTime in Reports
            string timeZone = Velroren.AvocetVM.Config.ConfigCache.GetDateTimeType(DataConfig.AppId);
            // `TIME_ZONE_INFO` is added only when the config lookup returns a non-null value, so
            // report code must handle its absence.
            if (timeZone != null)
            {
                rptParams["TIME_ZONE_INFO"] = timeZone;
            }

            return rptParams;
        }
    }
}
