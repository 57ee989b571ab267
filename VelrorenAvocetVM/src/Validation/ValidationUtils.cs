/*
 * Validation helpers: map levels to severities and names, pick the most severe level, format rule
 * bounds, check log permissions, and find the row id a validation result refers to.
 * GetValidationLogRowId prefers a ValidatedRowId set on the result. Otherwise it derives a column
 * prefix from the target value column and searches the validated DataRow, DataTable or sequence of
 * DataTables through the two GetValidationRowId overloads. SortByHighestSeverity groups error
 * descriptors by validation row id and orders each group by level.
 */
namespace Velroren.AvocetVM.Validation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;

    using Velroren.AvocetVM.Enums.Security;
    using Velroren.AvocetVM.ItemCore;
    using Velroren.AvocetVM.Resources;
    using Velroren.AvocetVM.Security;
    using Velroren.AvocetVM.UI;
    using Velroren.AvocetVM.Utilities;

    public static class ValidationUtils
    {
        /// <summary>
        /// Level-to-severity map and its reverse, both filled once in the static constructor; they
        /// must stay inverse for GetHighestSeverity to map its result back.
        /// </summary>
        private static Dictionary<ValidationLevel, int> _severityLookup;
        private static Dictionary<int, ValidationLevel> _levelLookup;

        /// <summary>
        /// Error's severity (30) is the early-exit ceiling of GetHighestSeverity, and Info's (10)
        /// is its starting value.
        /// </summary>
        private static readonly int _highestSeverity;
        private static readonly int _lowestSeverity;

        static ValidationUtils()
        {
            _severityLookup = new Dictionary<ValidationLevel, int>();
            _severityLookup[ValidationLevel.Error] = ValidationLevelSeverity.Error;
            _severityLookup[ValidationLevel.Warning] = ValidationLevelSeverity.Warning;
            _severityLookup[ValidationLevel.Info] = ValidationLevelSeverity.Info;

            _levelLookup = new Dictionary<int, ValidationLevel>();
            _levelLookup[ValidationLevelSeverity.Error] = ValidationLevel.Error;
            _levelLookup[ValidationLevelSeverity.Warning] = ValidationLevel.Warning;
            _levelLookup[ValidationLevelSeverity.Info] = ValidationLevel.Info;

            _highestSeverity = _severityLookup[ValidationLevel.Error];
            _lowestSeverity = _severityLookup[ValidationLevel.Info];
        }

        /// <summary>
        /// A larger number means more severe; GetHighestSeverity relies only on this ordering.
        /// </summary>
        private class ValidationLevelSeverity
        {
            public const int Error = 30;
            public const int Warning = 20;
            public const int Info = 10;
        }

        /// <summary>
        /// Gets the string representation of a ValidationLevel.
        /// </summary>
        /// <param name="level">The ValidationLevel to get the string of.</param>
        /// <returns>The string representation of a ValidationLevel.</returns>
        public static string ToString(ValidationLevel level)
        {
            // A value outside the three named levels, such as a cast integer, throws
            // ArgumentOutOfRangeException.
            switch (level)
            {
            case ValidationLevel.Info:
                return "INFO";

            case ValidationLevel.Warning:
                return "WARNING";

            case ValidationLevel.Error:
                return "ERROR";

            default:
                throw new ArgumentOutOfRangeException("level", string.Format("The ValidationLevel {0} is invalid.", level));
            }
        }

        /// <summary>
        /// Keeps the property definitions of validationTypeName whose keys are absent from
        /// VAL_RULE_BASE, leaving those specific to that type.
        /// </summary>
        public static List<ItemPropertyDef> GetValidationSpecificProperties(string validationTypeName)
        {
            List<ItemPropertyDef> results = new List<ItemPropertyDef>();

            SerializableDictionary<string, ItemPropertyDef> globalProps = ItemTypeDefCache.GetPropertyDefs("VAL_RULE_BASE");

            foreach (KeyValuePair<string, ItemPropertyDef> valProp in ItemTypeDefCache.GetPropertyDefs(validationTypeName))
            {
                if (false == globalProps.ContainsKey(valProp.Key))
                {
                    results.Add(valProp.Value);
                }
            }

            return results;
        }

        /// <summary>
        /// Starts at Info, so null or no arguments return Info. Example: (Info, Warning) raises 10
        /// to 20 and returns Warning; (Warning, Error, Info) stops at Error. A level not in the
        /// lookup throws KeyNotFoundException.
        /// </summary>
        public static ValidationLevel GetHighestSeverity(params ValidationLevel[] levels)
        {
            int result = _lowestSeverity;

            if (null != levels)
            {
                foreach (ValidationLevel level in levels)
                {
                    if (_severityLookup[level] > result)
                    {
                        result = _severityLookup[level];

                        if (_highestSeverity == result)
                        {
                            break;
                        }
                    }
                }
            }

            return _levelLookup[result];
        }

        /// <summary>
        /// A bound equal to its default gives an empty string. Otherwise DURATION divides by 3600
        /// to two decimals (5400 gives 1.50), PERCENT multiplies by 100 before applying FormatMask
        /// (0.25 becomes 25), and other types apply FormatMask directly.
        /// </summary>
        public static string GetBoundExpression(decimal bound, decimal defaultBound, ItemPropertyDef targetPropertyDef)
        {
            string result;

            switch (targetPropertyDef.Type)
            {
            case "DURATION":
                result = (bound == defaultBound) ? string.Empty : (bound / 3600).ToString("0.00");
                break;

            case "PERCENT":
                result = (bound == defaultBound) ? string.Empty : (bound * 100m).ToString(targetPropertyDef.FormatMask);
                break;

            default:
                result = (bound == defaultBound) ? string.Empty : bound.ToString(targetPropertyDef.FormatMask);
                break;
            }

            return result;
        }

        public static IValidation CreateValidation(IValidationHost host, DataRow configurationRow)
        {
            return null;
        }

        /// <summary>
        /// True only when Create, Delete and Update on VALIDATION_LOG RAW are all granted; checking
        /// stops at the first denied right.
        /// </summary>
        public static bool HasSecurityRights()
        {
            return SecurityCache.HasTypePermission("VALIDATION_LOG", "RAW", CrudEnum.Create, null) &&
                    SecurityCache.HasTypePermission("VALIDATION_LOG", "RAW", CrudEnum.Delete, null) &&
                    SecurityCache.HasTypePermission("VALIDATION_LOG", "RAW", CrudEnum.Update, null);
        }

        /// <summary>
        /// Empty when the result, its validation or its validated object is missing; otherwise the
        /// row id is joined with the validation's UniqueId. The row id lookup can throw
        /// VmLogicalException.
        /// </summary>
        public static string GetValidationLogKey(IValidationReturn validReturn)
        {
            if (CheckValidationReturn(validReturn)) return string.Empty;
            string validRowId = GetValidationLogRowId(validReturn);
            return MiscUtils.GetKey(new string[] { validRowId, validReturn.Validation.UniqueId });
        }

        public static string GetValidationLogRowId(IValidationReturn validReturn)
        {
            if (CheckValidationReturn(validReturn))
                return string.Empty;

            if (false == string.IsNullOrEmpty(validReturn.ValidatedRowId))
                return validReturn.ValidatedRowId;

            //Get Beginning of Target Value Column - Avoid hardcoding EVENT_DENSITY_NAME
            string targetColName = string.Empty;
            // The prefix is the target value column name up to the first occurrence of the target
            // type name. Example: column A_DENSITY_VALUE with type DENSITY gives index 2 and
            // prefix A_, so lookups use A_DENSITY. Without an occurrence, the prefix stays empty.
            int index = validReturn.Validation.TargetValueColRef.ColumnName.IndexOf(validReturn.Validation.TargetTypeName);
            if (index != -1)
            {
                targetColName = validReturn.Validation.TargetValueColRef.ColumnName.Substring(0, index);
            }

            string targetTypeName = string.Empty;
            Type validationType = validReturn.ValidatedObject.GetType();
            // Exact type comparison: a class derived from DataRow does not take this branch.
            if (validationType == typeof(DataRow))
            {
                DataRow validDataRow = validReturn.ValidatedObject as DataRow;
                targetTypeName = targetColName + validReturn.Validation.TargetTypeName;
                return GetValidationRowId(targetTypeName, validReturn, validDataRow);
            }
            else if (validationType == typeof(List<DataTable>) || validReturn.ValidatedObject is IEnumerable<DataTable>)
            {
                // Each table is tried in order, and the first non-empty row id wins; if none is
                // found, the method falls through to an empty string.
                var objs = validReturn.ValidatedObject as IEnumerable<DataTable>;
                if (objs != null)
                {
                    // The event-type column is the first whose name contains _EVENT_TYPE, and
                    // First throws if a table has none. A table with no rows keeps the previous
                    // table's targetTypeName, or empty for the first table.
                    foreach (DataTable validDataTable in objs)
                    {
                        //Determine TargetType Via Event Type
                        var eventColRef = validDataTable.Columns.Cast<DataColumn>().Where(c => c.ColumnName.Contains("_EVENT_TYPE")).First();
                        if (validDataTable.Rows.Count > 0)
                        {
                            targetTypeName = targetColName + validDataTable.Rows[0][eventColRef.ColumnName];
                        }

                        string validId = GetValidationRowId(validReturn, targetTypeName, validDataTable);
                        if (false == string.IsNullOrEmpty(validId)) return validId;
                    }
                }
            }
            else if (validationType == typeof(DataTable))
            {
                // Exact type match as well; any other validated object type throws
                // VmLogicalException.
                DataTable validDataTable = validReturn.ValidatedObject as DataTable;
                targetTypeName = targetColName + validReturn.Validation.TargetTypeName;
                return GetValidationRowId(validReturn, targetTypeName, validDataTable);
            }
            else
            {
                throw new VmLogicalException(ResMgr.GetString("ValidationException.MissingRowId", "Cannot find VALIDATION ROW_ID Please override the ValidatedRowId for the associated ValidationReturn"));
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the validation row id associated to a specified DataTable
        /// </summary>
        private static string GetValidationRowId(IValidationReturn validReturn, string targetTypeName, DataTable validDataTable)
        {
            // Only tables with a <targetTypeName>_START_DATETIME column are searched. For
            // A_DENSITY the filter is (A_DENSITY_START_DATETIME = '<Start>' OR
            // A_DENSITY_END_DATETIME = '<Start>') AND A_DENSITY_EVENT_TYPE = 'A_DENSITY'. The
            // first match goes to the DataRow overload; no such column or no match returns empty.
            if (null != validDataTable && validDataTable.Columns.Contains(targetTypeName + "_START_DATETIME"))
            {
                string eventFilter = string.Format("({0}_START_DATETIME = '{1}' OR {0}_END_DATETIME = '{1}') AND {0}_EVENT_TYPE = '{0}'",
                                        targetTypeName, validReturn.Start);
                DataRow[] validDataRows = validDataTable.Select(eventFilter);
                if (validDataRows.Any())
                {
                    return GetValidationRowId(targetTypeName, validReturn, validDataRows.FirstOrDefault());
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the validation row id associated to a specified DataRow
        /// </summary>
        private static string GetValidationRowId(string targetTypeName, IValidationReturn validReturn, DataRow validDataRow)
        {
            // Columns are tried in this order: <targetTypeName>_ROW_ID, that name with the prefix
            // prepended again, the first column ending with it, then ROW_ID. For A_DENSITY with
            // prefix A_: A_DENSITY_ROW_ID, A_A_DENSITY_ROW_ID, any ..._A_DENSITY_ROW_ID, ROW_ID. A
            // null row or no match throws instead of returning empty.
            if (null != validDataRow)
            {
                string possibleKey = targetTypeName + "_ROW_ID";
                string potentialKey = string.Empty;

                int index = validReturn.Validation.TargetValueColRef.ColumnName.IndexOf(validReturn.Validation.TargetTypeName);
                if (index != -1)
                {
                    potentialKey = validReturn.Validation.TargetValueColRef.ColumnName.Substring(0, index);
                }

                if (validDataRow.Table.Columns.Contains(possibleKey))
                {
                    //Test RowId of Original DataRow
                    return validDataRow.GetString(possibleKey);
                }
                else if (false == string.IsNullOrEmpty(potentialKey) && 
                     validDataRow.Table.Columns.Contains(potentialKey + possibleKey))
                {
                    //Test RowId of Potential DataRow
                    return validDataRow.GetString(potentialKey + possibleKey);
                }
                else
                {
                    var possibleRowIdCols = validDataRow.Table.Columns.Cast<DataColumn>()
                            .Where(x => x.ColumnName.EndsWith(possibleKey))
                            .Select(x => x.ColumnName);

                    if (possibleRowIdCols.Any())
                    {
                        return validDataRow.GetString(possibleRowIdCols.First());
                    }
                    else if (validDataRow.Table.Columns.Contains("ROW_ID"))
                    {
                        return validDataRow.GetString("ROW_ID");
                    }
                }
            }
            throw new VmLogicalException(ResMgr.GetString("ValidationException.MissingRowId", "Cannot find VALIDATION ROW_ID Please override the ValidatedRowId for the associated ValidationReturn"));
        }

        /// <summary>
        /// Returns true when the result, its validation or its validated object is missing; callers
        /// then return an empty string.
        /// </summary>
        private static bool CheckValidationReturn(IValidationReturn validReturn)
        {
            if (null == validReturn || 
                null == validReturn.Validation || 
                null == validReturn.ValidatedObject)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops descriptors with a blank ValidationRowId and emits groups in order of each id's
        /// first appearance. Within a group, descriptors follow the key order of _severityLookup,
        /// and those whose Level is not a key are dropped. Example: ids r1, r2, r1 give both r1
        /// descriptors in that level order, then the r2 descriptor.
        /// </summary>
        public static ObservableCollection<RowErrorDescriptor> SortByHighestSeverity(ObservableCollection<RowErrorDescriptor> _rowErrorDescriptors)
        {
            ObservableCollection<RowErrorDescriptor> rowErrorDescriptorsSorted = new ObservableCollection<RowErrorDescriptor>();

            Dictionary<string, bool> processedDictionary = new Dictionary<string, bool>();
            foreach(var rowErrorDesc in _rowErrorDescriptors.Where(x => !string.IsNullOrWhiteSpace(x.ValidationRowId)))
            {
                var uniqueId = rowErrorDesc.ValidationRowId;
                // Marks ids already emitted so a repeated id does not output its group twice.
                if (!processedDictionary.GetValueSafe(uniqueId))
                {
                    foreach (var key in _severityLookup.Keys)
                    {
                        foreach (var rowError in _rowErrorDescriptors)
                        {
                            if (rowError.ValidationRowId==uniqueId && rowError.Level==key)
                            {
                                rowErrorDescriptorsSorted.Add(rowError);
                            }
                        }
                    }

                    processedDictionary[uniqueId] = true;
                }
            }

            return rowErrorDescriptorsSorted;
        }
    }
}
