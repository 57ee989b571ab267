/*
 * Switches the thread culture to a resolved culture name, first warning the user when that name
 * differs from the device culture. The async TrySetCulture calls _ShowUnableToSetRequestedCulture
 * first and, because of &&, sets the culture only when no warning was shown. After an alert it
 * returns false and leaves the culture unchanged. GetDeviceCulture is virtual and returns en-US
 * here; subclasses may override it to report another culture.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MobileResources;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Utilities;

namespace MobileClientObjectsShared.Utilities
{
    public class CultureChangeBase
    {
        protected const string ENUSCulture = "en-US";

        public async Task<bool> TrySetCulture(string resolvedCulture, CultureChangeMode cultureChangeMode, string appId, IOverlay overlay)
        {
            // Example: device fr-FR with resolved en-US shows the alert and returns false. Device
            // EN-us with resolved en-US compares equal ignoring case, so the culture is set and
            // the result is true.
            return (await _ShowUnableToSetRequestedCulture(resolvedCulture, cultureChangeMode, appId, overlay) && _TrySetCulture(resolvedCulture));
        }

        public bool TrySetCulture(string resolvedCulture)
        {
            return _TrySetCulture(resolvedCulture);
        }

        private bool _TrySetCulture(string resolvedCulture)
        {
            // An empty name, or one the framework does not recognise, returns false instead of
            // throwing and leaves the current culture as it was.
            if (string.IsNullOrEmpty(resolvedCulture))
            {
                return false;
            }

            try
            {
                ThreadUtils.CurrentCulture = CultureInfo.GetCultureInfo(resolvedCulture);
            }
            catch (CultureNotFoundException)
            {
                return false;
            }

            return true;
        }

        async Task<bool> _ShowUnableToSetRequestedCulture(string resolvedCulture, CultureChangeMode cultureChangeMode, string appId, IOverlay overlay)
        {
            string deviceCulture = GetDeviceCulture()?.Name;

            if (string.IsNullOrEmpty(deviceCulture) ||
                string.IsNullOrEmpty(resolvedCulture) ||
                deviceCulture.Equals(resolvedCulture, StringComparison.InvariantCultureIgnoreCase))
            {
                // Nothing to do. Continue loading normallly.
                return true;
            }
            string message = string.Empty;
            // Any other mode leaves the message empty, yet the alert is still shown and false is
            // still returned.
            switch (cultureChangeMode)
            {
                case CultureChangeMode.CultureNotAvailable:
                    message = string.Format(AppResources.CULTURE_NOT_AVAILABLE_ALERT, deviceCulture,
                        appId,
                        resolvedCulture);
                    break;
                case CultureChangeMode.OfflineCultureChange:
                    message = string.Format(AppResources.OFFLINE_CULTURE_CHANGE_ALERT, deviceCulture);
                    break;
            }
            overlay?.Hide();
            await UserDialogs.Instance.AlertAsync(message, AppResources.WARNING, ResMgr.GetString("MOBILE.OK", "OK"));

            // Something is not right.
            return false;
        }

        public virtual CultureInfo GetDeviceCulture()
        {
            return CultureInfo.GetCultureInfo(ENUSCulture);
        }

    }
}
