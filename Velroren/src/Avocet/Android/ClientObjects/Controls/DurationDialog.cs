/*
 * Declares the callback a duration dialog uses to return the chosen duration as a string, along
 * with the dialog that raised it.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Java.Lang;
using Android.Views.InputMethods;
using Velroren.AvocetVM.UI;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    public delegate void DurationDelegate(object dialog, string duration);
}
