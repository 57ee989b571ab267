using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Utilities.Cache
{
	/// <summary>
	/// Ienumerable dictionary
	/// </summary>
	/// <typeparam name="TKey">target key</typeparam>
	/// <typeparam name="TValue">target objects/values</typeparam>
	public interface ICacheStorageSlim<TKey, TValue> : IDisposable
    {
        /// <summary>
        /// key checking
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool ContainsKey(TKey key);
        /// <summary>
        /// getter for key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Task<TValue> this[TKey key] { get; }

        /// <summary>
        /// remove key entry from storage
        /// </summary>
        /// <param name="key"></param>
        bool Remove(TKey key);

        /// <summary>
        /// adds entry to storage of key and objects/values
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        bool Add(TKey key, TValue value);

        /// <summary>
        /// Set an entry in the storage by its key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        bool AddOrUpdate(TKey key, TValue value);

        /// <summary>
        /// Gets all the stored values.
        /// </summary>
        /// <returns></returns>
        List<TValue> GetAllStoredValues();

        /// <summary>
        /// Clears the entire storage
        /// </summary>
        /// <returns></returns>
        bool Clear();

        /// <summary>
        /// Marks the whole storage stale without removing entries, unlike Clear.
        /// </summary>
        void Invalidate();

        /// <summary>
        /// Returns false when the flag could not be set, for example when the key is absent,
        /// depending on the implementation.
        /// </summary>
        bool SetDirty(TKey key, bool isDirty);
        /// <summary>
        /// Separate from ContainsKey: a stored entry may still be dirty.
        /// </summary>
        bool IsDirty(TKey key);
        /// <summary>
        /// current count of storage
        /// </summary>
        /// <returns></returns>
        int Count { get; }
    }

    /// <summary>
	/// Ienumerable dictionary
	/// </summary>
	/// <typeparam name="TKey">target key</typeparam>
	/// <typeparam name="TValue">target objects/values</typeparam>
	public interface ICacheStorage<TKey, TValue> : ICacheStorageSlim<TKey, TValue>
	{
		/// <summary>
		/// key checking
		/// </summary>
		/// <param name="key"></param>
		/// <param name="equalityComparer"></param>
		/// <returns></returns>
		bool ContainsKey(TKey key, IEqualityComparer<TKey> equalityComparer);

		/// <summary>
		/// getter  for key
		/// </summary>
		/// <param name="key"></param>
		/// <param name="equalityComparer"></param>
		/// <returns></returns>
		Task<IEnumerable<TValue>> this[TKey key, IEqualityComparer<TKey> equalityComparer] { get; }

		/// <summary>
		/// Removes every entry whose key matches under the supplied comparer, so one call may drop
		/// several values.
		/// </summary>
		bool Remove(TKey key, IEqualityComparer<TKey> equalityComparer);

		/// <summary>
		/// remove Stop Data
		/// </summary>
		/// <param name="key"></param>
		bool RemoveStopData(TKey key);
	}
}
