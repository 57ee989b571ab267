using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.Avocet.Android.ClientObjects.Screens
{
    /// <summary>
    /// Derivates from InputScreenBaseAndroid to add support specifically for native multi-insert layout
    /// This class only exists to ensure compatibility with multiple inheritance (multi screens dervied)
    /// </summary>
    public class MultiInputScreenBaseAndroid : InputScreenBaseAndroid
    {

        /// <summary>
        /// Adds no members of its own. The context, screen id and controller go straight to the
        /// base chain, so construction behaves exactly as for InputScreenBaseAndroid.
        /// </summary>
        public MultiInputScreenBaseAndroid(global::Android.App.Activity context, String screenId, IScreenController controller)
            : base(context, screenId, controller)
        {

        }
    }
}
