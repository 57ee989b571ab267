/*
 * Declares an empty internal class in the column-reference namespace.
 */
namespace Velroren.AvocetVM.Data.ColRef {
    internal class NamespaceDoc {
    }
}
