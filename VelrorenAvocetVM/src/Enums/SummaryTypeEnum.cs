/*
 * Upper-case summary codes: the aggregates AVG, MAX, MIN, SUM and COUNT, plus FIRST, LAST, CUSTOM
 * and SUB.
 */
namespace Velroren.AvocetVM.Enums
{
    public class SummaryTypeEnum
    {
        public const string Avg = "AVG";
        public const string Custom = "CUSTOM";
        public const string Max = "MAX";
        public const string Min = "MIN";
        public const string Sub = "SUB";
        public const string Sum = "SUM";
        public const string First = "FIRST";
        public const string Last = "LAST";
        public const string Count = "COUNT";
    }
}
