using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Velroren.Avocet.Android.ClientObjects.Utilities
{
    /// <summary>
    /// Soft keyboard helpers for activities and views.
    /// </summary>
    public static class ViewExtenstions
    {
        /// <summary>
        /// Hides the soft keyboard of the activity's focused view, if any.
        /// </summary>
        public static void HideSoftKeyboard(this Activity activity)
        {
            var focusedView = activity?.CurrentFocus;
            if (focusedView == null)
            {
                return;
            }

            var inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(focusedView.WindowToken, 0);
        }

        /// <summary>
        /// Hides the soft keyboard shown for the view and takes the focus from it.
        /// </summary>
        public static void HideSoftKeyboardAndClearFocus(this View view)
        {
            if (view == null)
            {
                return;
            }

            var inputMethodManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(view.WindowToken, 0);
            view.ClearFocus();
        }
    }
}
