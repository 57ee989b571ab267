/*
 * Declares shared application data: the settings service, a settable route list and the current
 * route.
 */
using Velroren.AvocetVM.Client.Mobile.Settings;
using System.Collections.Generic;

namespace AvocetMobile.Shell.DataModels
{
    public interface IApplicationData
    {
        ISettingsService SettingsService { get; }

        List<RouteModel> Routes { get; set; }

        RouteModel CurrentRoute { get; set; }
    }
}
