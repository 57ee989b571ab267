/*
 * A row validation that checks a numeric target property against another property of the same row
 * using one of six comparison operators. It is configured in one of two ways. The long constructor
 * sets it up in-line, or, after the parameterless constructor, AfterBaseConfiguration reads the
 * compare property name and operator from a configuration row. Both paths resolve the compare
 * property's definition and ask the host for its column reference. Validate reads both values as
 * nullable decimals and applies the optional transforms. It yields Passed or Failed, with a
 * message on failure, or Indeterminate when the row is outside the date window or a value is
 * missing.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;

using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.Validation
{
    public class CompareValidation : RowValidationBase
    {
        /// <summary>
        /// A new ID for each instance, passed as the unique ID on the in-line configuration path.
        /// </summary>
        readonly string _defaultUniqueId = MiscUtils.NewId();

        private CompareOperator _compareOperator;
        /// <summary>
        /// Operator text used in InstanceDescription and in the failure message.
        /// </summary>
        private string _comparisonOperatorExpression;
        private DbColRef _compareColRef;
        private ItemPropertyDef _comparePropertyDef;
        /// <summary>
        /// Optional hooks that receive the row and the converted value and return the value
        /// actually compared; a null hook leaves the value unchanged.
        /// </summary>
        private CompareValidationTransformOperand _valueTransform;
        private CompareValidationTransformOperand _compareTransform;
        /// <summary>
        /// Set only by the in-line constructor; while it is true, AfterBaseConfiguration leaves the
        /// compare settings untouched.
        /// </summary>
        private bool _isConfigured;

        public CompareValidation()
        { }

        /// <summary>
        /// Short form with no transforms and no expression resolver, so the operator text comes
        /// from MiscUtils.ToString.
        /// </summary>
        public CompareValidation(IValidationHost host, string itemId, string itemTypeName, string targetTypeName, string targetPropertyName,
            string comparePropertyName, CompareOperator compareOperator, ValidationLevel level)
            : this(host, itemId, itemTypeName, targetTypeName, targetPropertyName, comparePropertyName, compareOperator, level, null, null, null)
        {
        }

        public CompareValidation(IValidationHost host, string itemId, string itemTypeName, string targetTypeName, string targetPropertyName,
            string comparePropertyName, CompareOperator compareOperator, ValidationLevel level,
            CompareValidationTransformOperand valueTransform, CompareValidationTransformOperand compareTransform,
            ResolveCompareExpression resolveCompareExpr)
        {
            _isConfigured = true;
            Configure(host, itemId, itemTypeName, uniqueId: _defaultUniqueId, targetTypeName: targetTypeName, targetPropertyName: targetPropertyName, level: level,
                start: ItemDates.Start, end: ItemDates.End);
            // Relies on TargetTypeName and Host from the base class, so this must follow the
            // Configure call that receives both values.
            _comparePropertyDef = ItemTypeDefCache.GetPropertyDef(TargetTypeName, comparePropertyName);
            _compareColRef = Host.GetOrdinal(new GetOrdinalArgs(this, _comparePropertyDef));
            _valueTransform = valueTransform;
            _compareTransform = compareTransform;
            _compareOperator = compareOperator;
            // A caller-supplied resolver can choose the operator's display text; without one,
            // MiscUtils.ToString renders it.
            if (resolveCompareExpr != null)
                _comparisonOperatorExpression = resolveCompareExpr(_compareOperator);
            else
                _comparisonOperatorExpression = MiscUtils.ToString(_compareOperator);
        }

        public override string ValidationTypeName
        {
            [DebuggerStepThrough]
            get { return "VALID_COMPARE"; }
        }

        public override string InstanceDescription
        {
            // Fills the "{0} {1} {2}" pattern, or its resource text, with the target label, the
            // operator text and the compare label.
            get { return string.Format(ResMgr.GetString("Component.CompareValidation.Description", "{0} {1} {2}"), TargetPropertyDef.Label, _comparisonOperatorExpression, _comparePropertyDef.Label); }
        }

        public override object GetConfigurationValue(string propertyName)
        {
            // Any name other than the two configuration keys returns null.
            object value = null;
            switch (propertyName)
            {
                case "COMP_PROP_NAME": value = _comparePropertyDef.Name; break;
                case "COMP_OPERATOR": value = MiscUtils.ToString(_compareOperator); break;
            }
            return value;
        }

        public override bool IsValidTargetPropertyType(string propertyType)
        {
            // Limits targets to numeric property types, which matches the decimal conversion in
            // Validate.
            return PropertyTypes.NumericTypes.Contains(propertyType);
        }

        public override void AfterBaseConfiguration(object sender, AfterBaseConfigurationArgs e)
        {
            // Reads the two settings from the configuration row, using the columns that this
            // validation type's own property definitions name. It then rebuilds the same state as
            // the in-line constructor. On this path the operator text always comes from
            // MiscUtils.ToString.
            if (!_isConfigured)
            {
                //In-line configuration already handled
                string compPropName = TypeConvertUtils.ToString(e.ConfigurationRow[ItemTypeDefCache.GetPropertyDef(this.ValidationTypeName, "COMP_PROP_NAME").PropertyColumn]);
                string compOperator = TypeConvertUtils.ToString(e.ConfigurationRow[ItemTypeDefCache.GetPropertyDef(this.ValidationTypeName, "COMP_OPERATOR").PropertyColumn]);
                _comparePropertyDef = ItemTypeDefCache.GetPropertyDef(TargetTypeName, compPropName);
                _compareColRef = Host.GetOrdinal(new GetOrdinalArgs(this, _comparePropertyDef));
                _compareOperator = MiscUtils.ToCompareOperator(compOperator);
                _comparisonOperatorExpression = MiscUtils.ToString(_compareOperator);
            }
        }

        public override bool IsInitializedExtended
        {
            // Counts as initialized only when the compare column reference is a valid ordinal.
            get { return DataSetUtils.AreOrdinalsValid((int)_compareColRef); }
        }

        public override IValidationReturn Validate(DataRow row)
        {
            RowValidationReturn validationReturn = null;
            // Rows that are not current get RowValidationReturn.Empty instead of a result.
            if (DataSetUtils.IsCurrentRow(row))
            {
                validationReturn = new RowValidationReturn(row, this);
                ValidationResultType validationResult = ValidationResultType.Indeterminate;
                var targetStart = TypeConvertUtils.ToNullableDateTime(row[(int)TargetStartColRef]);
                // The window is half-open: a start equal to ValidationStart is inside, while a
                // start equal to ValidationEnd, or a null start, leaves the result Indeterminate.
                if (targetStart != null && targetStart >= ValidationStart && targetStart < ValidationEnd)
                {
                    decimal? val = TypeConvertUtils.ToNullableDecimal(row[(int)TargetValueColRef]);
                    decimal? comp = TypeConvertUtils.ToNullableDecimal(row[(int)_compareColRef]);
                    // Transforms run after conversion, so a hook can turn a null into a value or a
                    // value into null before the HasValue check.
                    if (_valueTransform != null)
                        val = _valueTransform(row, val);
                    if (_compareTransform != null)
                        comp = _compareTransform(row, comp);
                    if (val.HasValue && comp.HasValue)
                    {
                        // Starts as Failed so each case only has to set Passed. For example, val 5
                        // and comp 7 fail GreaterThan but pass LessThan and NotEqual.
                        validationResult = ValidationResultType.Failed;
                        switch (_compareOperator)
                        {
                            case CompareOperator.Equal:
                                if (val == comp)
                                    validationResult = ValidationResultType.Passed;
                                break;
                            case CompareOperator.NotEqual:
                                if (val != comp)
                                    validationResult = ValidationResultType.Passed;
                                break;
                            case CompareOperator.GreaterThan:
                                if (val > comp)
                                    validationResult = ValidationResultType.Passed;
                                break;
                            case CompareOperator.GreaterThanOrEqualTo:
                                if (val >= comp)
                                    validationResult = ValidationResultType.Passed;
                                break;
                            case CompareOperator.LessThan:
                                if (val < comp)
                                    validationResult = ValidationResultType.Passed;
                                break;
                            case CompareOperator.LessThanOrEqualTo:
                                if (val <= comp)
                                    validationResult = ValidationResultType.Passed;
                                break;
                            default:
                                // An operator outside the six handled cases throws instead of
                                // producing a result.
                                throw new UnhandledCaseException(_compareOperator, "CompareOperator");
                        }
                        // Only failures get a message, built from the target label, the operator
                        // text and the compare label.
                        if (validationResult == ValidationResultType.Failed)
                            validationReturn.Message = string.Format(ResMgr.GetString("Component.CompareValidation.Error", "{0} should be {1} {2}"), 
                                TargetPropertyDef.Label, _comparisonOperatorExpression, _comparePropertyDef.Label);
                    }
                }
                validationReturn.ResultType = validationResult;
            }
            // A current row always gets its own return object, while any other row falls back to
            // the shared empty result.
            return validationReturn ?? RowValidationReturn.Empty;
        }
    }
}
