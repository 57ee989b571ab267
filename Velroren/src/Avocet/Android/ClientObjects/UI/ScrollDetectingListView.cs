using Android.Content;
using Android.Util;
using Android.Widget;

namespace Velroren.Avocet.Android.ClientObjects.UI
{
    /// <summary>
    /// A listview class to detect user scroll in lsitview.
    /// </summary>
    public class ScrollDetectingListView : ListView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        public ScrollDetectingListView(Context context) : base(context)
        { 
		}
        
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context"></param>
		/// <param name="attrs"></param>
		public ScrollDetectingListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        { 
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context"></param>
		/// <param name="attrs"></param>
		/// <param name="defStyleAttr"></param>
		public ScrollDetectingListView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context"></param>
		/// <param name="attrs"></param>
		/// <param name="defStyleAttr"></param>
		/// <param name="defStyleRes"></param>
		public ScrollDetectingListView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

		/// <summary>
		/// Gets the offset of vertical scrolling
		/// </summary>
		/// <returns></returns>
		public int GetVerticalScrollOffset()
        {
            // Exposes the protected ComputeVerticalScrollOffset so code outside the view can read
            // how far the list has scrolled.
            return ComputeVerticalScrollOffset();
        }
    }
}
