/*
 * Copies the GOR, WGR and CGR values of the completion linked to a liquid meter, as of a given
 * date, into a meter read row.
 */
using System;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.OGStandard.Client.Screens.LiquidMeter
{
    using DataRow = System.Data.DataRow;
    public static class LiquidMeterReadUtils
    {
        /// <summary>
        /// Inserts the linked completion's WGR, CGR, and GOR data in to the row
        /// </summary>
        /// <remarks>
        /// This method updates the row. It doesn't accept the changes.
        /// </remarks>
        public static void DefaultTransactionDataFromItem(Item liquidMeter, DataRow row,
            MtrReadColRef colRef, LiquidMeterDef meterDef, DateTime asOf,
            SerializableDictionary<DateTime, Item> linkedCompletionItems = null)
        {
            // Keeps the last key, in enumeration order, that is not after asOf. With no such key
            // or no dictionary, completionItem stays null.
            Item completionItem = null;
            if (linkedCompletionItems != null)
            {
                foreach (DateTime date in linkedCompletionItems.Keys)
                {
                    if (date <= asOf)
                    {
                        completionItem = linkedCompletionItems[date];
                    }
                }
            }

            // A null completion makes all three values null, so each of the three columns is set
            // to DBNull.
            decimal? gor = completionItem?.GetPropertyDecimal("GOR", asOf);
            row[colRef.gor] = gor.HasValue ? (object)gor.Value : DBNull.Value;
            decimal? wgr = completionItem?.GetPropertyDecimal("WGR", asOf);
            row[colRef.wgr] = wgr.HasValue ? (object)wgr.Value : DBNull.Value;
            decimal? cgr = completionItem?.GetPropertyDecimal("CGR", asOf);
            row[colRef.cgr] = cgr.HasValue ? (object)cgr.Value : DBNull.Value;
        }
    }
}
