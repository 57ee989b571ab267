/*
 * Checks that a row's own date value lies inside the validation window, giving a pass or a fail
 * with a localized message for each current row. The constructor hands every setting to the base
 * Configure along with a freshly generated id. Validate then reads the target column through the
 * column reference that configuration set up. Rows that are not current get the shared empty
 * return instead of a new result.
 */
using System;
using System.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Validation
{
    /// <summary>
    /// This RowValidation validates that the target value falls between the validation bounds.
    /// </summary>
    public class DateBoundedValidation : RowValidationBase
    {
        public DateBoundedValidation(IValidationHost host, string itemId, string itemTypeName,
            string targetTypeName, string targetPropertyName, ValidationLevel level,
            DateTime start, DateTime end)
        {
            // The start and end passed here are stored by Configure and read back in Validate as
            // ValidationStart and ValidationEnd.
            Configure(host, itemId, itemTypeName, MiscUtils.NewId(), targetTypeName,
                targetPropertyName, level, start, end);
        }

        public override string ValidationTypeName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return "VALID_DT_COMP"; }
        }

        public override object GetConfigurationValue(string propertyName)
        {
            return null;
        }

        /// <summary>
        /// Only the exact, case-sensitive type names DATE and DATETIME are accepted.
        /// </summary>
        public override bool IsValidTargetPropertyType(string propertyType)
        {
            bool isValid = false;
            if (propertyType == "DATE" || propertyType == "DATETIME")
            {
                isValid = true;
            }
            else
            {
                isValid = false;
            }
            return isValid;
        }

        public override IValidationReturn Validate(DataRow row)
        {
            RowValidationReturn validationReturn = null;
            if (DataSetUtils.IsCurrentRow(row))
            {
                validationReturn = new RowValidationReturn(row, this);
                ValidationResultType resultType = ValidationResultType.Failed;
                DateTime? targetValue = TypeConvertUtils.ToNullableDateTime(row[TargetValueColRef]);
                // The window is half-open: a value equal to ValidationStart passes and one equal
                // to ValidationEnd fails. A null value fails rather than being left indeterminate.
                // The date tested is the target value itself, not a separate start column.
                if (targetValue != null && targetValue >= ValidationStart && targetValue < ValidationEnd)
                {
                    resultType = ValidationResultType.Passed;
                }
                if (resultType == ValidationResultType.Failed)
                {
                    // The bounds are formatted with ToShortDateString, so any time of day in them
                    // is left out of the message. The format text needs three placeholders: label,
                    // start and end.
                    validationReturn.Message = string.Format(Resources.ResMgr.GetString("Component.DateBoundedValidation.ErrorMessage",
                        "The {0} must be between {1} and {2}"),
                        TargetPropertyDef.Label, ValidationStart.ToShortDateString(), ValidationEnd.ToShortDateString());
                }
                validationReturn.ResultType = resultType;
            }
            validationReturn = validationReturn ?? RowValidationReturn.Empty;
            return validationReturn;
        }
    }
}
