// Replacement of the app's server, for running and testing the app here: the liquid ticket
// screen's table. Its rows are the tank's TICKET rows (TICKET_ columns) with, beside each, the
// SEAL row sealed with that ticket (SEAL_ columns, joined by the seal's TICKET_ROW_ID) and the
// name and type of each item the ticket refers to (PURCH_ITEM_ID_NAME, PURCH_ITEM_ID_TYPE), as the
// screen's controller reads them. A save stores the seal part of the changed rows as SEAL rows.
using System;
using System.Data;
using System.Linq;
using Velroren.AvocetVM.ItemCore.JoinDefs;

namespace AvocetMobile.Server
{
    public static class TicketSeals
    {
        const string SealType = "SEAL";
        const string SealPrefix = "SEAL_";
        const string TicketPrefix = "TICKET_";

        /// <summary>The ticket's references to other items (companies, tanks).</summary>
        static readonly string[] References = { "XFER_ITEM_ID", "TRANSP_ITEM_ID", "GATHER_ITEM_ID", "PURCH_ITEM_ID" };

        static readonly string[] SealValues = { "SEAL_SEAL_POINT", "SEAL_SEAL_OFF", "SEAL_SEAL_ON" };

        public static bool IsTicketScreen(string controllerType)
        {
            return controllerType.EndsWith(".LiquidTicketScreenController", StringComparison.Ordinal);
        }

        /// <summary>Adds the seal and reference columns to the item's ticket rows.</summary>
        public static void Join(DataStore store, DataTable tickets, string itemId)
        {
            var seals = store.SelectTransactions(SealType, itemId, DateTime.MinValue, DateTime.MaxValue, SealPrefix);
            foreach (DataColumn column in seals.Columns)
            {
                tickets.Columns.Add(column.ColumnName, column.DataType);
            }
            foreach (var reference in References)
            {
                tickets.Columns.Add(reference + "_NAME", typeof(string));
                tickets.Columns.Add(reference + "_TYPE", typeof(string));
            }
            foreach (DataRow ticket in tickets.Rows)
            {
                var seal = seals.Rows.Cast<DataRow>().FirstOrDefault(s => Equals(s[SealPrefix + "TICKET_ROW_ID"], ticket[TicketPrefix + "ROW_ID"]));
                foreach (DataColumn column in seals.Columns)
                {
                    ticket[column.ColumnName] = seal == null ? DBNull.Value : seal[column];
                }
                foreach (var reference in References)
                {
                    if (ticket[TicketPrefix + reference] is string id && store.Items.TryGetValue(id, out var referred))
                    {
                        ticket[reference + "_NAME"] = referred.ValueAt("NAME", (DateTime)ticket[TicketPrefix + "START_DATETIME"]) ?? id;
                        ticket[reference + "_TYPE"] = referred.Type;
                    }
                }
            }
            tickets.AcceptChanges();
        }

        /// <summary>
        /// Stores the seal of each changed ticket row: a new seal gets its own id and the ticket's
        /// times, id and number; a changed one is updated, one whose values were cleared deleted.
        /// </summary>
        public static void SaveSeals(DataStore store, DataTable changes, string itemId, string user)
        {
            if (!changes.Columns.Contains(SealPrefix + "ROW_ID"))
            {
                return;
            }
            foreach (DataRow change in changes.Rows)
            {
                if (change.RowState == DataRowState.Deleted || change[SealPrefix + "ROW_ID"] != DBNull.Value
                    || SealValues.All(c => change[c] == DBNull.Value))
                {
                    continue;
                }
                change[SealPrefix + "ROW_ID"] = Guid.NewGuid().ToString("N");
                change[SealPrefix + "START_DATETIME"] = change[TicketPrefix + "START_DATETIME"];
                change[SealPrefix + "END_DATETIME"] = change[TicketPrefix + "END_DATETIME"];
                change[SealPrefix + "TICKET_ROW_ID"] = change[TicketPrefix + "ROW_ID"];
                change[SealPrefix + "TICKET_NO"] = change[TicketPrefix + "TICKET_NO"];
            }
            var seals = JoinedTransactions.Split(changes, new SiblingJoinDef(string.Empty, SealType, false), false);
            store.ApplyChanges(SealType, itemId, seals, SealPrefix, user);
        }
    }
}
