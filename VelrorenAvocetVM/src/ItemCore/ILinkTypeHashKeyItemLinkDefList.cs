/*
 * Declares an index-addressed list of key and link-definition entries, sharing its base collection
 * contract with the dictionary form.
 */
namespace Velroren.AvocetVM.ItemCore
{
    public interface ILinkTypeHashKeyItemLinkDefList : ILinkTypeHashKeyItemLinkDefCollection
    {
        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        LinkTypeHashKeyItemLinkDefEntry this[int index] { get; set; }

        int Add(LinkTypeHashKeyItemLinkDefEntry entry);

        void Clear();

        /// <summary>
        /// Membership and removal here work on whole entries, while the dictionary form works on
        /// keys.
        /// </summary>
        bool Contains(LinkTypeHashKeyItemLinkDefEntry entry);

        int IndexOf(LinkTypeHashKeyItemLinkDefEntry entry);

        void Insert(int index, LinkTypeHashKeyItemLinkDefEntry entry);

        void Remove(LinkTypeHashKeyItemLinkDefEntry entry);

        void RemoveAt(int index);
    }
}
