using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.DataModels.Usage;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Mobile.Settings
{
    /// <summary>
    /// Navigation date mode.
    /// </summary>
    public enum NavigationDateMode
    {
        /// <summary>
        /// Not set
        /// </summary>
        None = 0,
        /// <summary>
        /// Yesterday
        /// </summary>
        Yesterday = 1,
        /// <summary>
        /// Today
        /// </summary>
        Today = 2,
        /// <summary>
        /// Last date entered.
        /// </summary>
        LastDateEntered = 3,
        /// <summary>
        /// Tomorrow
        /// </summary>
        Tomorrow = 4,
    }

    /// <summary>
    /// Settings service.
    /// </summary>
    public interface ISettingsService
    {
        /// <summary>
		/// Gets or sets the as of date.
		/// </summary>
		/// <value>The as of date.</value>
		DateTime AsOfDate { get; set; }

        /// <summary>
        /// Gets the default navigation date.
        /// </summary>
        /// <value>The default navigation date.</value>
        DateTime DefaultNavigationDate{ get; }

        /// <summary>
        /// Gets or sets the default navigation date mode.
        /// </summary>
        /// <value>The default navigation date mode.</value>
        NavigationDateMode DefaultNavigationDateMode { get; set; }

        /// <summary>
        /// Gets or sets the last date entered.
        /// </summary>
        /// <value>The last date entered.</value>
        DateTime LastDateEntered { get; set; }

        /// <summary>
        /// Gets or sets the last logged in user's name.
        /// </summary>
        /// <value>The last logged in user.</value>
        string LastLoggedInUser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance should save password or not. 
        /// If yes the password will be stored in preference so that the user
        /// never needs to type password again (until the token is invalidated).
        /// </summary>
        /// <value><c>true</c> if save password; otherwise, <c>false</c>.</value>
        bool SavePassword { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the culture setting has been changed by user
        /// </summary>
        /// <value><c>true</c> if culture setting was changed by user; otherwise, <c>false</c>.</value>
        bool IsCultureChanged { get; set; }

        /// <summary>
        /// Gets or sets the cache data key.
        /// </summary>
        /// <value>The cache data key.</value>
        string CacheVersionDictionary { get; set; }

        /// <summary>
        /// Gets the authenticated user.
        /// </summary>
        /// <returns>The authenticated user.</returns>
        /// <param name="username">Username.</param>
        /// <param name="hash">Hash.</param>
        string GetAuthenticatedUser(string username, string hash);

        /// <summary>
        /// Set authenticated user
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="hash">Hash.</param>
        /// <param name="authenticatedHeader">Authenticated header.</param>
        void SetAuthenticatedUser(string username, string hash, string authenticatedHeader);

        /// <summary>
        /// Gets or sets the last selected route id.
        /// </summary>
        /// <value>The last selected route identifier.</value>
        string LastSelectedRouteId { get; set; }

		/// <summary>
		/// Gets or sets the last selected stop id.
		/// </summary>
		/// <value>The last selected stop id.</value>
		string LastSelectedStopId { get; set; }
		
        /// <summary>
        /// Gets or sets the last selected culture.
        /// </summary>
        /// <value>The last selected culture.</value>
        string LastSelectedCulture { get; set; }

        /// <summary>
        /// Gets or sets the last feedback entered.
        /// </summary>
        /// <value>The last feedback entered.</value>
        DateTime LastFeedbackEntered { get; set; }

        /// <summary>
        /// Gets or sets the performance metrics.
        /// </summary>
        /// <value>The performance metrics.</value>
        Dictionary<string, Metric> PerformanceMetrics { get; set; }

        /// <summary>
        /// Gets or sets the application ids.
        /// </summary>
        /// <value>The application ids.</value>
        List<StringPair> ApplicationIds { get; set; }

        /// <summary>
        /// Gets or sets the last application id to login before.
        /// </summary>
        /// <value>The last application id.</value>
        StringPair LastApplicationId { get; set; }

        /// <summary>
        /// Gets or sets the work offline mode
        /// </summary>
        /// <value>The work offline mode<c>true</c> if on offline mode; otherwise, <c>false</c>.</value>
        bool WorkOffline { get; set; }

        /// <summary>
        /// Reset all the settings in this collection.
        /// </summary>
        void Reset();

        /// <summary>
        /// Gets or sets the last access WebAPI version.
        /// </summary>
        double LastAccessWebAPIVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether user should check the SSL on next login
        /// </summary>
        bool EnforceSSLCheck { get; set; }
    }
}
