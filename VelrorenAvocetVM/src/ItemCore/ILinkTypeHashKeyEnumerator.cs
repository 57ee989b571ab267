/*
 * Declares an enumerator whose Current is typed as LinkTypeHashKey instead of object.
 */
namespace Velroren.AvocetVM.ItemCore
{
    public interface ILinkTypeHashKeyEnumerator : System.Collections.IEnumerator
    {
        LinkTypeHashKey Current { get; }

        bool MoveNext();

        void Reset();
    }
}
