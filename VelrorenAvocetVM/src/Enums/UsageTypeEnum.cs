/*
 * Two usage codes: PRORATED or WHOLE.
 */
namespace Velroren.AvocetVM.Enums
{
    public class UsageTypeEnum
    {
        public const string Prorated = "PRORATED";
        public const string Whole = "WHOLE";
    }
}
