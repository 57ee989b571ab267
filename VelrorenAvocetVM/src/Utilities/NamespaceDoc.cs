/*
 * Empty internal class with no members in the Utilities namespace.
 */
namespace Velroren.AvocetVM.Utilities
{
    class NamespaceDoc
    {
    }
}
