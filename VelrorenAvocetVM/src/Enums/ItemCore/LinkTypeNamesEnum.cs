/*
 * Holds the link type name used to link an item to a network.
 */
namespace Velroren.AvocetVM.Enums.ItemCore
{
    public class LinkTypeNamesEnum
    {
        public const string ItemToNetwork = "NET_ITEM";
    }
}
