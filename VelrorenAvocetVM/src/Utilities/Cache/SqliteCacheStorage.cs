/*
 * Persists a key/value cache in a SQLite database file in the user's Personal folder. It keeps one
 * table of TKey rows and one table of JSON-serialized value rows. The tables are linked only
 * through RowKey: a value row's primary key is an integer derived from the key's CustomKey text,
 * so a lookup first finds the key row by that text and then fetches the value by its row key. Most
 * operations take the named lock for the database name and fetch the shared connection from
 * SqliteConnectionManager under _key. Writes run in a transaction that is rolled back and rethrown
 * on failure.
 */
namespace Velroren.AvocetVM.Utilities.Cache
{
	using SharedInterfacesShared.Threading;
	using SharedInterfacesShared.Utilities.Cache;
	using SQLite;
	using System;
	using System.IO;
	using System.Linq;
	using System.Security.Cryptography;
	using System.Text;
	using System.Threading.Tasks;
	using System.Collections.Generic;

	//// EVERY CacheKeyBase derived object must be derived from 'SqliteCacheStorageKeyBase' object
	public class SqliteCacheStorage<TKey, TValue> : ICacheStorage<TKey, TValue>, ICacheStorageSlim<TKey, TValue>, IDisposable
		where TKey : SqliteCacheStorageKeyBase, new()
	{
		private readonly string _databaseName;
		private readonly string _databasePath;
		private readonly string _databasePassword;
		private readonly string _key;
		public SqliteCacheStorage(string databaseName, string databasePassword)
		{
			_databaseName = databaseName;
			// The file name is databaseName itself, so two instances given the same name share the
			// file, the named lock and the pooled connection.
			_databasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), _databaseName);
			_databasePassword = databasePassword;

			// nameof drops the type arguments, so the name "stops.db" gives
			// "SqliteCacheStorage-stops.db" for any TKey and TValue, and such instances share one
			// connection.
			_key = $"{nameof(SqliteCacheStorage<TKey, TValue>)}-{databaseName}";

