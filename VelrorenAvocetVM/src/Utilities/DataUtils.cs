/*
 * Static helpers for item data held in DataTables. They cover null and empty checks, equality and
 * filter tests, and conversion of raw property values, all switched on the lowercased name of the
 * type that ItemPropertyDef.GetDataType maps the property type to; only datetime, string and
 * decimal have cases, and other types fall through to a default result. Other helpers repair start
 * and end datetimes, add and rename property columns, and read link cardinality from
 * ItemTypeDefCache. The hierarchical code-list helpers work as a round trip:
 * CreateHierarchicalCodeColumns adds string columns named code_0 to code_(n-1), fills them from
 * CodeListCache lookups and accepts changes. After rows are edited,
 * ResolveHierarchicalCodeListValue writes the deepest filled level back to the code column, but
 * only for added or modified rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Every member shown is static and no instance state is kept, so each method works only on its
    /// arguments and the caches it reads.
    /// </summary>
    public class DataUtils
    {

        #region DBNull Checks
        /// <summary>
        /// Returns true for null, DBNull.Value or a zero-length string. The as-cast yields null for
        /// non-strings, so the third test hits only an actual empty string; whitespace-only strings
        /// and values such as 0 count as present.
        /// </summary>
        public static bool IsNullOrEmpty(Object value)
        {
            bool result = false;
            if (value == null      ||
                value == DBNull.Value  ||
                value as string == String.Empty)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Judges emptiness after converting to the property's mapped type, so a value is empty
        /// when the conversion gives null or, for strings, an empty string. Types other than
        /// datetime, string and decimal match no case and return false.
        /// </summary>
        public static bool IsNullOrEmpty(Object value, string propertyType)
        {
            bool result = false;
            switch (ItemPropertyDef.GetDataType(propertyType).Name.ToLower())
            {
                case "datetime":
                    DateTime? datetime = TypeConvertUtils.ToNullableDateTime(value);
                    result = datetime == null;
                    break;

                case "string":
                    string temp_string = TypeConvertUtils.ToString(value);
                    result = string.IsNullOrEmpty(temp_string);
                    break;

                case "decimal":
                    decimal? temp_decimal = TypeConvertUtils.ToNullableDecimal(value);
                    result = temp_decimal == null;
                    break;
            }

            return result;
        }
        #endregion DBNull Checks

        #region PropertyValue Checks

        /// <summary>
        /// For datetime, two missing values are equal, one missing value is unequal, and otherwise
        /// the two DateTime values are compared. Unhandled types return false even for identical
        /// inputs.
        /// </summary>
        public static bool ArePropertyValueEqual(Object left, Object right, string propertyType)
        {
            bool result = false;
            switch (ItemPropertyDef.GetDataType(propertyType).Name.ToLower())
            {
                case "datetime":
                    DateTime? left_DateTime  = TypeConvertUtils.ToNullableDateTime(left);
                    DateTime? right_DateTime = TypeConvertUtils.ToNullableDateTime(right);

                    if (left_DateTime.HasValue != right_DateTime.HasValue)
                        result = false;

                    else if (left_DateTime.HasValue)
                        result = left_DateTime.Value.Equals(right_DateTime.Value);

                    else
                        result = true;

                    break;

                case "string":
                    string left_str  = TypeConvertUtils.ToString(left);
                    string right_str = TypeConvertUtils.ToString(right);

                    // String == is ordinal and case-sensitive, so after conversion null equals
                    // only null and differs from an empty string.
                    result = left_str == right_str;
                    break;

                case "decimal":
                    decimal? left_decimal = TypeConvertUtils.ToNullableDecimal(left);
                    decimal? right_decimal = TypeConvertUtils.ToNullableDecimal(right);

                    // GetValueOrDefault alone would treat null as 0, and the HasValue term keeps
                    // the two apart. Example: null against 0 gives 0 == 0 true but false == true
                    // false, so the values are unequal; null against null is equal.
                    result = left_decimal.GetValueOrDefault() == right_decimal.GetValueOrDefault()
                          && left_decimal.HasValue == right_decimal.HasValue;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Evaluates one filter condition, with left as the row's value and right as the filter
        /// operand; only fe.Operator is read from fe. An operator with no case here, or a type
        /// other than datetime, string or decimal, leaves the result false.
        /// </summary>
        public static bool IsPropertyValueSelected(Object left, Object right, string propertyType, FilterEntry fe)
        {
            bool result = false;
            switch (ItemPropertyDef.GetDataType(propertyType).Name.ToLower())
            {
                case "datetime":
                    DateTime? left_DateTime = TypeConvertUtils.ToNullableDateTime(left);
                    DateTime? right_DateTime = TypeConvertUtils.ToNullableDateTime(right);

                    switch (fe.Operator)
                    {
                        case SQLOperator.Equal:
                            // Equal treats two missing dates as a match and one missing date as a
                            // mismatch.
                            result = (left_DateTime.HasValue == right_DateTime.HasValue &&
                               (  left_DateTime.HasValue
                               ? left_DateTime.Value == right_DateTime.Value
                               : true));

                            break;
                        case SQLOperator.NotEqual:
                            // NotEqual is the exact complement of Equal: one side missing gives
                            // true, both missing gives false, and otherwise the values must
                            // differ.
                            result = (left_DateTime.HasValue == right_DateTime.HasValue
                                ? left_DateTime.HasValue
                                  ? left_DateTime.Value != right_DateTime.Value
                                  : false
                                : true);

                            break;
                        case SQLOperator.GreaterThan:
                            // The ordering tests are false whenever either side is missing, so a
                            // row with no date never passes a >, >=, < or <= filter.
                            result = left_DateTime.HasValue && right_DateTime.HasValue
                                   ? left_DateTime.Value > right_DateTime.Value
                                   : false;

                            break;
                        case SQLOperator.GreaterThanOrEqual:
                            result = (left_DateTime.HasValue && right_DateTime.HasValue
                                   ? left_DateTime.Value >= right_DateTime.Value
                                   : false);

                            break;
                        case SQLOperator.LessThan:
                            result = (left_DateTime.HasValue && right_DateTime.HasValue
                                   ? left_DateTime.Value < right_DateTime.Value
                                   : false);

                            break;
                        case SQLOperator.LessThanOrEqual:
                            result = (left_DateTime.HasValue && right_DateTime.HasValue
                                   ? left_DateTime.Value <= right_DateTime.Value
                                   : false);

                            break;
                        case SQLOperator.In:
                            result = false;
                            // In reads the unconverted right operand, which must itself be an
                            // IEnumerable<DateTime>; a single date or any other operand yields
                            // false. Each element is compared with the boxed nullable, so a
                            // missing left date never matches.
                            if (right != null && right is IEnumerable<DateTime>)
                            {
                                foreach (DateTime each in (IEnumerable<DateTime>)right)
                                {
                                    if (each.Equals(left_DateTime))
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }

                            break;
                    }

                    break;

                case "string":
                    string left_str = TypeConvertUtils.ToString(left);
                    string right_str = TypeConvertUtils.ToString(right);

                    switch (fe.Operator)
                    {
                        case SQLOperator.Equal:
                            result = left_str == right_str;
                            break;
                        case SQLOperator.NotEqual:
                            result = left_str != right_str;
                            break;
                        case SQLOperator.GreaterThan:
                            // String.CompareTo is culture-sensitive rather than ordinal, and it
                            // ranks any string above null, so a non-null left value passes > and
                            // >= against a null operand.
                            result = (left_str != null ? left_str.CompareTo(right_str) > 0 : false);
                            break;
                        case SQLOperator.GreaterThanOrEqual:
                            // With a missing left value, >= holds only when the operand is null
                            // too, in line with the null-equals-null rule of Equal.
                            result = (left_str != null ? left_str.CompareTo(right_str) >= 0 : right_str == null);
                            break;
                        case SQLOperator.LessThan:
                            result = (left_str != null ? left_str.CompareTo(right_str) < 0 : right_str == null);
                            break;
                        case SQLOperator.LessThanOrEqual:
                            result = (left_str != null ? left_str.CompareTo(right_str) <= 0  : right_str == null);
                            break;
                        case SQLOperator.In:
                            result = false;

                            // In needs the raw operand to be an IEnumerable<string>. A plain
                            // string is an IEnumerable<char>, so a single string operand yields
                            // false. Element matching uses String.Equals, which is ordinal.
                            if (right != null && right is IEnumerable<string>)
                            {                            
                                foreach (string each in (IEnumerable<string>)right)
                                {
                                    if (each.Equals(left_str))
                                    {
                                        result = true;
                                        break;
                                    }
                                }                        
                            }

                            break;
                    }
                    break;

                case "decimal":
                    decimal? left_decimal = TypeConvertUtils.ToNullableDecimal(left);
                    decimal? right_decimal = TypeConvertUtils.ToNullableDecimal(right);

                    switch (fe.Operator)
                    {
                        case SQLOperator.Equal:
                            result = left_decimal.GetValueOrDefault() == right_decimal.GetValueOrDefault()
                                  && left_decimal.HasValue == right_decimal.HasValue;
                            break;
                        case SQLOperator.NotEqual:
                            // NotEqual negates Equal, so null against 0 counts as not equal even
                            // though their default values match.
                            result = !(left_decimal.GetValueOrDefault() == right_decimal.GetValueOrDefault()
                                     && left_decimal.HasValue == right_decimal.HasValue);
                            break;
                        case SQLOperator.GreaterThan:
                            // The values are first compared through their defaults, but the
                            // HasValue terms force false when either side is missing. Example:
                            // null > -5 compares 0 > -5, which is true, and then fails on
                            // HasValue.
                            result = left_decimal.GetValueOrDefault() > right_decimal.GetValueOrDefault()
                                  && left_decimal.HasValue && right_decimal.HasValue;
                            break;
                        case SQLOperator.GreaterThanOrEqual:
                            result = left_decimal.GetValueOrDefault() >= right_decimal.GetValueOrDefault()
                                  && left_decimal.HasValue && right_decimal.HasValue;
                            break;
                        case SQLOperator.LessThan:
                            result = left_decimal.GetValueOrDefault() < right_decimal.GetValueOrDefault()
                                  && left_decimal.HasValue && right_decimal.HasValue;
                            break;
                        case SQLOperator.LessThanOrEqual:
                            result = left_decimal.GetValueOrDefault() <= right_decimal.GetValueOrDefault()
                                  && left_decimal.HasValue && right_decimal.HasValue;
                            break;
                        case SQLOperator.In:
                            result = false;
                            // Matching uses decimal.Equals on the boxed nullable, so a missing
                            // left value never matches, and 1.0 matches 1.00 because decimal
                            // equality ignores scale.
                            if (right != null && right is IEnumerable<decimal>)
                            {
                                foreach (decimal each in (IEnumerable<decimal>)right)
                                {
                                    if (each.Equals(left_decimal))
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }

                            break;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Produces a boxed nullable DateTime, a string or a boxed nullable decimal. A conversion
        /// with no value boxes to null, and types outside the three cases return null whatever the
        /// input.
        /// </summary>
        public static object ToDbPropertyValue(object input, string propertyType)
        {
            object result = null;
            switch (ItemPropertyDef.GetDataType(propertyType).Name.ToLower())
            {
                case "datetime":
                    result = TypeConvertUtils.ToNullableDateTime(input);
                    break;

                case "string":
                    result = TypeConvertUtils.ToString(input);
                    break;

                case "decimal":
                    result = TypeConvertUtils.ToNullableDecimal(input);
                    break;
            }

            return result;
        }
        #endregion PropertyValue Checks

        #region StartEndDatetime Utility Functions
        /// <summary>
        /// Clamps an end datetime that precedes its start by copying the start into the end column,
        /// and returns true only when it writes. Non-DateTime cells such as DBNull read as null
        /// through the as-cast and skip the check. Example: start 10:00 with end 09:30 becomes end
        /// 10:00. Equal values stay as they are because the test is strict. The write changes the
        /// row state as any edit does.
        /// </summary>
        public static bool FixStartEndDatetimes(DataRow row, string startDatetimeColumnName, string endDatetimeColumnName)
        {
            bool didFix = false;
            DateTime? startDt = row[startDatetimeColumnName] as DateTime?;
            DateTime? endDt = row[endDatetimeColumnName] as DateTime?;
            if (startDt.HasValue && endDt.HasValue)
            {
                if (endDt.Value < startDt.Value)
                {
                    row[endDatetimeColumnName] = startDt.Value;
                    didFix = true;
                }
            }
            return didFix;
        }

        /// <summary>
        /// Same repair as the name-based overload, with the columns addressed by ordinal.
        /// </summary>
        public static bool FixStartEndDatetimes(DataRow row, int startDatetimeOrdinal, int endDatetimeOrdinal)
        {
            bool didFix = false;
            DateTime? startDt = row[startDatetimeOrdinal] as DateTime?;
            DateTime? endDt = row[endDatetimeOrdinal] as DateTime?;
            if (startDt.HasValue && endDt.HasValue)
            {
                if (endDt.Value < startDt.Value)
                {
                    row[endDatetimeOrdinal] = startDt.Value;
                    didFix = true;
                }
            }
            return didFix;
        }
        #endregion StartEndDatetime Utility Functions

        #region Property/ColRef Funtions

        /// <summary>
        /// Adds a column to a DataTable which corresponds to a logical Property
        /// </summary>
        /// <param name="table">DataTable to add Column</param>
        /// <param name="typeName">Name of Type defining Property</param>
        /// <param name="propertyName">Name of Property</param>
        /// <param name="useLongName">True to use fully qualified name;false if generic name</param>
        /// <remarks>
        /// <para>logical Property name can be fully qualified name or generic Property name</para>
        /// <para>Resulting DataColumn, has extended properties:</para>
        /// <para> "PropName" - original generic property name</para>
        /// <para> "ItemType" - original Item type</para>
        /// <para> "OriginalColumnName" - fully qualified property name</para>
        /// </remarks>
        public static void AddPropertyColumn(DataTable table, string typeName, string propertyName, bool useLongName)
        {
            // The column type is the data type mapped from the property definition's type name.
            ItemPropertyDef propDef = ItemTypeDefCache.GetPropertyDef(typeName, propertyName);
            // The short form uses propertyName exactly as passed. The long form joins typeName and
            // the definition's own Name with an underscore, so type A and property B give A_B.
            string name = propertyName;
            if (useLongName)
                name = typeName + "_" + propDef.Name;

            // Columns.Add throws DuplicateNameException if the table already holds a column of
            // this name, so each property can be added only once per table.
            DataColumn col = table.Columns.Add(name, ItemPropertyDef.GetDataType(propDef.Type));

            // These entries record where the column came from, whichever name was chosen;
            // OriginalColumnName always carries the long typeName_Name form.
            col.ExtendedProperties.Add("PropName", propDef.Name);
            col.ExtendedProperties.Add("ItemType", typeName);
            col.ExtendedProperties.Add("OriginalColumnName", typeName + "_" + propDef.Name);
        }


        /// <summary>
        /// Returns Link Cardinality for the specified parameters
        /// </summary>
        public static string GetLinkCardinality(string linkType, string linkDirection, string currentItemType, string oppositeItemType, bool fromCurrentItemPerspective)
        {
            string cardinality = null;
            // Any linkDirection other than exactly FROM is taken to mean the current item is the
            // link's target. The cache is therefore always queried in from-to order.
            string fromItemType = linkDirection == "FROM" ? currentItemType : oppositeItemType;
            string toItemType   = linkDirection == "FROM" ? oppositeItemType : currentItemType;

            ItemLinkDef ild = ItemTypeDefCache.GetItemLinkDef(linkType, fromItemType, toItemType, string.Empty);
            if (ild != null)
            {
                // From the current item's perspective the answer is the cardinality at the
                // opposite end: with FROM the current item is the source, so ToCardinality is
                // returned. From the opposite item's perspective the two ends swap.
                if (fromCurrentItemPerspective)
                {
                    cardinality = (linkDirection == "FROM" ? ild.ToCardinality : ild.FromCardinality);
                }
                else
                {
                    cardinality = (linkDirection == "FROM" ? ild.FromCardinality : ild.ToCardinality);
                }
            }

            //set cardinality to many by default
            if (string.IsNullOrEmpty(cardinality))
            {
                // A missing link definition and an empty cardinality both fall back to *, so
                // callers never receive null.
                cardinality = "*";
            }

            return cardinality;
        }

        /// <summary>
        /// Create all hierarchical codeList columns for the given transaction
        /// </summary>
        public static void CreateAllHierarchicalCodeColumns(string transactionType, DataTable table)
        {
            // Only properties naming a code list are considered. Each must already have a column
            // in table named by its ExtendedName, because CreateHierarchicalCodeColumns looks the
            // column up by that name.
            var propDefs = ItemTypeDefCache.GetPropertyDefs(transactionType).Values
                                .Where(pd=>!string.IsNullOrEmpty(pd.CodeList));

            foreach(var pd in propDefs)
            {
                int hierarchyLevels = CodeListCache.CodeListHierarchicalLevels(pd.CodeList);

                // Lists with one level or none are flat and get no extra columns.
                if (hierarchyLevels > 1)
                {
                    DataTable hierarchyCodeList = CodeListCache.GetCodeList(pd.CodeList);
                    CreateHierarchicalCodeColumns(table, hierarchyCodeList, pd.ExtendedName, hierarchyLevels);
                }
            }
        }
        
        /// <summary>
        /// Creates all hierarchy level columns of the code column that maps to the hierarchical code list
        /// </summary>
        /// <param name="transactionTable">DataTable with codeListColumnName in its columns</param>
        /// <param name="codeTable">Schema for hierarchical code list</param>
        /// <param name="codeListColumnName">Column name referencing the hierarchical code list</param>
        /// <param name="hierarchyLevels">Number of hierarchy levels for the hierarchical code list</param>
        public static void CreateHierarchicalCodeColumns(DataTable transactionTable,
                                                         DataTable codeTable,
                                                         string codeListColumnName, 
                                                         int hierarchyLevels)
        {
            // A null code table or a level count of zero leaves the table untouched. Otherwise the
            // source column must exist. A second call for the same column fails in Columns.Add
            // because the level columns already exist.
            if (codeTable != null && hierarchyLevels > 0)
            {
                int codeColumnOrdinal = transactionTable.Columns[codeListColumnName].Ordinal;

                int[] hierarchyColumns = new int[hierarchyLevels];
                for (int i = 0; i < hierarchyLevels; i++)
                {
                    // Level columns are typed string and named codeListColumnName_0 through
                    // _(levels-1), and ResolveHierarchicalCodeListValue finds them by these same
                    // names. Their ordinals are stored so the row loop needs no name lookups.
                    DataColumn newColumn = transactionTable.Columns.Add(codeListColumnName + "_" + i.ToString(), typeof(string));
                    hierarchyColumns[i] = newColumn.Ordinal;

                    // A level column gets the same extended properties as the code column it
                    // expands.
                    DataSetUtils.CopyExtendedProperties(transactionTable.Columns[codeListColumnName], newColumn);
                }
                
                // Hierarchical Code Lookup
                var codeLookup = CodeListCache.GetParentCodeLookup(codeTable);
                var hierarchicalCodeLookup = CodeListCache.GetHierarchicalCodeLookup(codeLookup);

                foreach (DataRow row in transactionTable.Rows)
                {
                    if (!row.IsNull(codeColumnOrdinal))
                    {
                        string codeValue = row[codeColumnOrdinal] as string;
                        List<string> alternateHierarchySet = null;

                        // A code that is absent from the lookup leaves all level columns of that
                        // row null.
                        if (hierarchicalCodeLookup.ContainsKey(codeValue))
                        {
                            alternateHierarchySet = hierarchicalCodeLookup[codeValue];
                        }

                        if (alternateHierarchySet != null)
                        {
                            int intersectionCount = alternateHierarchySet.Count;

                            // The lookup list may be longer than the columns created, so it is cut
                            // to hierarchyLevels and entry i always lands in column _i. Example:
                            // two levels with a three-code list fill _0 and _1 only.
                            if (intersectionCount > hierarchyLevels)
                            {
                                intersectionCount = hierarchyLevels;
                            }

                            for (int i = 0; i < intersectionCount; i++)
                            {
                                row[hierarchyColumns[i]] = alternateHierarchySet[i];
                            }
                        }
                    }
                }

                // AcceptChanges makes the filled values original, so rows end up Unchanged and
                // only later edits make them Added or Modified, the states
                // ResolveHierarchicalCodeListValue selects on. It also commits every other pending
                // change in the table, including removing rows marked Deleted.
                transactionTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Update original code list column for all set rows based on hierarchy columns
        /// </summary>
        /// <param name="transactionTable">DataTable which was extended using CreateHierarchicalCodeColumns utility function</param>
        /// <param name="codeListColumnName">Column name of hierarchy code list</param>
        /// <param name="hierarchyLevels">Number of hierarchical levels for the hierarchical code list</param>
        public static void ResolveHierarchicalCodeListValue(
            DataTable transactionTable,
            string codeListColumnName,
            int hierarchyLevels)
        {
            // Resolve Hierarchy Code
            int codeColumnOrdinal = transactionTable.Columns[codeListColumnName].Ordinal;

            // The level columns must exist under the names CreateHierarchicalCodeColumns gives
            // them. A missing column gives a null lookup, and reading its Ordinal fails.
            int[] hierarchyColumns = new int[hierarchyLevels];
            for (int i = 0; i < hierarchyLevels; i++)
            {
                hierarchyColumns[i] = transactionTable.Columns[codeListColumnName + "_" + i.ToString()].Ordinal;
            }

            foreach (DataRow row in transactionTable.Rows)
            {
                // Unchanged rows are skipped, so only rows edited after the level columns were
                // filled get their code rewritten.
                if (row.RowState == DataRowState.Added ||
                    row.RowState == DataRowState.Modified)
                {
                    // Scanning from the highest level down writes the deepest filled level into
                    // the code column. Example with three levels: _0 = A, _1 = A1 and _2 null give
                    // A1. If all levels are null, the code column keeps its value.
                    for (int j = hierarchyColumns.Length - 1; j >= 0; j--)
                    {
                        if (!row.IsNull(hierarchyColumns[j]))
                        {
                            row[codeColumnOrdinal] = row[hierarchyColumns[j]];
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-row form of the table version. It uses the same column names, row-state filter
        /// and deepest-level rule, applied to one row of a table that CreateHierarchicalCodeColumns
        /// extended.
        /// </summary>
        public static void ResolveHierarchicalCodeListValue(
            DataRow row,
            string codeListColumnName,
            int hierarchyLevels)
        {
            // Resolve Hierarchy Code
            int codeColumnOrdinal = row.Table.Columns[codeListColumnName].Ordinal;

            int[] hierarchyColumns = new int[hierarchyLevels];
            for (int i = 0; i < hierarchyLevels; i++)
            {
                hierarchyColumns[i] = row.Table.Columns[codeListColumnName + "_" + i.ToString()].Ordinal;
            }

            if (row.RowState == DataRowState.Added ||
                row.RowState == DataRowState.Modified)
            {
                for (int j = hierarchyColumns.Length - 1; j >= 0; j--)
                {
                    if (!row.IsNull(hierarchyColumns[j]))
                    {
                        row[codeColumnOrdinal] = row[hierarchyColumns[j]];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rename Copy IN table columns by their appropriate name
        /// </summary>
        /// <param name="table">CopyIn Transaction Table</param>
        /// <param name="typeName">Type of transactions in table</param>
        /// <param name="includeTypeInName">True - Long name, False - short name</param>
        public static void RenameColumns(DataTable table, string typeName, bool includeTypeInName)
        {
            // Definitions are indexed below by physical column name; when two definitions share a
            // PropertyColumn, the later one in enumeration order wins.
            SerializableDictionary<string, ItemPropertyDef> propertyDefs = ItemTypeDefCache.GetPropertyDefs(typeName);
            
            Dictionary<string, ItemPropertyDef> columnMapping = new Dictionary<string, ItemPropertyDef>();
            foreach (ItemPropertyDef def in propertyDefs.Values)
            {
                columnMapping[def.PropertyColumn] = def;
            }

            // Only columns whose name exactly equals a PropertyColumn are renamed, to ExtendedName
            // or Name; all other columns keep their names. A new name that collides with an
            // existing column name throws.
            foreach (DataColumn column in table.Columns)
            {
                ItemPropertyDef property;
                if (columnMapping.TryGetValue(column.ColumnName, out property))
                {
                    if (includeTypeInName)
                    {
                        column.ColumnName = property.ExtendedName;
                    }
                    else
                    {
                        column.ColumnName = property.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Does an exact, case-sensitive match against ten fixed column names. The stacked case
        /// labels all reach the single true branch, and null or any other text returns false.
        /// </summary>
        public static bool IsSpecialProperty(string property)
        {
            bool hit = false;
            switch (property)
            {
                case "START_DATETIME":
                case "END_DATETIME":
                case "PERIOD":
                    
                case "ROW_ID":
                case "ITEM_ID":
                case "VERSION":
                case "LAST_UPDT_USER":
                case "LAST_UPDT_DATE":
                case "ROW_STATUS":
                case "EVENT_TYPE":
                    hit = true;
                    break;
            }
            return hit;
        }
        #endregion Property/ColRef Funtions

        #region ColRef Functions

        /// <summary>
        /// Creates and returns instance of DbColRefContainer based on type
        /// </summary>
        public static DbColRefContainer CreateColRefInstance<T>(bool isQualified, string typeName, string prefix) where T : DbColRefContainer, new()
        {
            // Delegates with a null table, so the instance is initialized without row data.
            return CreateColRefInstance<T>(null, isQualified, typeName, prefix);
        }

        /// <summary>
        /// Creates and returns instance of DbColRefContainer based on type and populates using data from table
        /// </summary>
        public static DbColRefContainer CreateColRefInstance<T>(DataTable table, bool isQualified, string typeName, string prefix) where T : DbColRefContainer, new()
        {
            T dbColRefContainer = new T();
            // The instance is created through the new() constraint and returned as the base type.
            // Initialize receives typeName with an underscore appended, and also typeName itself
            // as its last argument.
            dbColRefContainer.Initialize(table, isQualified, typeName + "_", prefix, typeName);
            return dbColRefContainer;
        }
        #endregion ColRef Functions
    }
}
