using Android.App;
using AvocetMobile.Services;
using TinyIoC;
using Velroren.AvocetVM.Client.Mobile.Settings;

namespace AvocetMobile.Shell.Utilities
{
    /// <summary>
    /// Applies the theme chosen in the settings to a screen.
    /// </summary>
    public static class ThemeUtils
    {
        /// <summary>
        /// Sets the style "AvocetDataEntry.&lt;theme&gt;" of the selected theme on the activity, when
        /// the app has such a style; otherwise the activity keeps its theme.
        /// </summary>
        public static void LoadTheme(Activity activity)
        {
            var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>() as SettingsService;
            if (activity == null || string.IsNullOrEmpty(settingsService?.Theme))
            {
                return;
            }

            int themeId = activity.Resources.GetIdentifier("AvocetDataEntry." + settingsService.Theme, "style", activity.PackageName);
            if (themeId != 0)
            {
                activity.SetTheme(themeId);
            }
        }
    }
}