			var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);

			try
			{
				// CreateTable names the key table after TKey, which the raw SQL below relies on
				// when it uses key.GetType().Name as the table name.
				connection.BeginTransaction();
				connection.CreateTable<TKey>();
				connection.CreateTable<SqliteCacheStorageItem<TValue>>();
				connection.Commit();
			}
			catch (Exception ex)
			{
				connection.Rollback();

				throw;
			}
		}

		public Task<TValue> this[TKey key]
		{
			get
			{
				// Runs on the thread pool, and the named lock serializes it with every other
				// locked operation on the same database name, including those of other instances.
				return Task.Run(() =>
														{
															SqliteCacheStorageItem<TValue> value = null;
															lock (NamedLocker.GetLock(_databaseName))
															{
																var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
																try
																{
																	// CustomKey returns ToString(), so the stored text
																	// equals the key's text at insert time, and matching
																	// on key.ToString() finds rows for keys with the
																	// same text.
																	var keyCacheValues = connection.Query<TKey>($"SELECT * FROM {key.GetType().Name} WHERE CustomKey = ?", key.ToString());

																	if (keyCacheValues == null || keyCacheValues.Count == 0)
																	{
																		return default(TValue);
																	}

																	var keyCacheValue = keyCacheValues.FirstOrDefault();

																	// An item row's primary key is the row key of the
																	// key's CustomKey text (RowKey).
																	value = connection.Get<SqliteCacheStorageItem<TValue>>(RowKey(keyCacheValue));
																}
																catch (Exception ex)
																{
																	DebugPrint("SqliteCacheStorage<TKey, TValue>.this[]", ex.Message);

																	throw;
																}
															}

															DebugPrint("SqliteCacheStorage<TKey, TValue>.this[]", "RetrieveFromDatabase", $"Key: {key}", $"Value: {value}");

															// A missing key row and a null item row both yield
															// default(TValue), so callers cannot tell them apart
															// from a stored default.
															return value != null ? value.Read() : default(TValue);
														});
			}
		}

		public Task<IEnumerable<TValue>> this[TKey key, IEqualityComparer<TKey> equalityComparer]
		{
			get
			{
				return Task.Run<IEnumerable<TValue>>(() =>
														{
															var values = new List<TValue>();

															lock (NamedLocker.GetLock(_databaseName))
															{
																var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
																try
																{
																	// Loads every key row into memory and filters it
																	// with the caller's comparer, so the cost grows with
																	// the table. Each match that has an item adds one
																	// value, and matches without one are skipped.
																	var keyCacheValues = connection.Table<TKey>().ToList().Where(x => equalityComparer.Equals(key, x));

																	if (keyCacheValues == null)
																	{
																		return null;
																	}

																	foreach (var keyCacheValue in keyCacheValues)
																	{
																		var value = connection.Get<SqliteCacheStorageItem<TValue>>(RowKey(keyCacheValue));
																		if (value != null)
																		{
																			values.Add(value.Read());
																		}
																	}
																}
																catch (Exception ex)
																{
																	DebugPrint("SqliteCacheStorage<TKey, TValue>.this[]", ex.Message);

																	throw;
																}
															}

															DebugPrint("SqliteCacheStorage<TKey, TValue>.this[]", "RetrieveFromDatabase", $"Key: {key}");

															return values;
														});
			}
		}

		public bool Remove(TKey key)
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.Remove(TKey key)", "Clear", $"Key: {key}");

			lock (NamedLocker.GetLock(_databaseName))
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);

				try
				{
					connection.BeginTransaction();
					// Matches with the key type's Equals rather than the CustomKey text, after
					// loading every key row. The method returns true whether or not any row
					// matched.
					var keyCacheValues = connection.Table<TKey>().ToList().Where(x => x.Equals(key));

					foreach (var keyCacheValue in keyCacheValues)
					{
						try
						{
							// The item is removed by its row key before the key row, both
							// inside the one transaction.
							connection.Delete<SqliteCacheStorageItem<TValue>>(RowKey(keyCacheValue));

							connection.Delete<TKey>(keyCacheValue.PrimaryKey);
						}
						catch (Exception ex)
						{
							DebugPrint("SqliteCacheStorage<TKey, TValue>.this[]", ex.Message);
							throw;
						}
					}

					connection.Commit();
				}
				catch (Exception ex)
				{
					connection.Rollback();

					throw;
				}
			}

			return true;
		}

		public bool Remove(TKey key, IEqualityComparer<TKey> equalityComparer)
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.Remove(TKey key)", "Clear", $"Key: {key}");

			lock (NamedLocker.GetLock(_databaseName))
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);

				try
				{
					connection.BeginTransaction();
					// Same as Remove(TKey) except that matching uses the supplied comparer.
					var keyCacheValues = connection.Table<TKey>().ToList().Where(x => equalityComparer.Equals(key, x));

					foreach (var keyCacheValue in keyCacheValues)
					{
						connection.Delete<SqliteCacheStorageItem<TValue>>(RowKey(keyCacheValue));

						connection.Delete<TKey>(keyCacheValue.PrimaryKey);
					}

					connection.Commit();
				}
				catch (Exception ex)
				{
					connection.Rollback();

					throw;
				}
			}

			return true;
		}

		public bool RemoveStopData(TKey key)
		{
			// Only keys whose text contains "StopId=" are handled, and the segment after the first
			// '=' is the stop id. For example, "StopId=42" splits into ["StopId", "42"] and
			// deletes every RawStopItemDataCacheKey row with StopId "42" together with its item.
			// Other keys return false without opening a transaction.
			if (key.ToString().Contains("StopId="))
			{
				var values = key.ToString().Split('=');

				if (values.Length > 0)
				{
					var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
					try
					{
						connection.BeginTransaction();
						var keyCacheValues = connection.Query<TKey>("SELECT * FROM RawStopItemDataCacheKey WHERE StopId = ?", values[1]);

						foreach (var keyCacheValue in keyCacheValues)
						{
							connection.Delete<SqliteCacheStorageItem<TValue>>(RowKey(keyCacheValue));

							connection.Delete<TKey>(keyCacheValue.PrimaryKey);
						}

						connection.Commit();
						return true;
					}
					catch (Exception ex)
					{
						connection.Rollback();

						throw;
					}
				}
			}

			return false;
		}

		public bool Add(TKey key, TValue value)
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.Add(TKey key, TValue value)", "AddOrUpdate", $"Key: {key}", $"Value: {value}");

			return AddOrUpdate(key, value);
		}

		public bool AddOrUpdate(TKey key, TValue value)
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.AddOrUpdate", "AddOrUpdate", $"Key: {key}", $"Value: {value}");

			// The value is serialized here, before the lock is taken, so a serialization error
			// throws without touching the database.
			var cacheValue = new SqliteCacheStorageItem<TValue>(RowKey(key), value);

			lock (NamedLocker.GetLock(_databaseName))
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
				try
				{
					// Commits any transaction left open on the shared connection, so the
					// BeginTransaction below opens a fresh one.
					if (connection.IsInTransaction)
						connection.Commit();

					connection.BeginTransaction();
					// Existing key rows with the same text are deleted along with their items.
					// This leaves each key text with one key row and keeps the new item's primary
					// key from colliding with an old row.
					var keyCacheValues = connection.Query<TKey>($"SELECT * FROM {key.GetType().Name} WHERE CustomKey = ?", key.ToString());

					if (keyCacheValues != null)
					{
						foreach (var keyCacheValue in keyCacheValues)
						{
							connection.Delete<SqliteCacheStorageItem<TValue>>(RowKey(keyCacheValue));

							connection.Delete<TKey>(keyCacheValue.PrimaryKey);
						}
					}

					// The key is inserted before the item; the item's row key comes from the key's
					// text, so a later lookup, in this process or the next, finds it from the key row.
					connection.Insert(key);
					// A failure here rolls back the deletes above as well, so the previous entry
					// survives.
					connection.Insert(cacheValue);
					connection.Commit();
				}
				catch (Exception ex)
				{
					connection.Rollback();

					throw;
				}
			}

			return true;
		}

		// The item's primary key: a hash of the key's CustomKey text that is the same in every
		// process, unlike string.GetHashCode, which .NET seeds anew in each one.
		private static int RowKey(TKey key)
		{
			// Builds the int from the first four MD5 digest bytes in the machine's byte order.
			// Keys with equal text therefore share one item row, in every run.
			return BitConverter.ToInt32(MD5.HashData(Encoding.UTF8.GetBytes(key.CustomKey)), 0);
		}

		public List<TValue> GetAllStoredValues()
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.GetAllStoredValues", "GetAllStoredValues");

			lock (NamedLocker.GetLock(_databaseName))
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
				try
				{
					// Returns every stored value whatever its key or dirty flag, and one row that
					// fails to deserialize aborts the whole call.
					return connection.Table<SqliteCacheStorageItem<TValue>>().Select(x => x.Read()).ToList();
				}
				catch (Exception ex)
				{
					DebugPrint("SqliteCacheStorage<TKey, TValue>.this[]", ex.Message);

					throw;
				}
			}
		}

		public bool ContainsKey(TKey key)
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.ContainsKey", "ContainsKey", $"Key: {key}");

			lock (NamedLocker.GetLock(_databaseName))
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
				try
				{
					// True when at least one key row has the same CustomKey text; whether an item
					// row exists is not checked.
					return connection.Query<TKey>($"SELECT * FROM {key.GetType().Name} WHERE CustomKey = ?", key.ToString()).Any();
				}
				catch (Exception ex)
				{
					DebugPrint("SqliteCacheStorage<TKey, TValue>.this[]", ex.Message);

					throw;
				}
			}
		}

		public bool ContainsKey(TKey key, IEqualityComparer<TKey> equalityComparer)
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.ContainsKey", "ContainsKey", $"Key: {key}");

			lock (NamedLocker.GetLock(_databaseName))
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
				try
				{
					// Runs the comparer against every key row in memory.
					return connection.Table<TKey>().Select(x => equalityComparer.Equals(x, key)).Any(y => y.Equals(true));
				}
				catch (Exception ex)
				{
					DebugPrint("SqliteCacheStorage<TKey, TValue>.this[]", ex.Message);

					throw;
				}
			}
		}

		public bool Clear()
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.Clear", "Clear");

			lock (NamedLocker.GetLock(_databaseName))
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
				try
				{
					connection.BeginTransaction();
					// Both tables are emptied inside one transaction, so they are cleared together
					// or not at all.
					connection.DeleteAll<TKey>();
					connection.DeleteAll<SqliteCacheStorageItem<TValue>>();
					connection.Commit();
				}
				catch (Exception ex)
				{
					connection.Rollback();

					throw;
				}
			}

			return true;
		}

		public void Invalidate()
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.Invalidate", "Invalidate");

			lock (NamedLocker.GetLock(_databaseName))
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
				try
				{
					connection.BeginTransaction();

					// Marks every key row dirty and updates it in place. Item rows stay, so reads
					// keep returning the old values until they are replaced.
					connection.Table<TKey>().ForEach(x =>
																					{
																						x.IsDirty = true;

																						connection.Update(x);
																					});

					connection.Commit();
				}
				catch (Exception ex)
				{
					connection.Rollback();

					throw;
				}
			}
		}

		public bool SetDirty(TKey key, bool isDirty)
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.SetDirty", "SetDirty", $"Key: {key}");

			lock (NamedLocker.GetLock(_databaseName))
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
				try
				{
					connection.BeginTransaction();

					// Only the first key row with this text is updated. When there is none, the
					// empty transaction is committed to close it and the method returns false.
					var keyCacheValue = (connection.Query<TKey>($"SELECT * FROM {key.GetType().Name} WHERE CustomKey = ?", key.ToString())).FirstOrDefault();
					if (keyCacheValue == null)
					{
						connection.Commit();
						return false;
					}

					keyCacheValue.IsDirty = isDirty;

					connection.Update(keyCacheValue);
					connection.Commit();
				}
				catch (Exception ex)
				{
					connection.Rollback();

					throw;
				}
			}

			return true;
		}

		public bool IsDirty(TKey key)
		{
			DebugPrint("SqliteCacheStorage<TKey, TValue>.IsDirty", "IsDirty?", $"Key: {key}");

			lock (NamedLocker.GetLock(_databaseName))
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);
				try
				{
					var keyCacheValues = connection.Query<TKey>($"SELECT * FROM {key.GetType().Name} WHERE CustomKey = ?", key.ToString());

					// A key with no stored row reports false, the same answer as a clean key.
					if (keyCacheValues != null && keyCacheValues.Count > 0)
					{
						var keyCacheValue = keyCacheValues.FirstOrDefault();

						var isKeyDirty = keyCacheValue.IsDirty;
						DebugPrint("SqliteCacheStorage<TKey, TValue>.IsDirty", "Responded to 'IsDirty?", $"Key: {key}", $"Is Key Dirty: {isKeyDirty}");

						return keyCacheValue.IsDirty;
					}
				}
				catch (Exception ex)
				{
					DebugPrint("SqliteCacheStorage<TKey, TValue>.this[]", ex.Message);

					throw;
				}
			}

			return false;
		}

		public int Count
		{
			get
			{
				DebugPrint("SqliteCacheStorage<TKey, TValue>.Count", "GetCount()");

				lock (NamedLocker.GetLock(_databaseName))
				{
					var connection = SqliteConnectionManager.GetConnection(_key, _databasePath, _databasePassword);

					// Counts key rows, not item rows.
					return connection.Table<TKey>().Count();
				}
			}
		}

		public void Dispose()
		{
		}

		[System.Diagnostics.Conditional("DEBUG")]
		protected void DebugPrint(string message, string method, params string[] parameters)
		{
			// Under the Conditional attribute, calls to this method and the evaluation of their
			// arguments exist only in DEBUG builds.
			var parameterList = new StringBuilder();

			if (parameters != null && parameters.GetCount() > 0)
			{
				parameterList.Append(parameters[0]);

				for (var i = 1; i < parameters.GetCount(); i++)
				{
					parameterList.Append($", {parameters[i]}");
				}
			}
		}
	}
}
