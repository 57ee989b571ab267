/*
 * Sets up a row validation for security on a target property; it accepts every known property type
 * and has no configuration values. The single-row Validate throws NotSupportedException, so the
 * inherited table Validate also throws as soon as it reaches a current row. The asynchronous
 * overloads take a data object and a transaction type name instead. For rows that are not current
 * they return the shared empty result.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Validation
{
    /// <summary>
    /// This RowValidation validates security on the target value.
    /// </summary>
    public class SecurityValidation : RowValidationBase
    {
        public SecurityValidation(IValidationHost host, string itemId, string itemTypeName,
            string targetTypeName, string targetPropertyName, ValidationLevel level, System.DateTime start, System.DateTime end)
        {
            // Configured like the other row validations, with a new id from MiscUtils.NewId.
            string validationId = MiscUtils.NewId();
            Configure(host, itemId, itemTypeName, validationId, targetTypeName,
                targetPropertyName, level, start, end);
        }

        public override string ValidationTypeName
        {
            get { return "VALID_SECURITY"; }
        }

        public override object GetConfigurationValue(string propertyName)
        {
            return null;
        }

        public override bool IsValidTargetPropertyType(string propertyType)
        {
            return ItemCore.PropertyTypes.AllTypes.Contains(propertyType);
        }

        /// <summary>
        /// Security validation needs a data context and is not supported here.
        /// </summary>
        public override IValidationReturn Validate(DataRow row)
        {
            // Throws on every call, including for rows that are not current.
            throw new NotSupportedException("Must have data context to perform security validations");
        }

        /// <summary>
        /// Async security validation of a single row.
        /// </summary>
        public async Task<IValidationReturn> ValidateAsync(DataRow row, object data, string transactionTypeName)
        {
            RowValidationReturn validationReturn;
            if (DataSetUtils.IsCurrentRow(row))
            {
                validationReturn = new RowValidationReturn(row, this);
                var targetStart = TypeConvertUtils.ToNullableDateTime(row[TargetStartColRef.ColumnName]);
            }
            else
            {
                validationReturn = RowValidationReturn.Empty;
            }
            return validationReturn;
        }

        /// <summary>
        /// Async security validation of a table.
        /// </summary>
        public async Task<System.Collections.Generic.List<IValidationReturn>> ValidateAsync(DataTable table, object data, string transactionTypeName)
        {
            System.Collections.Generic.List<IValidationReturn> returns;
            if (table != null)
            {
                returns = new System.Collections.Generic.List<IValidationReturn>(table.Rows.Count);
            }
            else
            {
                returns = new System.Collections.Generic.List<IValidationReturn>();
            }
            return returns;
        }
    }
}
