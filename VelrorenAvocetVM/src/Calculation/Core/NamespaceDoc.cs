/*
 * An empty internal class with no members or behaviour.
 */
namespace Velroren.AvocetVM.Calculation.Core
{
    class NamespaceDoc
    {
    }
}
