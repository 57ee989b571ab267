/*
 * Generic wrapper pairing a cached value with text labels for its type and version.
 */
namespace Velroren.AvocetVM.Web
{
    public class VersionedCacheData<T>
    {
        public string CacheType { get; set; }
        public string CacheVersion { get; set; }
        public T Cache { get; set; }
    }
}
