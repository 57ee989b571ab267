using SharedInterfaces.CacheContracts;

namespace MobileClientObjectsShared.Caching
{
    /// <summary>
    /// Encapsulates the details of how source types are mapped to colors. Useful for changing how sources are colored without needing to change the app.
    /// </summary>
    //
    public interface ISourceColorCache
    {
        /// <summary>
        /// The version of the service this cache is related to. (The semantics here are defined by the service owner).
        /// Apps can use this if they need to, though this might be hidden from them by use of the CacheManagerTemplate.
        /// </summary>
        //
        string Version { get; }

        /// <summary>
        /// Reset all the cache data from the given data.
        /// </summary>
        //
        void LoadFromMobileData(SourceColorCacheContract data);

        /// <summary>
        /// Write the current state of the cache to the local device cache.
        /// </summary>
        //
        void WriteToLocalCache();

        /// <summary>
        /// Load the cache from the local device cache. Returns true if we did so successfully.
        /// </summary>
        //
        bool LoadFromLocalCache();

        /// <summary>
        /// Clear out the memory cache so that we can check the local cache store.
        /// Hopefully this is only in mock situations and is not a critical operational situation.
        /// Safe to do anyway though as the next call to the object will do a HTTP call.
        /// </summary>
        //
        void DumpLocalCache();

        /// <summary>
        /// Returns true if this is a real cache and not a mock situation.
        /// </summary>
        //
        bool IsSourceCacheAvailable();

        /// <summary>
        /// Gets a color for a particular source type. If not found returns false.
        /// </summary>
        //
        bool TryGetSource(string sourceType, out SourceColor sourceColor);
    }
}
