namespace AvocetMobile.Shell
{
    /// <summary>
    /// App Center kept separate from Consts.cs to prevent accidental exposure of secrets.
    /// </summary>
    public static class AppCenterConstants
    {
        /// <summary>
        /// The Application ID for AvocetMobile in App Center (identifies the app within an App Center project).
        /// </summary>
        /// <remarks>
        /// This is the App ID, and must not be confused with the App Center App Secret required to configure this app (or app instances) to send analytics, crashes, and more.
        /// </remarks>
        public const string APP_CENTER_APP_APPID = "<APP_CENTER_APP_ID>";
    }
}
