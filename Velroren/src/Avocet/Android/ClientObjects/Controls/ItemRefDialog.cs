/*
 * Declares the callback an item reference dialog invokes to pass the picked ItemSelection back to
 * its caller.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Client.UI;
using static Android.Views.View;
using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
using Java.Interop;
using Android.Support.V4.App;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    /// <summary>
    /// The dialog arrives typed as object, so a handler must cast it before using any dialog
    /// members.
    /// </summary>
    public delegate void ItemRefDelegate(object dialog, ItemSelection item);
}
