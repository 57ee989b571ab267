/*
 * Declares typed collection and list contracts for LinkTypeHashKey, built the same way as the
 * ItemLinkDef ones, with members that take LinkTypeHashKey where ICollection and IList take
 * object.
 */
namespace Velroren.AvocetVM.ItemCore
{
    public interface ILinkTypeHashKeyList : ILinkTypeHashKeyCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        LinkTypeHashKey this[int index] { get; set; }

        int Add(LinkTypeHashKey value);

        void Clear();

        bool Contains(LinkTypeHashKey value);

        int IndexOf(LinkTypeHashKey value);

        void Insert(int index, LinkTypeHashKey value);

        void Remove(LinkTypeHashKey value);

        void RemoveAt(int index);
    }

    public interface ILinkTypeHashKeyCollection : System.Collections.ICollection
    {
        int Count { get; }

        bool IsSynchronized { get; }

        object SyncRoot { get; }

        void CopyTo(LinkTypeHashKey[] array, int arrayIndex);

        /// <summary>
        /// Returns ILinkTypeHashKeyEnumerator, so foreach yields LinkTypeHashKey values without
        /// casts.
        /// </summary>
        ILinkTypeHashKeyEnumerator GetEnumerator();
    }
}
