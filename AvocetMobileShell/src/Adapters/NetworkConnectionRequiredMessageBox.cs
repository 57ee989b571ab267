/*
 * Shows an error dialog telling the user they are offline and must connect to the network to do
 * the action named by Title. The static field holds the most recent dialog wrapper, and each call
 * replaces it with a new wrapper bound to the given activity. The message text is built first, and
 * then showing the dialog is posted to that activity's UI thread.
 */
using Velroren.Avocet.Android.ClientObjects.UI;
using Android.App;
using Android.Content;
using Velroren.AvocetVM.Client.Mobile.Settings;
using TinyIoC;
using Resources = Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.UI;
using System;

namespace AvocetMobile.Shell.Adapters
{
    public static class NetworkConnectionRequiredMessageBox
    {

        /// <summary>
        /// Resolved from the TinyIoC container once, when the class is first used.
        /// </summary>
        private static readonly ISettingsService _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
        private static MessageBoxWrapperAndroid _messageBox;


        public static void PresentNetworkConnectionRequiredMessageBox(string Title, Activity activity, bool ignoreWorkOffline = false)
        {
            if (_messageBox != null)
            {
                _messageBox = null;
            }
            _messageBox = new MessageBoxWrapperAndroid(activity);
            string message = GetNetworkConnectionRequiredMessage(Title, ignoreWorkOffline);

            // Only the show is posted to the UI thread, so this method returns before the dialog
            // is shown or closed.
            activity.RunOnUiThread(async () =>
            {
                await
                _messageBox.ShowAsync(message, Title, DialogButtonActionList.OK, MessageBoxWrapperImage.Error);
            });
        }


        public static string GetNetworkConnectionRequiredMessage(string Title, bool ignoreWorkOffline = false)
        {
            // Title fills the {0} slot: with the fallback text, "Sync" gives "You are offline.
            // Please be online and connect to network to Sync."
            return string.Format(Resources.ResMgr.GetString("MOBILE.WorkOfflineEnabledAlert", "You are offline. Please be online and connect to network to {0}."), Title);
        }
    }
}
