/*
 * Caches sequences of values per key on top of a data provider, which can itself be another
 * CacheManager, forming a chain. GetValues returns stored values unless a refresh is forced.
 * Otherwise it shares one background fetch per key, tracked in a dictionary; the fetch's result is
 * persisted to storage, and the entry is removed when the fetch ends. PrimeCache, ClearCache and
 * RemoveFromCache pass their work down to a provider that is also a CacheManager. The inherited
 * semaphore serializes lookups and clears, and a separate one serializes writes to storage.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Utilities.Cache
{
	public class CacheManager<TKey, TValue> : CacheManagerSlim<TKey, TValue>, ICacheCancellableDataProvider<TKey, TValue>, ICacheDataProvider<TKey, TValue> where TKey : CacheKeyBase, ICacheDataKeyGenerator<TKey, TValue>, new()
	{
		/// <summary>
		/// Maps each key to the task of the fetch currently running for it, so that concurrent
		/// callers for the same key get the same task instead of starting a second provider call.
		/// </summary>
		private readonly ConcurrentDictionary<TKey, Task<IEnumerable<TValue>>> _dataProviderGetValuesTask = new ConcurrentDictionary<TKey, Task<IEnumerable<TValue>>>();
		private readonly ICacheDataProvider<TKey, TValue> _dataProvider;
		/// <summary>
		/// Set only by the cancellable constructor and null otherwise, which GetValues uses to
		/// reject a passed token source.
		/// </summary>
		private readonly ICacheCancellableDataProvider<TKey, TValue> _cancellableDataProvider;
		private readonly ICacheStorage<TKey, TValue> _storage;
		/// <summary>
		/// Serializes PersistInStorage calls so that writes from different fetches are not
		/// interleaved.
		/// </summary>
		private readonly SemaphoreSlim _persistCacheSemaphoreSlim = new SemaphoreSlim(1, 1);


		public CacheManager(ICacheDataProvider<TKey, TValue> dataProvider, ICacheStorage<TKey, TValue> cacheStorage, string debugName = "") : base(dataProvider, cacheStorage, debugName)
		{
			_dataProvider = dataProvider;
			_storage = cacheStorage;
		}

		/// <summary>
		/// The same provider object fills both fields, so calls without a token source still go
		/// through the plain interface.
		/// </summary>
		public CacheManager(ICacheCancellableDataProvider<TKey, TValue> dataProvider, ICacheStorage<TKey, TValue> cacheStorage, string debugName = "") : base(dataProvider, cacheStorage, debugName)
		{
			_cancellableDataProvider = dataProvider;
			_dataProvider = dataProvider;
			_storage = cacheStorage;
		}

		public Task<IEnumerable<TValue>> GetValues(TKey key, IEqualityComparer<TKey> equalityComparer, bool forceRefresh = false)
		{
			return GetValues(key, equalityComparer, null, forceRefresh);
		}

		public Task<IEnumerable<TValue>> GetValues(TKey key, IEqualityComparer<TKey> equalityComparer, CancellationTokenSource cts, bool forceRefresh = false)
		{
			// Without a token source this is CancellationToken.None, which never cancels.
			var cancellationToken = cts?.Token ?? CancellationToken.None;
			TaskCompletionSource<IEnumerable<TValue>> tcs;
			cancellationToken.ThrowIfCancellationRequested();
			_semaphoreSlim.Wait();
			try
			{

				// A matching stored key short-circuits unless forceRefresh is set, and the stored
				// values come back without calling the provider.
				if (_storage.ContainsKey(key, equalityComparer) && !forceRefresh)
				{
					return _storage[key, equalityComparer];
				}

				Task<IEnumerable<TValue>> latestTask;
				// If a fetch for this key is already in flight, its task is returned even when
				// forceRefresh is set, so a refresh joins the running fetch.
				if (_dataProviderGetValuesTask.TryGetValue(key, out latestTask))
				{
					return latestTask;
				}

				// The completion source is registered while the semaphore is still held, so a
				// caller arriving right after sees it and waits on it.
				tcs = new TaskCompletionSource<IEnumerable<TValue>>();
				_dataProviderGetValuesTask.TryAdd(key, tcs.Task);

				// Not awaited: the caller gets tcs.Task, and the semaphore is released as soon as
				// the work is scheduled.
				Task.Run(async () =>
				{
					try
					{
						cancellationToken.ThrowIfCancellationRequested();
						// A token source combined with a non-cancellable provider faults the
						// returned task with an ArgumentException, and the finally block still
						// removes the in-flight entry.
						if (cts != null && _cancellableDataProvider == null)
						{
							tcs.TrySetException(new ArgumentException("Cancellation token cannot be passed to method if the dataprovider is not cancellable"));
							return;
						}

						var result = cts != null ? await _cancellableDataProvider.GetValues(key, equalityComparer, cts, forceRefresh).ConfigureAwait(false) : await _dataProvider.GetValues(key, equalityComparer, forceRefresh).ConfigureAwait(false);
						
						// A null result counts as a failure and goes to the fallback in the catch
						// block.
						if (result == null)
						{
							throw new Exception("Null value returned by cache data provider _dataProvider");
						}
						// Cancellation after the provider returns discards the result: nothing is
						// persisted.
						cancellationToken.ThrowIfCancellationRequested();

						PersistInStorage(key, result);
						tcs.TrySetResult(result);
					}
					catch (Exception ex)
					{
						// Any failure, including cancellation, falls back to the values already
						// stored for the key; the task faults only when there are none. For
						// example, a forced refresh whose provider throws still yields the
						// previous values.
						if (_storage.ContainsKey(key))
						{
							var oldResult = await _storage[key, equalityComparer].ConfigureAwait(false);
							tcs.TrySetResult(oldResult);
						}
						else
						{
							tcs.TrySetException(ex);
						}
					}
					finally
					{
						Task<IEnumerable<TValue>> lastTask;
						// Removed in every outcome, so the next call for this key starts a fresh
						// fetch.
						_dataProviderGetValuesTask.TryRemove(key, out lastTask);
					}
				});
				return tcs.Task;
			}
			catch
			{
				throw;
			}
			finally
			{
				_semaphoreSlim.Release();
			}
		}

		/// <summary>
		/// Resolves to true when the fetch yields at least one value and to false for an empty
		/// result.
		/// </summary>
		public Task<bool> PrimeCache(TKey key, IEqualityComparer<TKey> equalityComparer, bool forceRefresh, CancellationTokenSource cts = null)
		{
			var cancellationToken = cts?.Token ?? CancellationToken.None;
			// When the provider is itself a CacheManager, priming is handed entirely to it and
			// recurses down the chain.
			if (_dataProvider is CacheManager<TKey, TValue> dataProviderCacheManager)
			{
				return dataProviderCacheManager.PrimeCache(key, equalityComparer, forceRefresh, cts);
			}

			var tcs = new TaskCompletionSource<bool>();


			Task.Run(async () =>
			{
				try
				{
					cancellationToken.ThrowIfCancellationRequested();

					var currentGetValuesTask = cts != null ? GetValues(key, equalityComparer, cts, forceRefresh) : GetValues(key, equalityComparer, forceRefresh);
					var values = await currentGetValuesTask.ContinueWith(antecedent =>
					{
						// For a cancelled or faulted fetch, the exception is set on the completion
						// source first, and the Result read after it then throws into the outer
						// catch.
						if (antecedent.Status == TaskStatus.Canceled || antecedent.Status == TaskStatus.Faulted)
						{
							tcs.TrySetException(antecedent.Exception ?? new Exception(antecedent.Status.ToString()));
						}
						return antecedent.Result;
					});
					tcs.TrySetResult(values != null && values.Any());
				}
				catch (Exception ex)
				{
					tcs.TrySetException(ex);
				}
			});
			return tcs.Task;
		}

		public void PersistInStorage(TKey key, IEnumerable<TValue> values)
		{
			try
			{
				_persistCacheSemaphoreSlim.Wait();
				// For keys whose runtime type is named RawStopItemDataCacheKey, storage first
				// removes its stop data for the key before the new values are written.
				if (key.GetType().Name == "RawStopItemDataCacheKey")
				{
					_storage.RemoveStopData(key);
				}

				// ToList enumerates the sequence once. Each value is stored under the key that
				// CreateKey derives from it, and values that yield a null key are skipped.
				foreach (var value in values.ToList())
				{
					var valueKey = key.CreateKey(value);
					if (valueKey != null)
					{
						_storage.AddOrUpdate(valueKey, value);
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				_persistCacheSemaphoreSlim.Release();
			}
		}


		
		/// <summary>
		/// Clears this level's storage, then returns the provider's ClearCache result if the
		/// provider is a CacheManager, so a chain is cleared from the top down. Any exception here
		/// becomes false.
		/// </summary>
		public Task<bool> ClearCache()
		{
			try
			{
				_semaphoreSlim.Wait();
				_storage.Clear();
				if (_dataProvider is CacheManager<TKey, TValue> dataCacheManager)
				{
					return dataCacheManager.ClearCache();
				}
				return Task.FromResult(true);
			}
			catch (Exception)
			{
				return Task.FromResult(false);
			}
			finally
			{
				_semaphoreSlim.Release();
			}
		}

		/// <summary>
		/// Removes every stored entry that matches under the comparer. With clearSubCaches, the
		/// removal continues down a chain of CacheManager providers; exceptions yield false.
		/// </summary>
		public Task<bool> RemoveFromCache(TKey key, IEqualityComparer<TKey> equalityComparer, bool clearSubCaches)
		{
			try
			{
				_semaphoreSlim.Wait();
				_storage.Remove(key, equalityComparer);
				if (clearSubCaches && _dataProvider is CacheManager<TKey, TValue> dataCacheManager)
				{
					return dataCacheManager.RemoveFromCache(key, equalityComparer, clearSubCaches);
				}
				return Task.FromResult(true);
			}
			catch (Exception)
			{
				return Task.FromResult(false);
			}
			finally
			{
				_semaphoreSlim.Release();
			}
		}
	}
}
