using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Velroren.AvocetVM.Utilities
{
    // ReSharper disable once InconsistentNaming
    public class ObservableCollectionWithListSync<T>:ObservableCollection<T>
    {
        List<T> listToSyncWith;

        /// <summary>
        /// The list is held by reference and mirrored index by index, so it must start empty like
        /// this collection.
        /// </summary>
        public ObservableCollectionWithListSync(List<T> listToSyncWith)
        {
            this.listToSyncWith = listToSyncWith;
        }
        protected override void ClearItems()
        {
            // The base change runs first, so the list is left untouched if the base call throws.
            base.ClearItems();
            listToSyncWith.Clear();
        }
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            listToSyncWith.Insert(index, item);
        }
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            listToSyncWith.RemoveAt(index);
        }
        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            listToSyncWith[index] = item;
        }
        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            T movedItem = listToSyncWith[oldIndex];
            listToSyncWith.RemoveAt(oldIndex);
            listToSyncWith.Insert(newIndex, movedItem);
        }
    }
}
