/*
 * Checks that a row has a value for the target property at times inside the validation window.
 * Validate reads the row's start column first. Inside the window it tests the target value for
 * presence; outside it the row stays Indeterminate, except when the start column is itself the
 * missing value. Rows that are not current get the shared empty return, and failures carry a
 * localized message naming the property.
 */
using System.Data;
using System.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Validation
{
    /// <summary>
    /// This RowValidation validates that the target has a value.
    /// </summary>
    public class ExistsValidation : RowValidationBase
    {
        public ExistsValidation()
        { }

        /// <summary>
        /// Configures through the base with a newly generated id; the parameterless constructor
        /// above does no configuration at all.
        /// </summary>
        public ExistsValidation(IValidationHost host, string itemId, string itemTypeName,
            string targetTypeName, string targetPropertyName, ValidationLevel level, System.DateTime start, System.DateTime end)
        {
            string validationId = MiscUtils.NewId();
            Configure(host, itemId, itemTypeName, validationId, targetTypeName,
                targetPropertyName, level, start, end);
        }

        public override string ValidationTypeName
        {
            get { return "VALID_VALEXIST"; }
        }

        public override bool IsValidTargetPropertyType(string propertyType)
        {
            // Accepts any property type listed in PropertyTypes.AllTypes.
            return ItemCore.PropertyTypes.AllTypes.Contains(propertyType);
        }

        public override object GetConfigurationValue(string propertyName)
        {
            return null;
        }

        public override string InstanceDescription
        {
            get { return ResMgr.GetString("Component.ExistsValidation.Description", "ExistsValidation"); }
        }

        public override IValidationReturn Validate(DataRow row)
        {
            RowValidationReturn validationReturn;
            if (DataSetUtils.IsCurrentRow(row))
            {
                validationReturn = new RowValidationReturn(row, this);
                ValidationResultType resultType = ValidationResultType.Indeterminate;
                System.DateTime? targetStart = TypeConvertUtils.ToNullableDateTime(row[TargetStartColRef]);
                if (targetStart != null && targetStart >= ValidationStart && targetStart < ValidationEnd)
                {
                    resultType = ValidationResultType.Passed;
                    // CODE, TEXT and ITEM values count as missing when their string form is null
                    // or empty, so an empty string fails too. All other types fail only when
                    // DataRow.IsNull reports a null.
                    switch (TargetPropertyDef.Type)
                    {
                    case "CODE":
                    case "TEXT":
                    case "ITEM":
                        if (string.IsNullOrEmpty(TypeConvertUtils.ToString(row[TargetValueColRef])))
                        {
                            resultType = ValidationResultType.Failed;
                        }
                        break;
                    default:
                        if (row.IsNull(TargetValueColRef))
                        {
                            resultType = ValidationResultType.Failed;
                        }
                        break;
                    }
                    if (resultType == ValidationResultType.Failed)
                    {
                        // The message includes the row's start time, formatted by
                        // DateUtils.ToShortestString.
                        validationReturn.Message = string.Format(Resources.ResMgr.GetString("Component.ExistsValidation",
                            "The value for {0} is missing at {1}."),
                            TargetPropertyDef.Label, DateUtils.ToShortestString(targetStart.Value));
                    }
                }
                else if(targetStart == null && this.TargetStartColRef.Index == this.TargetValueColRef.Index)
                {
                    // Reached when the start is null and the start and value columns share an
                    // index, meaning the target property is the start itself. The row then fails
                    // with a message that has no time, and the label comes from a lookup by
                    // property name rather than from TargetPropertyDef.
                    resultType = ValidationResultType.Failed;
                    validationReturn.Message = string.Format(Resources.ResMgr.GetString("Component.ExistsValidationStart",
                            "The value for {0} is missing."),
                            ItemTypeDefCache.GetPropertyDef(this.TargetTypeName, this.TargetPropertyName).Label);
                }
                validationReturn.ResultType = resultType;
            }
            else
            {
                validationReturn = RowValidationReturn.Empty;
            }
            return validationReturn;
        }
    }
}
