/*
 * Extension methods that switch an EditText or TextView between an editable look and a read-only
 * look. Both public methods skip a null view and call one shared private helper, which sets the
 * enabled and focus flags and swaps the background drawable; each then picks the text colour from
 * DefaultColors.
 */
using Android.Widget;
using Velroren.AvocetVM.Client.Controls;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.UI;
using TinyIoC;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;

namespace Velroren.Avocet.Android.ClientObjects.Helpers
{
    public static class CustomControlExtension
    {
        /// <summary>
        /// Sets the edit text status.
        /// </summary>
        /// <param name="editText">The edit text.</param>
        /// <param name="status">if set to <c>true</c> [status].</param>
        public static void SetEditTextStatus(this EditText editText, bool status)
        {
            if (editText != null)
            {
                // Enabled, both focus flags and the background all follow status together, so a
                // false status also stops the view from taking touch focus.
                SetViewBackgroundAndFocusMode(editText, status);
                // True gives DefaultForegroundColour and false gives
                // DefaultForegroundReadOnlyColour, the same pair the custom control base class
                // uses as its defaults.
                editText.SetTextColor(status ? DefaultColors.DefaultForegroundColour : DefaultColors.DefaultForegroundReadOnlyColour);
            }

        }

        /// <summary>
        /// Sets the text view status.
        /// </summary>
        /// <param name="textView">The text view.</param>
        /// <param name="status">if set to <c>true</c> [status].</param>
        public static void SetTextViewStatus(this TextView textView, bool status)
        {
            if (textView != null)
            {
                SetViewBackgroundAndFocusMode(textView, status);
                textView.SetTextColor(status ? DefaultColors.DefaultForegroundColour : DefaultColors.DefaultForegroundReadOnlyColour);
            }


        }

        private static void SetViewBackgroundAndFocusMode(this View view, bool status)
        {
            if (view != null)
            {
                view.Enabled = status;
                view.FocusableInTouchMode = status;
                view.Focusable = status;
                // The background is chosen by status alone, so repeated calls with the same status
                // leave the view unchanged.
                view.SetBackgroundResource(status ? Resource.Drawable.text_edit_azure_64x32 : Resource.Drawable.text_edit_gray_64x32);
            }


        }

    }
}
