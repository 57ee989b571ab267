/*
 * Declares typed collection and list contracts for ItemLinkDef that repeat the ICollection and
 * IList-style members, using ItemLinkDef where those use object.
 */
namespace Velroren.AvocetVM.ItemCore
{
    public interface IItemLinkDefList : IItemLinkDefCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        ItemLinkDef this[int index] { get; set; }

        /// <summary>
        /// Returns an int, the same shape as the non-generic IList.Add.
        /// </summary>
        int Add(ItemLinkDef value);

        void Clear();

        bool Contains(ItemLinkDef value);

        int IndexOf(ItemLinkDef value);

        void Insert(int index, ItemLinkDef value);

        void Remove(ItemLinkDef value);

        void RemoveAt(int index);
    }

    public interface IItemLinkDefCollection : System.Collections.ICollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        void CopyTo(ItemLinkDef[] array, int arrayIndex);

        /// <summary>
        /// Returns IItemLinkDefEnumerator, whose Current is typed as ItemLinkDef.
        /// </summary>
        IItemLinkDefEnumerator GetEnumerator();
    }
}
