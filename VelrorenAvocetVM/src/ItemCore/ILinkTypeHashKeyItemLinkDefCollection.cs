/*
 * Declares a dictionary contract that maps LinkTypeHashKey to ItemLinkDef and exposes its keys and
 * values through the typed collections declared alongside.
 */
namespace Velroren.AvocetVM.ItemCore
{
    public interface ILinkTypeHashKeyItemLinkDefDictionary : ILinkTypeHashKeyItemLinkDefCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        ItemLinkDef this[LinkTypeHashKey key] { get; set; }

        ILinkTypeHashKeyCollection Keys { get; }

        IItemLinkDefCollection Values { get; }

        void Add(LinkTypeHashKey key, ItemLinkDef value);

        void Clear();

        /// <summary>
        /// Takes a key, not an entry or a value.
        /// </summary>
        bool Contains(LinkTypeHashKey key);

        void Remove(LinkTypeHashKey key);
    }

    /// <summary>
    /// Unlike the key and value collections, this base does not derive from ICollection, so it
    /// cannot be passed where a non-generic collection is expected.
    /// </summary>
    public interface ILinkTypeHashKeyItemLinkDefCollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        void CopyTo(LinkTypeHashKeyItemLinkDefEntry[] array, int arrayIndex);

        ILinkTypeHashKeyItemLinkDefEnumerator GetEnumerator();
    }
}
