/*
 * Declares an empty internal class with no members in the Calculation namespace.
 */
namespace Velroren.AvocetVM.Calculation
{
    internal class NamespaceDoc
    {
    }
}
