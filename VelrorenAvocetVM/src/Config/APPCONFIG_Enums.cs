namespace Velroren.AvocetVM.Config
{
    /// <summary>
    /// Denotes the platform for which the App Config is targeted for.
    /// You can have different settings for Desktop and Mobile within the same App.config.
    /// Implicitly, the Desktop settings are the default ones. The Mobile settings are to be placed
    /// within a Mobile group element tagged with appropriate attributes in the App.config of interest
    /// </summary>
    public enum AppConfigPlatformTarget
    {
        /// <summary>
        /// Configuration applicable for the desktop. This would be the same as going through
        /// subgroups and setting options at the top-level within the appSettings for a platform 
        /// agnostic approach but wouldn't separate out the desktop settings as a 
        /// separate platform grouping in the app.config file
        /// </summary>
        Desktop,

        /// <summary>
        /// Configuration applicable for the mobile device
        /// </summary>
        Mobile
    }

    /// <summary>
    /// Denotes the extension attribute of the config attributes
    /// </summary>
    public enum AppConfigExtensionType
    {
        /// <summary>
        /// Baseline / main App.config
        /// </summary>
        Base,

        /// <summary>
        /// Extension App.config
        /// </summary>
        Extension
    }
}
