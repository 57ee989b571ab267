/*
 * Extension methods for reading and writing DataRow and DataTable values through short calls. Most
 * TrySetValue overloads, the typed getters, IsCurrent, GetValueDictionary and the
 * AddStandardColumnValues forms hand their work to CalcUtils, TypeConvertUtils, DataSetUtils and
 * TransactionHelper. The decimal-with-limits and bool setters, GetStringValueList and the float
 * and double range checks do their work here. The two setters written here return true only when
 * they actually wrote a new value to the cell.
 */
using System;
using System.Data;

using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Calculation;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Utilities
{
    public static class DataExtensionMethods
    {
        /// <summary>
        /// Detaches the table from its owning DataSet; a table with no DataSet is left as it is, so
        /// repeating the call does nothing.
        /// </summary>
        public static void RemoveFromDataSet(this DataTable table)
        {
            if (table.DataSet != null)
                table.DataSet.Tables.Remove(table);
        }

        public static bool TrySetValue(this DataRow row, int columnOrdinal, DateTime? newValue)
        {
            return CalcUtils.TrySetValue(row, columnOrdinal, newValue);
        }

        /// <summary>
        /// Obsolete with error set to true, so any call that binds to this overload fails to
        /// compile; the message points callers to the form that takes an ItemPropertyDef.
        /// </summary>
        [Obsolete("Use TrySetValue(column, propDef, newValue)", true)]
        public static bool TrySetValue(this DataRow row, int columnOrdinal, decimal? newValue)
        {
            return CalcUtils.TrySetValue(row, columnOrdinal, newValue);
        }

        public static bool TrySetValue(this DataRow row, int columnOrdinal, ItemPropertyDef propDef, decimal? newValue)
        {
            return CalcUtils.TrySetValue(row, columnOrdinal, propDef, newValue);
        }

        public static bool TrySetValue(this DataRow row, int columnOrdinal, string newValue)
        {
            return CalcUtils.TrySetValue(row, columnOrdinal, newValue);
        }

        public static bool TrySetValue(this DataRow row, string column, DateTime? newValue)
        {
            return CalcUtils.TrySetValue(row, column, newValue);
        }

        /// <summary>
        /// As with the ordinal form above, binding to this overload is a compile-time error.
        /// </summary>
        [Obsolete("Use TrySetValue(column, propDef, newValue)", true)]
        public static bool TrySetValue(this DataRow row, string column, decimal? newValue)
        {
            return CalcUtils.TrySetValue(row, column, newValue);
        }

        public static bool TrySetValue(this DataRow row, string column, ItemPropertyDef propDef, decimal? newValue)
        {
            return CalcUtils.TrySetValue(row, column, propDef, newValue);
        }

        public static bool TrySetValue(this DataRow row, string column, string newValue)
        {
            return CalcUtils.TrySetValue(row, column, newValue);
        }

        public static bool TrySetValue(this DataRow row, string column, DateTime atTime, string type, string property, UnitValue newValue)
        {
            // The property definition is looked up by type and property name through
            // ItemTypeDefCache on every call; the next overload takes the definition directly.
            return CalcUtils.TrySetValue(row, column, atTime, ItemTypeDefCache.GetPropertyDef(type, property), newValue);
        }

        public static bool TrySetValue(this DataRow row, string column, DateTime atTime, ItemPropertyDef propDef, UnitValue newValue)
        {
            return CalcUtils.TrySetValue(row, column, atTime, propDef, newValue);
        }

        /// <summary>
        /// Dispatches on the exact static type T. Only decimal? uses propDef, while DateTime? and
        /// string ignore it. Any other T, including plain decimal or DateTime, matches no branch
        /// and returns false without touching the row. For example, TrySetValue&lt;decimal&gt;(row,
        /// "x", def, 5m) returns false.
        /// </summary>
        public static bool TrySetValue<T>(this DataRow row, string columnName, ItemPropertyDef propDef, T newValue)
        {
            // The cast to object lets one null test cover both reference types and nullables with
            // no value, because an empty nullable boxes to null. In either case the cell is
            // cleared through TrySetNull.
            if ((object)newValue == null)
            {
                return CalcUtils.TrySetNull(row, columnName);
            }
            if (typeof(T) == typeof(decimal?))
            {
                return CalcUtils.TrySetValue(row, columnName, propDef, newValue as decimal?);
            }
            else if (typeof(T) == typeof(DateTime?))
            {
                return CalcUtils.TrySetValue(row, columnName, newValue as DateTime?);
            }
            else if (typeof(T) == typeof(string))
            {
                return CalcUtils.TrySetValue(row, columnName, newValue as string);
            }
            return false;
        }

        //// GetValue - i.e. unadjusted convert value

        public static bool IsCurrent(this DataRow row)
        {
            // Whether a row counts as current is decided entirely by DataSetUtils.IsCurrentRow;
            // GetStringValueList applies the same test.
            return DataSetUtils.IsCurrentRow(row);
        }

        /// <summary>
        /// Gets specified row value as a string
        /// </summary>
        public static string GetString(this DataRow row, int columnOrdinal, DataRowVersion version = DataRowVersion.Default)
        {
            // Asking for a version the row does not hold, such as Original on a newly added row,
            // makes the DataRow indexer throw. Pass Default unless the row state is known.
            return TypeConvertUtils.ToString(row[columnOrdinal, version]);
        }

        /// <summary>
        /// Gets specified row value as a string
        /// </summary>
        public static string GetString(this DataRow row, string column, DataRowVersion version = DataRowVersion.Default)
        {
            return TypeConvertUtils.ToString(row[column, version]);
        }

        /// <summary>
        /// Gets specified row value as decimal? - almost nullable decimal - if not convertible to decimal returns null, handles nulls.
        /// </summary>
        public static decimal? GetNullableDecimal(this DataRow row, int columnOrdinal, DataRowVersion version = DataRowVersion.Default)
        {
            return TypeConvertUtils.ToNullableDecimal(row[columnOrdinal, version]);
        }

        /// <summary>
        /// Gets specified row value as decimal? - almost nullable decimal - if not convertible to decimal returns null, handles nulls.
        /// </summary>
        public static decimal? GetNullableDecimal(this DataRow row, string column, DataRowVersion version = DataRowVersion.Default)
        {
            return TypeConvertUtils.ToNullableDecimal(row[column, version]);
        }

        /// <summary>
        /// Gets specified row value as DateTime? - almost nullable DateTime - if not convertible to DateTime returns null, handles nulls.
        /// </summary>
        public static DateTime? GetNullableDateTime(this DataRow row, int columnOrdinal, DataRowVersion version = DataRowVersion.Default)
        {
            return TypeConvertUtils.ToNullableDateTime(row[columnOrdinal, version]);
        }

        /// <summary>
        /// Gets specified row value as DateTime? - almost nullable DateTime - if not convertible to DateTime returns null, handles nulls.
        /// </summary>
        public static DateTime? GetNullableDateTime(this DataRow row, string column, DataRowVersion version = DataRowVersion.Default)
        {
            return TypeConvertUtils.ToNullableDateTime(row[column, version]);
        }

        /// <summary>
        /// Gets specified row value as bool? - almost nullable bool - if not convertible to bool returns null, handles nulls.
        /// </summary>
        public static bool? GetNullableBool(this DataRow row, int columnOrdinal, DataRowVersion version = DataRowVersion.Default)
        {
            return TypeConvertUtils.ToNullableBool(row[columnOrdinal, version]);
        }

        /// <summary>
        /// Gets specified row value as bool? - almost nullable bool - if not convertible to bool returns null, handles nulls.
        /// </summary>
        public static bool? GetNullableBool(this DataRow row, string column, DataRowVersion version = DataRowVersion.Default)
        {
            return TypeConvertUtils.ToNullableBool(row[column, version]);
        }

        /// <summary>
        /// Gets specified row value as int? - almost nullable int - if not convertible to int returns null, handles nulls.
        /// </summary>
        public static int? GetNullableInt(this DataRow row, string column)
        {
            // Unlike the other getters, this one has no version parameter and reads the default
            // version.
            return TypeConvertUtils.ToNullableInt(row[column]);
        }

        // GetValue - i.e. unadjusted convert value

        //// SetValue - will any other extensions: DateTime, decimal, string

        public static bool TrySetValue(this DataRow row, string column, decimal? newValue, int decimals, int length, string propLabel)
        {
            bool rtn = false;
            // The stored cell is read as decimal?, so the change test below compares numbers
            // rather than the raw stored object.
            decimal? curval = TypeConvertUtils.ToNullableDecimal(row[column]);
            decimal? setValue = null;

            if (newValue != null)
            {
                // Rounds to the given number of decimal places, with midpoints going away from
                // zero, before the limit check. The check therefore sees the value that will be
                // stored.
                setValue = MathUtils.Round(newValue, decimals, MathUtils.MidpointRounding.AwayFromZero);
                decimal absval = Math.Abs(setValue.Value);

                // The limit allows length minus decimals digits before the point. For length 5 and
                // decimals 2 the limit is 10^3 = 1000. So 999.994 rounds to 999.99 and passes,
                // while 999.995 rounds to 1000.00 and throws BadInputException.
                decimal maxValue = Convert.ToDecimal(Math.Pow(10, length - decimals));
                if (absval >= maxValue)
                {
                    throw new BadInputException(ResMgr.GetStringFormat("Error.DeciamlValueOutOfLimits", "The {0} for {1} is out of bounds of limits ({2},{3})", setValue, propLabel, length, decimals));
                }
            }

            // Writes only when the rounded value differs from the stored one. A null newValue
            // clears a non-null cell to DBNull, and the method returns true exactly when a write
            // happened.
            if (curval != setValue)
            {
                if (setValue != null)
                    row[column] = setValue;
                else
                    row[column] = DBNull.Value;

                rtn = true;
            }

            return rtn;
        }

        /// <summary>
        /// Stores the flag as its text, "True" or "False", rather than as a bool. The stored value
        /// is read with "as string" and compared to Convert.ToString(newValue), so the method
        /// writes and returns true only when the two texts differ.
        /// </summary>
        public static bool TrySetValue(this DataRow row, string columnName, bool? newValue)
        {
            bool rtn = false;

            if (row[columnName] as string != Convert.ToString(newValue))
            {
                if (newValue != null)
                    row[columnName] = newValue.ToString();
                else
                    row[columnName] = DBNull.Value;

                rtn = true;
            }

            return rtn;
        }

        // SetValue - will any other extensions: DateTime, decimal, string

        //// AddStandardColumnValues

        public static void AddStandardColumnValues(string prefix, string transactionType, bool isTransactionTypeRemoved,
            DataRow newRow, string itemId, DateTime startDatetime, string rowStatus)
        {
            // Unlike the overloads below, newRow here is an ordinary parameter rather than an
            // extension target. It passes a prefix and a removed-type flag instead of a period.
            TransactionHelper.NewRowAddStandardColumnValues(prefix, transactionType, isTransactionTypeRemoved, newRow, itemId, startDatetime, rowStatus);
        }

        public static void AddStandardColumnValues(this DataRow newRow,
            string transactionType,
            string itemId, string period, DateTime startDatetime, string rowStatus)
        {
            TransactionHelper.NewRowAddStandardColumnValues(transactionType, newRow, itemId, period, startDatetime, rowStatus);
        }

        public static void AddStandardColumnValues(this DataRow row,
            string transactionType,
            string itemId, DateTime startDatetime, string rowStatus, string sourceType)
        {
            // The period passed on is the ChangeInterval of the item definition registered under
            // transactionType, so transactionType must name a definition known to
            // ItemTypeDefCache.
            TransactionHelper.NewRowAddStandardColumnValues(transactionType, row, itemId, ItemTypeDefCache.GetItemDef(transactionType).ChangeInterval, startDatetime, rowStatus, sourceType);
        }

        public static bool IsOutOfRange(this double value)
        {
            // True for NaN and for either infinity; every finite value, including zero, gives
            // false.
            return double.IsNaN(value) || double.IsInfinity(value) || double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value) ? true : false;
        }

        public static bool IsOutOfRange(this float value)
        {
            // Same test as the double overload, for float.
            return float.IsNaN(value) || float.IsInfinity(value) || float.IsPositiveInfinity(value) || float.IsNegativeInfinity(value) ? true : false;
        }

        /// <summary>
        /// Collects the column's values as text, in table order, from rows that
        /// DataSetUtils.IsCurrentRow accepts. DBNull becomes an empty string and is skipped along
        /// with other empty strings, while duplicates are kept. If the column name is not in the
        /// table, the Columns lookup returns null and the Ordinal read throws.
        /// </summary>
        public static List<string> GetStringValueList(this DataTable table, string columnName)
        {
            List<string> rtnList = new List<string>();
            int colOrd = table.Columns[columnName].Ordinal;
            foreach (DataRow row in table.Rows)
            {
                if (DataSetUtils.IsCurrentRow(row))
                {
                    string value = row[colOrd].ToString();
                    if (!string.IsNullOrEmpty(value))
                        rtnList.Add(value);
                }
            }
            return rtnList;
        }

        public static Dictionary<string, object> GetValueDictionary(this DataRow row)
        {
            return DataSetUtils.GetRowDictionary(row);
        }
    }
}
