/*
 * Compares one date property of a row with another date property of the same row, using an
 * operator chosen in configuration. AfterBaseConfiguration reads the compared property name and
 * operator code from the configuration row, gets the compared column from the host and looks up
 * display text for the operator. InstanceDescription, GetConfigurationValue and Validate all read
 * the fields it fills, so it has to run before them. Validate only judges rows whose start column
 * lies in the validation window and where both dates are present; other current rows come back
 * Indeterminate.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Validation
{
    /// <summary>
    /// This RowValidation validates that the target value compares to the comparison value using the specified
    /// operator.
    /// </summary>
    public class DateComparisonValidation : RowValidationBase
    {
        #region Fields

        /// <summary>
        /// The parsed operator that picks the case in Validate's switch.
        /// </summary>
        CompareOperator _compareOperator;
        /// <summary>
        /// Display text for the operator, taken from the COMPARISON_OPERATOR code list or, when the
        /// list has no entry, the raw operator code.
        /// </summary>
        string _comparisonOperatorExpression;

        /// <summary>
        /// The row column of the compared property, obtained from the host during configuration.
        /// </summary>
        DbColRef _compareColRef;
        ItemPropertyDef _comparePropertyDef;

        #endregion

        /// <summary>
        /// Useful for unit testing to reduce to single statement. Can't set OrderingInGroup this way.
        /// </summary>
        public DateComparisonValidation()
        { }

        public override string ValidationTypeName { [System.Diagnostics.DebuggerStepThrough] get { return "VALID_DT_COMP"; } }

        /// <summary>
        /// Reads _comparePropertyDef, so reading it before AfterBaseConfiguration has set that
        /// field throws a NullReferenceException.
        /// </summary>
        public override string InstanceDescription
        {
            get
            {
                return string.Format(Resources.ResMgr.GetString("Component.DateComparisonValidation.InstDesc", "{0} should be {1} {2}"),
                    TargetPropertyDef.Label, _comparisonOperatorExpression, _comparePropertyDef.Label);
            }
        }

        /// <summary>
        /// Returns the two settings this validation holds, in stored form: the compared property
        /// name, and the operator turned back into a string by MiscUtils.ToString. Any other name
        /// returns null.
        /// </summary>
        public override object GetConfigurationValue(string propertyName)
        {
            object value = null;
            switch (propertyName)
            {
            case "COMP_PROP_NAME":
                value = _comparePropertyDef.Name;
                break;
            case "COMP_OPERATOR":
                value = MiscUtils.ToString(_compareOperator);
                break;
            }
            return value;
        }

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

        /// <summary>
        /// Reports whether the compared column resolved to a valid ordinal. The int array works
        /// because DbColRef converts implicitly to int.
        /// </summary>
        public override bool IsInitializedExtended
        {
            get
            {
                return DataSetUtils.AreOrdinalsValid(new int[] { _compareColRef });
            }
        }

        public override void AfterBaseConfiguration(object sender, AfterBaseConfigurationArgs e)
        {
            string comparePropertyName = TypeConvertUtils.ToString(GetConfigurationProperty(e.ConfigurationRow, "COMP_PROP_NAME"));
            string compareOperator = TypeConvertUtils.ToString(GetConfigurationProperty(e.ConfigurationRow, "COMP_OPERATOR"));
            // The compared property is looked up on the target's own type, so both dates belong to
            // the same item type.
            _comparePropertyDef = ItemTypeDefCache.GetPropertyDef(TargetTypeName, comparePropertyName);
            _compareColRef = e.Host.GetOrdinal(new GetOrdinalArgs(this, _comparePropertyDef));
            _compareOperator = MiscUtils.ToCompareOperator(compareOperator);
            string expression;
            // When the code list has no text for the operator, the raw code is shown in
            // descriptions and messages instead.
            if (!CodeListCache.TryGetCodeText("COMPARISON_OPERATOR", compareOperator, out expression))
            {
                expression = compareOperator;
            }
            _comparisonOperatorExpression = expression;
        }

        public override IValidationReturn Validate(DataRow row)
        {
            RowValidationReturn validationReturn = null;
            if (DataSetUtils.IsCurrentRow(row))
            {
                validationReturn = new RowValidationReturn(row, this);

                // Starts as Indeterminate, so rows outside the window or missing either date are
                // neither passed nor failed.
                ValidationResultType resultType = ValidationResultType.Indeterminate;
                DateTime? targetStart = TypeConvertUtils.ToNullableDateTime(row[TargetStartColRef]);
                // The half-open window is tested on the target's start column: a start equal to
                // ValidationStart is inside, one equal to ValidationEnd is outside.
                if (targetStart != null && targetStart >= ValidationStart && targetStart < ValidationEnd)
                {
                    DateTime? targetValue = TypeConvertUtils.ToNullableDateTime(row[TargetValueColRef]);
                    DateTime? compareValue = TypeConvertUtils.ToNullableDateTime(row[_compareColRef]);
                    if (targetValue != null && compareValue != null)
                    {
                        // Once both dates are known the result defaults to Failed, and only an
                        // operator that is satisfied changes it to Passed.
                        resultType = ValidationResultType.Failed;
                        switch (_compareOperator)
                        {
                        case CompareOperator.Equal:
                            if ((targetValue == null && compareValue == null) ||
                                (targetValue != null && compareValue != null && targetValue == compareValue))
                            {
                                resultType = ValidationResultType.Passed;
                            }
                            break;
                        case CompareOperator.NotEqual:
                            if ((targetValue == null && compareValue != null) ||
                                (targetValue != null && compareValue == null) ||
                                (targetValue != null && compareValue != null && targetValue != compareValue))
                            {
                                resultType = ValidationResultType.Passed;
                            }
                            break;
                        // Example: with GreaterThan, a target one day after the compared date
                        // passes and an equal date fails; GreaterThanOrEqualTo passes both.
                        case CompareOperator.GreaterThan:
                            if (targetValue != null && compareValue != null && targetValue > compareValue)
                            {
                                resultType = ValidationResultType.Passed;
                            }
                            break;
                        case CompareOperator.GreaterThanOrEqualTo:
                            if (targetValue != null && compareValue != null && targetValue >= compareValue)
                            {
                                resultType = ValidationResultType.Passed;
                            }
                            break;
                        case CompareOperator.LessThan:
                            if (targetValue != null && compareValue != null && targetValue < compareValue)
                            {
                                resultType = ValidationResultType.Passed;
                            }
                            break;
                        case CompareOperator.LessThanOrEqualTo:
                            if (targetValue != null && compareValue != null && targetValue <= compareValue)
                            {
                                resultType = ValidationResultType.Passed;
                            }
                            break;
                        // An operator value with no case here throws instead of quietly returning
                        // Failed.
                        default:
                            throw new UnhandledCaseException(_compareOperator, "CompareOperator");
                        }
                        if (resultType == ValidationResultType.Failed)
                        {
                            // Uses the same default wording as InstanceDescription, naming the
                            // target, the operator text and the compared property.
                            validationReturn.Message = string.Format(Resources.ResMgr.GetString("Component.DateComparisonValidation.ErrorMessage",
                                "{0} should be {1} {2}"), TargetPropertyDef.Label, _comparisonOperatorExpression, _comparePropertyDef.Label);
                        }
                    }
                }
                validationReturn.ResultType = resultType;
            }
            validationReturn = validationReturn ?? RowValidationReturn.Empty;
            return validationReturn;
        }
    }
}
