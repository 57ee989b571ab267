/*
 * Concrete input screen that adds no behaviour of its own; its constructor takes an Activity,
 * which matches the base class's casts of Context to Activity when it posts work to the UI thread.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Mobile.Screens;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Mobile.Controls;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.UI;
using Object = Java.Lang.Object;
using Android.App;

namespace Velroren.Avocet.Android.ClientObjects.Screens
{
    public class TransInputScreenBaseAndroid : InputScreenBaseAndroid, IScreen, ILayoutForm, IInputControlContainer, IDisposable
    {
        public TransInputScreenBaseAndroid(Activity context, string screenID, IScreenController controller) : base(context, screenID, controller)
        {
        }
    }
}
