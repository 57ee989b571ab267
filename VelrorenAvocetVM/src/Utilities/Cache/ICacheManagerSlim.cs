using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Utilities.Cache
{
    /// <summary>
    /// defines basic caching behavior, allows cachemanager to be replaced with implementation of the interface
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
	public interface ICacheManagerSlim<TKey, TValue> : ICacheDataProviderSlim<TKey, TValue>
	{
		/// <summary>
		/// Gets values by its key and attempts to prime the cache in the event of a cache miss.
		/// If forceRefresh is set to false, the getter will go to source only when the requested value is not available in the cache storage. By setting
		/// forceRefresh to true, value will be retrieved from source and stored in cache
		/// </summary>
		/// <param name="key"></param>
		/// <param name="forceRefresh">if true, go to source always</param>
		/// <returns>true if cache is primed, false otherwise</returns>
		Task<bool> PrimeCache(TKey key, bool forceRefresh);

		/// <summary>
		/// Writes a value into cache storage under the given key; what happens to existing levels
		/// is left to the implementation.
		/// </summary>
		void PersistInStorage(TKey key, TValue value);

		/// <summary>
		/// Passing true also gathers values held in secondary storage, not only the primary level.
		/// </summary>
		List<TValue> GetAllStoredValues(bool getSecondaryStorageValues);

		/// <summary>
		/// levelsDeep bounds how many cache levels the removal reaches; the default touches every
		/// level.
		/// </summary>
		void RemoveFromCache(TKey key, CacheLevel levelsDeep = CacheLevel.All);
		/// <summary>
		/// Invalidate differs from Clear in that entries may be kept but marked stale, so the next
		/// read goes to source.
		/// </summary>
		void Invalidate(CacheLevel levelsDeep = CacheLevel.All);
		void Clear(CacheLevel levelsDeep = CacheLevel.All);

		/// <summary>
		/// Reports presence only; a key can be present and still dirty.
		/// </summary>
		bool HasKey(TKey key);
		/// <summary>
		/// A dirty key signals the cached value no longer matches source and should be refreshed
		/// before use.
		/// </summary>
		bool IsDirty(TKey key);
		/// <summary>
		/// Marks the key dirty across the requested cache levels, all of them by default.
		/// </summary>
		void SetDirty(TKey key, CacheLevel levelsDeep = CacheLevel.All);
	}
}
