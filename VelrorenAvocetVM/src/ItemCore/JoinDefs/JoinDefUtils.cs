using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
    /// <summary>
    /// Some post-LINQ expression utilities for joined transactions
    /// </summary>
    public class JoinDefUtils
    {
        private static readonly Type _refType = typeof(TransactionJoinDefBase);

        private JoinDefUtils()
        {
        }

        /// <summary>
        /// Modify column names for output based on join def settings (e.g. prefix).
        /// </summary>
        /// <param name="table"></param>
        /// <param name="joinDef"></param>
        public static void ModifyColumnNamesForExport(TransactionJoinDefBase joinDef, DataTable table)
        {
            // With no ordinals given, every column in the table is processed, in ordinal order.
            int[] ordinals = new int[table.Columns.Count];
            for (int i = 0; i < ordinals.Length; i++)
            {
                ordinals[i] = i;
            }

            _ModifyColumnNamesForExport(joinDef, table, ordinals);
        }

        /// <summary>
        /// Modify column names for output based on join def settings (e.g. prefix._.
        /// </summary>
        /// <param name="joinDef"></param>
        /// <param name="table"></param>
        /// <param name="ordinals"></param>
        public static void ModifyColumnNamesForExport(TransactionJoinDefBase joinDef, DataTable table, int[] ordinals)
        {
            _ModifyColumnNamesForExport(joinDef, table, ordinals);
        }

        private static void _ModifyColumnNamesForExport(TransactionJoinDefBase joinDef, DataTable table, int[] ordinals)
        {
            // Nothing is renamed when there is no prefix and the transaction name is kept, so such
            // a table passes through unchanged.
            if (joinDef.Prefix != string.Empty || joinDef.IsTransactionNameRemovedResolved)
            {
                foreach (int ordinal in ordinals)
                {
                    DataColumn column = table.Columns[ordinal];
                    // The first rename stores the column's name in ExtendedProperties; later calls
                    // keep that first value, which lets ModifyColumnNamesForWriter restore it.
                    string originalColumnName = column.ExtendedProperties["OriginalColumnName"] as string;

                    if (string.IsNullOrEmpty(originalColumnName)) // save original column name
                    {
                        originalColumnName = column.ColumnName;
                        column.ExtendedProperties["OriginalColumnName"] = originalColumnName;
                    }

                    string modifiedColumnName = null;
                    if (joinDef.IsTransactionNameRemovedResolved)
                    {
                        // With the transaction name removed, a column "WELL_DEPTH" for
                        // TransactionType "WELL" and Prefix "A_" becomes "A_DEPTH"; a column
                        // without that lead gets only the prefix.
                        string transactionColumnPrefix = joinDef.TransactionType + "_";
                        if (originalColumnName.StartsWith(transactionColumnPrefix))
                        {
                            modifiedColumnName = joinDef.Prefix + originalColumnName.Substring(transactionColumnPrefix.Length);
                        }
                        else
                        {
                            modifiedColumnName = joinDef.Prefix + originalColumnName;
                        }
                    }
                    else
                    {
                        // A column that already starts with the prefix is left alone, so calling
                        // this twice does not give "A_A_DEPTH".
                        if (column.ColumnName.StartsWith(joinDef.Prefix)) // already set (set by writer for export)
                        {
                            modifiedColumnName = column.ColumnName;
                        }
                        else
                        {
                            modifiedColumnName = joinDef.Prefix + column.ColumnName; // tack a prefix in the column name
                        }
                    }

                    // The name is assigned only when it differs, which avoids setting a column to
                    // the name it already has.
                    if (modifiedColumnName != null && !string.Equals(modifiedColumnName, column.ColumnName))
                    {
                        column.ColumnName = modifiedColumnName;
                    }
                }
            }
        }

        /// <summary>
        /// Modify column names for writing based on join def settings (e.g. prefix).
        /// </summary>
        /// <param name="joinDef"></param>
        /// <param name="table"></param>
        /// <returns>The ordinals of the columns restored to their original names.</returns>
        public static int[] ModifyColumnNamesForWriter(TransactionJoinDefBase joinDef, DataTable table)
        {
            List<int> writerOrdinals = new List<int>();

            if (joinDef.Prefix != string.Empty || joinDef.IsTransactionNameRemovedResolved)
            {
                foreach (DataColumn column in table.Columns)
                {
                    // With an empty prefix every column qualifies; otherwise only columns carrying
                    // the prefix are restored.
                    if (string.Equals(joinDef.Prefix, string.Empty) || column.ColumnName.StartsWith(joinDef.Prefix))
                    {
                        string originalColumnName = column.ExtendedProperties["OriginalColumnName"] as string;
                        // Only columns whose stored original name differs from the current one are
                        // restored and reported, so the returned ordinals can be passed back to
                        // ModifyColumnNamesForExport to reapply the names.
                        if (!string.IsNullOrEmpty(originalColumnName) && !string.Equals(column.ColumnName, originalColumnName))
                        {
                            column.ColumnName = originalColumnName;
                            writerOrdinals.Add(column.Ordinal);
                        }
                    }
                }
            }

            return writerOrdinals.ToArray();
        }

        /// <summary>
        /// Conver an XML node to a TransactionJoinDef object.  Must derive from <see cref="TransactionJoinDefBase"/>.
        /// </summary>
        /// <param name="node">XML node with valid definition</param>
        /// <returns>Valid object definition if successful</returns>
        public static TransactionJoinDefBase ToJoinDef(XElement node)
        {
            string nodeName = node.Name.ToString();

            // The element name picks the type by replacing the base class name in its full name,
            // so "LinkJoinDef" maps to LinkJoinDef in the same namespace; Type.GetType returns
            // null for a name with no matching type there.
            Type targetType = Type.GetType(_refType.FullName.Replace(_refType.Name, nodeName));

            TransactionJoinDefBase valueMap = null;
            XmlSerializer serializer = new XmlSerializer(targetType);
            using (XmlReader reader = node.CreateReader())
            {
                // The cast yields null if the deserialized object does not derive from
                // TransactionJoinDefBase.
                valueMap = serializer.Deserialize(reader) as TransactionJoinDefBase;
            }

            return valueMap;
        }

        /// <summary>
        /// Get join defs to save
        /// </summary>
        /// <param name="joinDefs"></param>
        /// <returns></returns>
        public static IEnumerable<TransactionJoinDefBase> GetSaveJoinDefs(params TransactionJoinDefBase[] joinDefs)
        {
            IEnumerable<TransactionJoinDefBase> items;
            // A null params array gives an empty sequence instead of an exception from the
            // extension method.
            if (joinDefs == null)
            {
                items = Enumerable.Empty<TransactionJoinDefBase>();
            }
            else
            {
                items = joinDefs.GetSaveJoinDefs();
            }

            return items;
        }
    }
}
