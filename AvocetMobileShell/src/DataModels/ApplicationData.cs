namespace AvocetMobile.Shell.DataModels
{
    using System.Collections.Generic;
    using Velroren.AvocetVM.Client.Mobile.Settings;

    /// <summary>
    /// Shared app state: the user's routes and the route being worked on.
    /// </summary>
    public class ApplicationData : IApplicationData
    {
        public ISettingsService SettingsService { get; private set; }

        /// <summary>
        /// Routes assigned to logged-in user
        /// </summary>
        public List<RouteModel> Routes { get; set; }

        /// <summary>
        /// Consists if Route object and all the Stops available in it
        /// </summary>
        public RouteModel CurrentRoute { get; set; }

        public ApplicationData(ISettingsService settingsService)
        {
            this.SettingsService = settingsService;
        }
    }
}
