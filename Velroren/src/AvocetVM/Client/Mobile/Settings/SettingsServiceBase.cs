namespace Velroren.AvocetVM.Client.Mobile.Settings
{
    using System;

    /// <summary>
    /// Represent the base class for all the different settings. It provides common behaviors
    /// that are inherited by the other services.
    /// </summary>
    public class SettingsServiceBase
    {
        /// <summary>
        /// Calculate the navigation date defaults.
        /// </summary>
        /// <param name="navigationDateMode"></param>
        /// <param name="lastDateEntered"></param>
        /// <returns></returns>
        protected DateTime GetDefaultNavigationDate(NavigationDateMode navigationDateMode, DateTime lastDateEntered)
        {
            // None and unknown modes fall back to today; every result is stamped UTC without
            // shifting the clock value, so a local midnight becomes the same wall time marked UTC.
            switch (navigationDateMode)
            {
                case NavigationDateMode.None:
                case NavigationDateMode.Today:
                    return DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
                case NavigationDateMode.Yesterday:
                    return DateTime.SpecifyKind(DateTime.Today.AddDays(-1), DateTimeKind.Utc);
                case NavigationDateMode.Tomorrow:
                    return DateTime.SpecifyKind(DateTime.Today.AddDays(1), DateTimeKind.Utc);
                case NavigationDateMode.LastDateEntered:
                    // Only the kind changes here, so a lastDateEntered that carries a time of day
                    // keeps it.
                    return DateTime.SpecifyKind(lastDateEntered, DateTimeKind.Utc);
                default:
                    return DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
            }
        }
    }
}
