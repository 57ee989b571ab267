namespace MobileClientObjectsShared.Utilities
{
    /// <summary>
    /// The mode for culture change.
    /// </summary>
    public enum CultureChangeMode
    {
        /// <summary>
        /// No culture change will be done.
        /// </summary>
        NoChange,

        /// <summary>
        /// The new culture is not available.
        /// </summary>
        CultureNotAvailable,

        /// <summary>
        /// The culture change is done offline.
        /// </summary>
        OfflineCultureChange
    }
}
