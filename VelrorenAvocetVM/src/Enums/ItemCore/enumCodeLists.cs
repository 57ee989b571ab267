/*
 * Names of code lists, with CodeListValues holding a nested class of known values per list. Only
 * ValidityType has one here, THEORETICAL.
 */
namespace Velroren.AvocetVM.Enums.ItemCore
{
    public class CodeLists
    {
        public const string ComparisonOperator = "COMPARISON_OPERATOR";
        public const string IncrementUom = "INCR_UOM";
        public const string SecurityProfile = "SECURITY_PROFILE";
        public const string ValidityType = "VALIDITY_TYPE";
    }

    public class CodeListValues
    {
        public class ValidityType
        {
            public const string Theoretical = "THEORETICAL";
        }
    }
}
