namespace Velroren.Avocet.Android.ClientObjects.UI
{
    /// <summary>
    /// An interface providing the possibility for the adapter to specify the drag handler.
    /// </summary>
    public interface IDragAndDropAdapter : global::Android.Widget.IListAdapter, DragAndDropListView.IOnItemDragAndDropListener
    {
        /// <summary>
        /// Resource id of the view that starts a drag in each row.
        /// </summary>
        int getDragHandler();
    }
}
