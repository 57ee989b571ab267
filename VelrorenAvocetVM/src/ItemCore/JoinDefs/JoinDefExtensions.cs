using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections;

using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
    /// <summary>
    /// Extension methods for <see cref="IEnumerable{TransactionJoinDefBase}"/>.
    /// </summary>
    public static class JoinDefExtensions
    {
        /// <summary>
        /// Returns a collection of joindefs that are marked to be saved - <see cref="TransactionJoinDefBase.CanSave"/>
        /// </summary>
        /// <param name="joinDefs">A collection of joindefs to filter</param>
        /// <returns>A collection of joindefs that can be saved</returns>
        public static IEnumerable<TransactionJoinDefBase> GetSaveJoinDefs(this IEnumerable<TransactionJoinDefBase> joinDefs)
        {
            // The filter is lazy: CanSave is read when the result is enumerated, not when this is
            // called.
            return joinDefs.Where((item) => item.CanSave);
        }

        /// <summary>
        /// Returns ordinals that are part of the join and are to be included if CanSave = false.
        /// </summary>
        /// <param name="joinDef">Join definition to extend</param>
        /// <param name="table">Table containing transaction data</param>
        /// <returns>A collection of integers that represent ordinals to stay in the table</returns>
        public static List<int> GetJoinDefOrdinals(this TransactionJoinDefBase joinDef, DataTable table)
        {
            List<int> ordinals = new List<int>();
            foreach (DataColumn column in table.Columns)
            {
                // Include prefixed columns as well as DATETIME column (in case prefix is removed)
                if (column.ColumnName.StartsWith(joinDef.GetFullPrefix()) || column.ColumnName.Equals("START_DATETIME"))
                {
                    ordinals.Add(column.Ordinal);
                }
            }

            return ordinals;
        }

        /// <summary>
        /// Gets a column name that corresponds to the property of the join def.
        /// </summary>
        /// <param name="joinDef">Join definition to extend</param>
        /// <param name="propertyName">Property name that corresponds to the column</param>
        /// <returns>String value</returns>
        public static string GetColumnName(this TransactionJoinDefBase joinDef, string propertyName)
        {
            string columnName;
            // With the transaction name removed, the column is Prefix plus property name;
            // otherwise the extended name from ItemPropertyKey sits between prefix and property.
            if (joinDef.IsTransactionNameRemovedResolved)
            {
                columnName = joinDef.Prefix + propertyName;
            }
            else
            {
                columnName = joinDef.Prefix + Velroren.AvocetVM.Utilities.ItemPropertyKey.GetExtendedName(joinDef.TransactionType, propertyName);
            }

            return columnName;
        }

        /// <summary>
        /// Gets the equivilant of the joindefs prefix.  This includes TransactionType if IsTransactionNameRemovedResolved is false
        /// </summary>
        /// <param name="joinDef">Join definition to extend</param>
        /// <returns>String value</returns>
        public static string GetFullPrefix(this TransactionJoinDefBase joinDef)
        {
            string prefix;
            if (joinDef.IsTransactionNameRemovedResolved)
            {
                prefix = joinDef.Prefix;
            }
            else
            {
                // For Prefix "A_" and TransactionType "WELL" this gives "A_WELL_", matching the
                // lead that ModifyColumnNamesForExport strips when the transaction name is
                // removed.
                prefix = joinDef.Prefix + joinDef.TransactionType + "_";
            }

            return prefix;
        }
    }
}
