/*
 * Empty class in the JoinDefs namespace, with no members or behavior.
 */
namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
    class NamespaceDoc
    {
    }
}
