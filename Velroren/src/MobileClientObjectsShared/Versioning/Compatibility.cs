namespace MobileClientObjectsShared.Versioning
{
    /// <summary>
    /// WebAPI version compatibility type.
    /// </summary>
    public enum Compatibility
    {
        Compatible,
        /// <summary>
        /// The server API is older than this app requires.
        /// </summary>
        NeedAPIUpdate,
        /// <summary>
        /// The app is older than this server API requires.
        /// </summary>
        NeedAppUpdate
    }
}
