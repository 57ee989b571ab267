/*
 * Declares an enumerator whose Current is typed as ItemLinkDef instead of object.
 */
namespace Velroren.AvocetVM.ItemCore
{
    public interface IItemLinkDefEnumerator : System.Collections.IEnumerator
    {
        ItemLinkDef Current { get; }

        bool MoveNext();

        void Reset();
    }
}
