using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace Velroren.Avocet.Android.ClientObjects.UI
{    
    /// <summary>
    /// A togglable view pager which allows enable and disable flipping.
    /// </summary>
    public class TogglableViewPager : ViewPager
    {
        /// <summary>
        /// Starts enabled, so a pager behaves like a plain ViewPager until SetPagingEnabled(false)
        /// is called.
        /// </summary>
        private bool _isPagingEnabled = true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        public TogglableViewPager(Context context) : base(context)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        /// <param name="attrs"></param>
        public TogglableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Toggles the input from user.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnTouchEvent(MotionEvent e)
        {
            // When disabled, returns false without passing the event to ViewPager, so drags cannot
            // move the page.
            return _isPagingEnabled && base.OnTouchEvent(e);
        }

        /// <summary>
        /// Function to Intercept touch events.
        /// </summary>
        /// <param name="ev">Event arguments.</param>
        /// <returns></returns>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // Also blocks interception so a disabled pager never steals touches from its child
            // views; both overrides must agree.
            return _isPagingEnabled && base.OnInterceptTouchEvent(ev);
        }

        /// <summary>
        /// Function to enable or disable the flipping.
        /// </summary>
        /// <param name="enabled">Boolean value to indicate wheather to disable or enable.</param>
        public void SetPagingEnabled(bool enabled)
        {
            // Affects only user swipes; page changes made from code still apply.
            _isPagingEnabled = enabled;
        }
    }
}
