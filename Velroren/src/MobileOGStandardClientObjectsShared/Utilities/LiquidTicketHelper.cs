using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.ItemCore;
using MobileClientObjectsShared.Utilities;

namespace MobileOGStandardClientObjectsShared.Utilities
{
    public static class LiquidTicketHelper
    {
        public static bool TryGetTicketNumber(DataTable table, TicketColRef ticketColRef, NavigationParams navigationParams, Item item, DateTime asOfDate, DateTime navigationDate, out string ticketNumber)
        {
            ticketNumber = string.Empty;
            // When auto-generation is off, this returns false with an empty ticket number, so the
            // caller keeps its own value.
            if (ControlMapHelper.GetAutoGenerateAttribute(navigationParams, ticketColRef.ticket_no.PropertyDef.Name))
            {
                ticketNumber = _AutoGenerateTicketNumber(table, ticketColRef, item, asOfDate, navigationDate);
                return true;
            }
            return false;
        }

        private static string _AutoGenerateTicketNumber(DataTable table, TicketColRef ticketColRef, Item item, DateTime asOfDate, DateTime navigationDate)
        {
            string itemName = item.GetNameSafe(asOfDate);
            string iNum = _GetNextIncrementNumber(table, ticketColRef, navigationDate, itemName).ToString("D3", CultureInfo.InvariantCulture);
            // The date comes from the navigation day. Invariant culture gives an English
            // month abbreviation, and removing the slashes leaves two-digit day, three-letter
            // month and four-digit year with no separators.
            string dateStr = navigationDate.Date.ToString("dd/MMM/yyyy", CultureInfo.InvariantCulture).Replace("/", string.Empty);
            // Item "Well A" with counter 4 yields "Well A-TK004-" followed by the date string.
            return string.Format("{0}-TK{1}-{2}", itemName, iNum, dateStr);
        }

        private static int _GetNextIncrementNumber(DataTable table, TicketColRef ticketColRef, DateTime navigationDate, string itemName)
        {
            List<int> numList = new List<int>();
            int num = 0;

            foreach (DataRow r in table.Rows)
            {
                string ticketNo = r.GetString(ticketColRef.ticket_no.ColumnName);
                // Only rows where IsCurrent is true count toward the counter.
                if (r.IsCurrent())
                {
                    var ticketDate = r.GetNullableDateTime(ticketColRef.start_datetime.ColumnName)?.Date;
                    var asOfDate = navigationDate.Date;
                    if (ticketDate == asOfDate && !string.IsNullOrEmpty(ticketNo) && Regex.IsMatch(ticketNo, @"[A-Za-z0-9\s-_]+\-TK([0-9]{3})+\-[A-Za-z0-9]+"))
                    {
                        // Removing everything up to "-TK" turns "Well A-TK004-05Mar2024" into
                        // "004-05Mar2024". The first piece after the split, "004", parses to 4.
                        ticketNo = Regex.Replace(ticketNo, @"[A-Za-z0-9\s-_]+\-TK", string.Empty);
                        var ticketValues = ticketNo.Split('-');

                        if (ticketValues.Length > 0 && int.TryParse(ticketValues[0], out int ticketNumber))
                        {
                            numList.Add(ticketNumber);
                        }
                    }
                }
            }

            // With no matching rows the counter starts at 1. Rows from other days are ignored, so
            // numbering restarts for each day. Past 999, the D3 format prints more digits, e.g.
            // 1000.
            num = numList.Count > 0 ? numList.Max() : 0;
            num += 1;

            return num;

        }
    }
}
