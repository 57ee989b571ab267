/*
 * Upper-case name strings for two item types.
 */
namespace Velroren.AvocetVM.Enums.ItemCore
{
    public class ItemTypeNamesEnum
    {
        public const string Network = "NETWORK";
        public const string Completion = "COMPLETION";
    }
}
