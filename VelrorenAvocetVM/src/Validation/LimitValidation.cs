using System.Data;
using System.Linq;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Validation
{
    /// <summary>
    /// This RowValidation validates that the target value falls within the configured high and/or low limits.
    /// </summary>
    public class LimitValidation : RowValidationBase
    {
        #region Fields

        /// <summary>
        /// Column ordinals of the HIGH and LOW properties in the configuration table. The value -1
        /// means they have not been looked up yet.
        /// </summary>
        int _highOrdinal = -1;
        int _lowOrdinal = -1;

        /// <summary>
        /// Inclusive bounds. An unset high is decimal.MaxValue and an unset low is
        /// -decimal.MaxValue.
        /// </summary>
        decimal _high;
        decimal _low;

        string _highExpression;
        string _lowExpression;

        #endregion

        /// <summary>
        /// Useful for unit testing to reduce to single statement. Can't set OrderingInGroup this way.
        /// </summary>
        public LimitValidation()
        { }

        public override string ValidationTypeName { get { return "VALID_LIMIT"; } }

        public override object GetConfigurationValue(string propertyName)
        {
            object value = null;
            switch (propertyName)
            {
            case "HIGH":
                // An unset bound is reported as null rather than as the extreme value that
                // replaced it.
                value = _high != decimal.MaxValue ? (decimal?)_high : null;
                break;
            case "LOW":
                value = _low != -decimal.MaxValue ? (decimal?)_low : null;
                break;
            default:
                break;
            }
            return value;
        }

        public override bool IsValidTargetPropertyType(string propertyType)
        {
            return ItemCore.PropertyTypes.NumericTypes.Contains(propertyType);
        }

        public override bool AppliesToTargetProperty(string propertyName)
        {
            bool appliesTo = false;
            if (propertyName == TargetPropertyName)
            {
                appliesTo = true;
            }
            return appliesTo;
        }

        public override string InstanceDescription
        {
            get
            {
                return string.Format(Resources.ResMgr.GetString("Component.LimitValidation.InstanceDescription",
                    "Bounds ({0}, {1})"), _lowExpression, _highExpression);
            }
        }

        public override IValidationReturn Validate(DataRow row)
        {
            RowValidationReturn validationReturn = null;
            if (DataSetUtils.IsCurrentRow(row))
            {
                validationReturn = new RowValidationReturn(row, this);
                // The result stays Indeterminate when the start time is null, outside the
                // half-open window [ValidationStart, ValidationEnd), or the value is null.
                ValidationResultType resultType = ValidationResultType.Indeterminate;
                System.DateTime? targetStart = TypeConvertUtils.ToNullableDateTime(row[TargetStartColRef]);
                if (targetStart != null && targetStart >= ValidationStart && targetStart < ValidationEnd)
                {
                    decimal? value = TypeConvertUtils.ToNullableDecimal(row[TargetValueColRef]);
                    if (value != null)
                    {
                        resultType = ValidationResultType.Passed;
                        // Both bounds are inclusive. For example, with low 0 and high 10, a value
                        // of 10 passes and 10.5 fails.
                        if (value > _high || value < _low)
                        {
                            validationReturn.Message = 
                                string.Format(Resources.ResMgr.GetString("Component.LimitValidation.Error",
                                    "Value is out of bounds ({0}, {1})"), _lowExpression, _highExpression);
                            resultType = ValidationResultType.Failed;
                        }
                    }
                }
                validationReturn.ResultType = resultType;
            }
            // Rows that are not current get RowValidationReturn.Empty instead of a result tied to
            // the row.
            validationReturn = validationReturn ?? RowValidationReturn.Empty;
            return validationReturn;
        }

        public override void AfterBaseConfiguration(object sender, AfterBaseConfigurationArgs e)
        {
            // Ordinals are resolved on the first call only, and later configuration rows are read
            // through the cached positions.
            if (_highOrdinal == -1)
            {
                _highOrdinal = e.ConfigurationRow.Table.Columns[ItemTypeDefCache.GetPropertyDef(ValidationTypeName, "HIGH").PropertyColumn].Ordinal;
                _lowOrdinal = e.ConfigurationRow.Table.Columns[ItemTypeDefCache.GetPropertyDef(ValidationTypeName, "LOW").PropertyColumn].Ordinal;
            }

            _high = TypeConvertUtils.ToNullableDecimal(e.ConfigurationRow[_highOrdinal]) ?? decimal.MaxValue;
            _low = TypeConvertUtils.ToNullableDecimal(e.ConfigurationRow[_lowOrdinal]) ?? -decimal.MaxValue;
            _highExpression = ValidationUtils.GetBoundExpression(_high, decimal.MaxValue, TargetPropertyDef);
            _lowExpression = ValidationUtils.GetBoundExpression(_low, -decimal.MaxValue, TargetPropertyDef);
        }
    }
}
