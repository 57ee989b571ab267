using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Utilities.Cache
{
    /// <summary>
    /// defines basic caching behavior, allows cachemanager to be replaced with implementation of the interface
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
	public interface ICacheDataProvider<TKey, TValue> : ICacheDataProviderSlim<TKey, TValue>
	{
		/// <summary>
		/// Gets a list of values by its key and attempts to prime the cache if the value is not present in the cache.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="equalityComparer"></param>
		/// <param name="forceRefresh">if true, go to source always</param>
		/// <returns></returns>
		Task<IEnumerable<TValue>> GetValues(TKey key, IEqualityComparer<TKey> equalityComparer, bool forceRefresh = false);
	}
}
