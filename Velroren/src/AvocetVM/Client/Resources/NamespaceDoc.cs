/*
 * Declares an empty internal class with no members in this namespace.
 */
namespace Velroren.AvocetVM.Client.Resources
{
    internal class NamespaceDoc { }
}
