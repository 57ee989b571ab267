/*
 * String tokens for comparison operators. Not-equal is written "<>", and set membership is the
 * word "In" rather than a symbol.
 */
namespace Velroren.AvocetVM.Enums
{
    public class ComparisonOperatorsEnum
    {
        public const string Equal = "=";
        public const string NotEqual = "<>";
        public const string GreaterThan = ">";
        public const string GreaterThanOrEqual = ">=";
        public const string LessThan = "<";
        public const string LessThanOrEqual = "<=";
        public const string In = "In";
    }
}
