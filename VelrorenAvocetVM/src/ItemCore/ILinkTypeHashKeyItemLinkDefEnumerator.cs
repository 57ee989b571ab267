/*
 * Declares a dictionary enumerator that gives each entry whole, through Current and Entry, and
 * split into Key and Value.
 */
namespace Velroren.AvocetVM.ItemCore
{
    public interface ILinkTypeHashKeyItemLinkDefEnumerator
    {
        LinkTypeHashKeyItemLinkDefEntry Current { get; }

        LinkTypeHashKeyItemLinkDefEntry Entry { get; }

        LinkTypeHashKey Key { get; }

        ItemLinkDef Value { get; }

        bool MoveNext();

        void Reset();
    }
}
