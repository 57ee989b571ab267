/*
 * Two string codes for link cardinality: "1" for one and "*" for many.
 */
namespace Velroren.AvocetVM.Enums
{
    public class CardinalityEnum
    {
        public const string One = "1";
        public const string Many = "*";
    }
}
