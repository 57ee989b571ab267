/*
 * Namespace anchor for the item core types that follow.
 */
namespace Velroren.AvocetVM.ItemCore
{
    class NamespaceDoc
    {
    }
}
