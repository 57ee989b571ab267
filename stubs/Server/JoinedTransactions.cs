// Replacement of the app's server, for running and testing the app here: the joined table of a
// multi-transaction screen. Its rows are the rows of the screen's primary transaction type with,
// beside them, the rows of the other joined types of the same item and start time; each column is
// named as the client's join definition names it (prefix, type, property: WH__WELL_READ_FLOW_TIME),
// and ROW_ID, START_DATETIME and PERIOD are the primary row's. A save splits the client's changes
// of that table back into one change table per transaction type.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Velroren.AvocetVM.ItemCore.JoinDefs;

namespace AvocetMobile.Server
{
    public static class JoinedTransactions
    {
        static readonly string[] JoinColumns = { "ROW_ID", "START_DATETIME", "PERIOD" };

        /// <summary>Columns every transaction row carries; a joined row with values in these alone holds no data of its type.</summary>
        static readonly HashSet<string> StandardProperties = new HashSet<string>
        {
            "ROW_ID", "VERSION", "ITEM_ID", "START_DATETIME", "END_DATETIME", "PERIOD", "EVENT_TYPE", "ROW_STATUS",
            "CREATE_SOURCE", "UPDATE_SOURCE", "LAST_UPDT_USER", "LAST_UPDT_DATE", "DB_ID"
        };

        /// <summary>
        /// The join definitions of a multi-transaction screen, by its controller (the prefixes its
        /// column references read); null for a single-transaction screen.
        /// </summary>
        public static TransactionJoinDefBase[] JoinDefs(string controllerType, string transactionType, string itemId)
        {
            switch (controllerType.Substring(controllerType.LastIndexOf('.') + 1))
            {
                case "WellReadDowntimeScreenController":
                    return new TransactionJoinDefBase[]
                    {
                        new PrimaryJoinDef("WH__", transactionType, false) { ItemId = itemId },
                        new SiblingJoinDef("DT__", "DOWNTIME", false) { ItemId = itemId },
                        new SiblingJoinDef("COM__", "COMMENT", false) { ItemId = itemId }
                    };
                default:
                    return null;
            }
        }

        /// <summary>What the join definition puts before a property name (WH__WELL_READ_).</summary>
        public static string ColumnPrefix(TransactionJoinDefBase joinDef)
        {
            return joinDef.IsTransactionNameRemovedResolved ? joinDef.Prefix : joinDef.Prefix + joinDef.TransactionType + "_";
        }

        /// <summary>The joined rows of an item whose primary START_DATETIME lies in [from, to).</summary>
        public static DataTable Join(DataStore store, TransactionJoinDefBase[] joinDefs, string itemId, DateTime from, DateTime to)
        {
            var primary = joinDefs[0];
            var joined = store.SelectTransactions(primary.TransactionType, itemId, from, to, ColumnPrefix(primary));
            foreach (var name in JoinColumns)
            {
                var source = joined.Columns[primary.GetColumnName(name)];
                joined.Columns.Add(name, source.DataType);
                foreach (DataRow row in joined.Rows)
                {
                    row[name] = row[source];
                }
            }
            foreach (var joinDef in joinDefs.Skip(1))
            {
                var rows = store.SelectTransactions(joinDef.TransactionType, itemId, from, to, ColumnPrefix(joinDef));
                foreach (DataColumn column in rows.Columns)
                {
                    joined.Columns.Add(column.ColumnName, column.DataType);
                }
                var start = joinDef.GetColumnName("START_DATETIME");
                foreach (DataRow row in joined.Rows)
                {
                    var match = rows.Rows.Cast<DataRow>().FirstOrDefault(r => Equals(r[start], row["START_DATETIME"]));
                    foreach (DataColumn column in rows.Columns)
                    {
                        row[column.ColumnName] = match == null ? DBNull.Value : match[column];
                    }
                }
            }
            joined.TableName = primary.TransactionType;
            joined.AcceptChanges();
            return joined;
        }

        /// <summary>
        /// The changes of one joined type, columns named as the client's join definition names
        /// them. A joined row is stored once it holds a value of its type beyond the standard
        /// columns and yes/no flags (the screen fills those on every new row); the primary row
        /// always is.
        /// </summary>
        public static DataTable Split(DataTable changes, TransactionJoinDefBase joinDef, bool isPrimary)
        {
            var prefix = ColumnPrefix(joinDef);
            var columns = changes.Columns.Cast<DataColumn>().Where(c => c.ColumnName.StartsWith(prefix, StringComparison.Ordinal)).ToList();
            var table = new DataTable(joinDef.TransactionType);
            foreach (var column in columns)
            {
                table.Columns.Add(column.ColumnName, column.DataType);
            }
            var rowId = joinDef.GetColumnName("ROW_ID");
            foreach (DataRow change in changes.Rows)
            {
                bool had = change.RowState != DataRowState.Added && (isPrimary || HasData(change, columns, prefix, DataRowVersion.Original));
                bool has = change.RowState != DataRowState.Deleted && (isPrimary || HasData(change, columns, prefix, DataRowVersion.Current));
                if (!had && !has)
                {
                    continue;
                }
                var row = table.NewRow();
                foreach (var column in columns)
                {
                    row[column.ColumnName] = change[column, had ? DataRowVersion.Original : DataRowVersion.Current];
                }
                table.Rows.Add(row);
                if (!had)
                {
                    continue;
                }
                row.AcceptChanges();
                if (!has)
                {
                    row.Delete();
                }
                else if (change.RowState == DataRowState.Modified)
                {
                    foreach (var column in columns)
                    {
                        row[column.ColumnName] = change[column, DataRowVersion.Current];
                    }
                }
            }
            return table;
        }

        static bool HasData(DataRow row, IEnumerable<DataColumn> columns, string prefix, DataRowVersion version)
        {
            return columns.Any(c => c.DataType != typeof(bool) && !StandardProperties.Contains(c.ColumnName.Substring(prefix.Length))
                && row[c, version] != DBNull.Value);
        }
    }
}
