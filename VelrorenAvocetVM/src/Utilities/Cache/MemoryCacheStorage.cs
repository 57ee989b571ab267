/*
 * Keeps cache entries in memory in a concurrent dictionary. Plain lookups use the dictionary's key
 * equality, while comparer-based ones scan all keys and can match several entries. Dirty flags
 * live on the key objects themselves.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Utilities.Cache
{
	public class MemoryCacheStorage<TKey, TValue> : ICacheStorage<TKey, TValue> where TKey : CacheKeyBase, new()
	{
		readonly ConcurrentDictionary<TKey, TValue> _cache = new ConcurrentDictionary<TKey, TValue>();

		public bool ContainsKey(TKey key)
		{
			return _cache.ContainsKey(key);
		}

		public bool ContainsKey(TKey key, IEqualityComparer<TKey> equalityComparer)
		{
			// A linear scan of the keys; the comparer can treat as equal keys that the dictionary
			// keeps apart.
			return _cache.Keys.Contains(key, equalityComparer);
		}

		public Task<TValue> this[TKey key] => Task.FromResult(_cache[key]);

		/// <summary>
		/// Returns a completed task with every value whose key matches; no match gives an empty
		/// sequence, evaluated lazily when the caller enumerates it.
		/// </summary>
		public Task<IEnumerable<TValue>> this[TKey key, IEqualityComparer<TKey> equalityComparer] => 
			Task.FromResult(_cache.Where(x => equalityComparer.Equals(x.Key, key)).Select(y => y.Value));

		public bool Remove(TKey key)
		{
			return _cache.TryRemove(key, out _);
		}

		public bool Remove(TKey key, IEqualityComparer<TKey> equalityComparer)
		{
			// Matching keys are copied to a list before removal. The result is true when every
			// removal succeeded, and also true when nothing matched.
			return _cache.Keys.Where(x => equalityComparer.Equals(x, key)).ToList().All(Remove);
		}

		public bool Add(TKey key, TValue value)
		{
			return _cache.TryAdd(key, value);
		}

		public bool AddOrUpdate(TKey key, TValue value)
		{
			// An existing value for the key is replaced, so the last write wins.
			_cache.AddOrUpdate(key, value, (cachekey, existingValue) => value);
			return true;
		}

		public List<TValue> GetAllStoredValues()
		{
			return _cache.Values.ToList();
		}

		public bool Clear()
		{
			_cache.Clear();
			return true;
		}

		public void Invalidate()
		{
			// Marks every stored key dirty without removing any entry.
			_cache.Keys.ForEach(k => k.IsDirty = true);
		}

		public bool SetDirty(TKey key, bool isDirty)
		{
			// Finds the stored key instance, so the flag is set on the object held in the
			// dictionary rather than on the caller's copy.
			var currentKey = _cache.Keys.FirstOrDefault(x => x.Equals(key));
			if (currentKey == null)
			{
				return false;
			}

			currentKey.IsDirty = isDirty;
			return true;
		}

		public bool IsDirty(TKey key)
		{
			var currentKey = _cache.Keys.FirstOrDefault(x => x.Equals(key));
			return currentKey != null && currentKey.IsDirty;
		}

		public int Count => _cache.Count;

		public void Dispose()
		{
			_cache.Clear();
		}

		public bool RemoveStopData(TKey key)
		{
			// Does nothing in this storage and reports false.
			return false;
		}
	}
}
