namespace Velroren.AvocetVM.Utilities.Cache
{
    /// <summary>
    /// Base of every cache key. A storage keeps the dirty flag on the key it holds, so a dirty
    /// entry is still found but is fetched again from its data provider on the next read.
    /// </summary>
    public class CacheKeyBase
    {
        public bool IsDirty { get; set; }
    }
}
