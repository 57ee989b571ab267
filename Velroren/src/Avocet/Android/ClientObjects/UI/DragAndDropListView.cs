using Android.Content;
using Android.Widget;

namespace Velroren.Avocet.Android.ClientObjects.UI
{
    /// <summary>
    /// A list view whose rows can be dragged by the handler view the adapter names.
    /// </summary>
    public class DragAndDropListView : ListView
    {
        public DragAndDropListView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Implemented by adapters that take part in dragging and dropping the rows.
        /// </summary>
        public interface IOnItemDragAndDropListener
        {
        }
    }
}
