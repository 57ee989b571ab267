/*
 * Keeps a persistent SQLite queue of screen saves made on the mobile client and sends them to the
 * server one row at a time while the device is online. SaveData and CancelPendingChanges change
 * the queue inside a SQLite transaction. They then call _RaisePendingChangesEvent, which publishes
 * the new pending count and starts ProcessQueue unless the service is paused. ProcessQueue sends a
 * row, refreshes the local caches from the server's reply and deletes the row, or records the
 * error and moves the row behind the others. A single SemaphoreSlim is held around the queue
 * operations, including ProcessQueue's network call, and PauseProcess uses it to let the current
 * send finish before pausing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Caliburn.Micro;
using SharedInterfacesShared.Utilities.Cache;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Serialization;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.Cache;
using Velroren.AvocetVM.Utilities.JSON;
using Velroren.AvocetVM.Web;
using SQLite;

namespace Velroren.AvocetVM.Client.Mobile.Offline
{
	public class OfflineSavingService : IOfflineSavingService
	{
		private readonly INetworkConnectionService _network;

		private readonly IEventAggregator _eventAggregator;

		private readonly ITransactionDataManager _transactionManager;

		private readonly string _database;

		private readonly string _databasePassword;

		/// <summary>
		/// Set only by PauseProcess; ProcessQueue checks it before each send, and
		/// _RaisePendingChangesEvent does not start the queue while it is true.
		/// </summary>
		private bool _isPaused;

		private readonly string _key;

		/// <summary>
		/// Capacity one makes it a mutex, and it is not reentrant, so code that already holds it
		/// must use the private overloads that take a connection instead of the public methods,
		/// which would wait on it again.
		/// </summary>
		private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);

		public bool IsPaused
		{
			get
			{
				return _isPaused;
			}
		}

		/// <summary>
		/// Resolves its collaborators from the TinyIoC container, so they must be registered before
		/// this service is built.
		/// </summary>
		public OfflineSavingService(string databasePassword)
		{
			// Every method looks up its connection with this path, _key and the password, so all
			// of them share one queue database.
			_database = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Constants.SaveQueue);
			_databasePassword = databasePassword;
			_key = $"SqliteCacheStorage-{Constants.SaveQueue}";
			_transactionManager = TinyIoC.TinyIoCContainer.Current.Resolve<ITransactionDataManager>();
			_eventAggregator = TinyIoC.TinyIoCContainer.Current.Resolve<IEventAggregator>();
			_network = TinyIoC.TinyIoCContainer.Current.Resolve<INetworkConnectionService>();

			// Creates the OfflineTransaction table up front so the other methods can query it from
			// their first call.
			SqliteConnectionManager.GetConnection(_key, _database, _databasePassword).CreateTable<OfflineTransaction>();
		}

		/// <summary>
		/// Drops every queued save that matches the key's ScreenId and ItemId; StopId and
		/// ScreenType play no part in the match.
		/// </summary>
		public async Task CancelPendingChanges(TransactionDataCacheKey key)
		{
			var raiseEvent = false;
			var connection = SqliteConnectionManager.GetConnection(_key, _database, _databasePassword);
			try
			{
				_semaphoreSlim.Wait();
				connection.BeginTransaction();
				var shouldRemoveTransactions =
					connection.Table<OfflineTransaction>()
						.Where(x => x.ScreenId == key.ScreenId && x.ItemId == key.ItemId)
						.ToList();

				foreach (var transaction in shouldRemoveTransactions)
				{
					connection.Delete(transaction);
				}

				connection.Commit();
				raiseEvent = true;
			}
			catch (Exception)
			{
				// A failed delete is rolled back and not rethrown, so raiseEvent stays false and
				// no pending message is published, but the queue is still processed.
				connection.Rollback();
			}
			finally
			{
				_semaphoreSlim.Release();
				// Runs after the semaphore is released, because the ProcessQueue started from here
				// takes it again.
				await _RaisePendingChangesEvent(connection, key, raiseEvent);
			}
		}

		/// <summary>
		/// Replaces any queued save for the same ScreenId and ItemId with one new row, so the queue
		/// keeps only the latest parameters for a screen item.
		/// </summary>
		public async Task SaveData(TransactionDataCacheKey key, List<InvokerParameter> parameters, OfflineTransactionContext context)
		{
			var raiseEvent = false;
			var connection = SqliteConnectionManager.GetConnection(_key, _database, _databasePassword);
			try
			{
				_semaphoreSlim.Wait();
				connection.BeginTransaction();
				var shouldRemoveTransactions =
					connection.Table<OfflineTransaction>()
						.Where(x => x.ScreenId == key.ScreenId && x.ItemId == key.ItemId)
						.ToList();

				foreach (var transaction in shouldRemoveTransactions)
				{
					connection.Delete(transaction);
				}

				var offlineTransaction = new OfflineTransaction(key.ScreenId, key.ItemId, key.StopId, key.ScreenType, context, parameters);
				connection.Insert(offlineTransaction);
				connection.Commit();
				raiseEvent = true;
			}
			catch (Exception)
			{
				connection.Rollback();
				// Unlike CancelPendingChanges, the error is rethrown after the rollback; the
				// finally still runs and, with raiseEvent false, only starts the queue.
				throw;
			}
			finally
			{
				_semaphoreSlim.Release();
				await _RaisePendingChangesEvent(connection, key, raiseEvent);
			}
		}
		/// <summary>
		/// Empties the whole queue; the pending message sent afterwards carries only the count and
		/// no key.
		/// </summary>
		public void ClearQueue()
		{
			var connection = SqliteConnectionManager.GetConnection(_key, _database, _databasePassword);
			try
			{
				_semaphoreSlim.Wait();
				connection.BeginTransaction();
				connection.DeleteAll<OfflineTransaction>();
				connection.Commit();
			}
			catch (Exception)
			{
				connection.Rollback();
				throw;
			}
			finally
			{
				_semaphoreSlim.Release();
				if (_eventAggregator.HandlerExistsFor(typeof(SaveTransactionPendingMessage)))
				{
					// Calls the public NumPendingTransactions, which takes the semaphore again and
					// works here only because the semaphore was released on the line before.
					_eventAggregator.Publish((new SaveTransactionPendingMessage(NumPendingTransactions())),
										 action =>
										 {
											 // Handlers run on the thread pool, not on the
											 // caller's thread.
											 Task.Run(action);
										 });
				}
			}
		}

		/// <summary>
		/// Counts queued rows while holding the semaphore, so it can't read the table halfway
		/// through a SaveData replace.
		/// </summary>
		public int NumPendingTransactions()
		{
			var numPendingTransactions = 0;
			var connection = SqliteConnectionManager.GetConnection(_key, _database, _databasePassword);
			try
			{
				_semaphoreSlim.Wait();
				numPendingTransactions = NumPendingTransactions(connection);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				_semaphoreSlim.Release();
			}
			return numPendingTransactions;
		}

		/// <summary>
		/// Takes no lock; callers that already hold the semaphore use this overload.
		/// </summary>
		private int NumPendingTransactions(SQLiteConnection connection)
		{
			return connection.Table<OfflineTransaction>().Count();
		}

		public List<OfflineTransactionEntry> PendingTransactions()
		{
			List<OfflineTransactionEntry> pendingTransactions = null;
			var connection = SqliteConnectionManager.GetConnection(_key, _database, _databasePassword);
			try
			{
				_semaphoreSlim.Wait();
				pendingTransactions = PendingTransactions(connection);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				_semaphoreSlim.Release();
			}
			return pendingTransactions;
		}

		/// <summary>
		/// Copies only the descriptive fields and turns each row's context bytes back into an
		/// OfflineTransactionContext; the serialized parameters in Data are left out.
		/// </summary>
		private List<OfflineTransactionEntry> PendingTransactions(SQLiteConnection connection)
		{
			var pendingTransactions = new List<OfflineTransactionEntry>();
			foreach (var transaction in connection.Table<OfflineTransaction>())
			{
				var transactionEntry = new OfflineTransactionEntry
				{
					ScreenId = transaction.ScreenId,
					ItemId = transaction.ItemId,
					StopId = transaction.StopId,
					Timestamp = transaction.Timestamp,
					TransactionContext = JSONUtils.FromJsonArray<OfflineTransactionContext>(transaction.TransactionContext)
				};

				pendingTransactions.Add(transactionEntry);
			}
			return pendingTransactions;
		}

		/// <summary>
		/// Merges diffTable into the table held by the first queued save for this screen item and
		/// returns the merged table, or returns diffTable unchanged when there is no such row, no
		/// parameters, no Data or any failure.
		/// </summary>
		public Task<DataTable> MergeTransaction(TransactionDataCacheKey key, DataTable diffTable, List<string> keyList)
		{
			// Task.Run unwraps the Task<DataTable> that the lambda returns, so callers await the
			// table itself.
			return Task.Run<DataTable>(() =>
			{
				var connection = SqliteConnectionManager.GetConnection(_key, _database, _databasePassword);
				try
				{
					_semaphoreSlim.Wait();
					var t = connection.Table<OfflineTransaction>()
									  .Where(x => x.ScreenId == key.ScreenId && x.ItemId == key.ItemId)
									  .FirstOrDefault();
					if (t != null)
					{
						var invokerParameters = t.ReadParameters();
						if (invokerParameters.Any() && t.Data != null)
						{
							var firstParameters = invokerParameters.FirstOrDefault();
							if (firstParameters.Parms.Length > 0)
							{
								var elements = ((IEnumerable<object>)firstParameters.Parms).Where(s => s is XElement);
								if (!elements.Any())
								{
									// Caught below, so the caller still gets diffTable back.
									throw new Exception("Error in Merging OfflineSavingService.MergeTransaction");
								}
								else
								{
									var originalDiffgram = elements.FirstOrDefault();
									if (elements.Count() > 1)
									{
										// With more than one XElement the diffgram comes from
										// position 2; for example, Parms of [name, XElement a,
										// XElement b] yields b, while [name, XElement a] yields a.
										originalDiffgram = firstParameters.Parms[2];
									}
									var originalTable = DataSetUtils.LoadDataTableDiffGram(originalDiffgram);
									// keyList names the columns used to match rows; originalTable
									// is updated in place and returned.
									DataSetUtils.MergeTablesWithAllRowStates(originalTable, diffTable, keyList);
									return Task.FromResult(originalTable);
								}
							}
						}
					}

				}
				catch (Exception)
				{
				}
				finally
				{
					_semaphoreSlim.Release();
				}
				return Task.FromResult(diffTable);
			});
		}

		/// <summary>
		/// Each pass of the loop handles one row, for as long as the device is online, rows remain
		/// and the service isn't paused.
		/// </summary>
		public async Task ProcessQueue()
		{

			var connection = SqliteConnectionManager.GetConnection(_key, _database, _databasePassword);
			// Two failures in a row end the loop: with rows A and B, A fails and is moved behind
			// B; if B then fails the loop stops, but if B succeeds the flag resets and A is tried
			// again.
			bool lastSaveSccessful = true;
			while (_network.IsOnline && connection.Table<OfflineTransaction>().Any() && !_isPaused)
			{
				OfflineTransaction transaction = null;
				TransactionDataCacheKey key = null;
				try
				{
					_semaphoreSlim.Wait();
					// PauseProcess may have set the flag while this pass waited; continue goes
					// through the finally, and the loop condition then ends the loop.
					if (_isPaused)
					{
						continue;
					}

					transaction = connection.Table<OfflineTransaction>().FirstOrDefault();
					if (transaction == null)
					{
						//no transaction in the queue
						break;
					}

					// Rebuilds the cache key from the row; the semaphore stays held through the
					// web call that follows, so other queue operations wait for the server's
					// reply.
					key = new TransactionDataCacheKey(transaction.ScreenId, transaction.ItemId, transaction.StopId, TransactionScreenType.ToValue(transaction.ScreenType));
					//remoting call
#pragma warning disable CS0618 // Type or member is obsolete
					var result = await WebApiClientService.CallMethodAs<List<InvokerReturn>>(WebApiClientService.AvocetMobileUriPrefix + "/offlinesaving/SaveMobileChanges", To.Dict(new { invokerParms = transaction.ReadParameters() }), null, "application/json", "application/json", true).ConfigureAwait(false);
#pragma warning restore CS0618 // Type or member is obsolete

					// A null return value means the server rejected the save; it is handled as a
					// failed send (see the else branch), so the row stays queued.
					var rawData = (List<NameValuePair>)result[0].ReturnValue;
					// Key for this screen item's raw stop data, which the server's reply replaces
					// in the SQLite cache.
					var cacheKey = new RawStopItemDataCacheKey(transaction.ScreenId, transaction.ItemId, transaction.StopId);
					if (rawData != null)
					{
						_transactionManager.RawStopDataSqlCache.PersistInStorage(cacheKey, rawData);
						_transactionManager.RawStopDataMemoryCache.SetDirty(cacheKey, CacheLevel.MiddleLevelOnly);
						_transactionManager.TransactionDataMemoryCache.SetDirty(key, CacheLevel.All);
						_transactionManager.ItemSecurityCache.SetDirty(key, CacheLevel.All);
						_transactionManager.ValidationConfigCache.SetDirty(new ValidationDataCacheKey(transaction.ScreenId, transaction.ItemId),
																		   CacheLevel.All);
						lastSaveSccessful = true;
					}
					else
					{
						// The catch below keeps the row with the server's message and raises the
						// failure message, as for any other failed send.
						throw new Exception(result[0].ExceptionTransport?.Message);
					}

					// The row is deleted only after a reply with data; a failed send never reaches
					// this.
					connection.BeginTransaction();
					connection.Delete(transaction);
					connection.Commit();

					// The remaining count is taken through the private overload because this code
					// still holds the semaphore.
					_eventAggregator.Publish((new SaveTransactionCompleteMessage(key, NumPendingTransactions(connection))),
											 action =>
											 {
												 Task.Run(action);
											 });
				}
				catch (Exception ex)
				{
					// Undoes any open transaction before the row is rewritten.
					connection.Rollback();
					//once the save failed, we want to check if the previous save was failed, 
					//if yes, we will stop saving, this is to avoid
					//out of memory
					if (!lastSaveSccessful)
					{
						break;
					}
					else
					{
						//set the flag to not successful, so if the transaction subsequent failed we know what to do
						lastSaveSccessful = false;
						try
						{
							connection.BeginTransaction();

							// The error text is stored in the row's context, where
							// PendingTransactions returns it to callers.
							var transactionContext = JSONUtils.FromJsonArray<OfflineTransactionContext>(transaction.TransactionContext);
							transactionContext.ErrorMessage = ex.Message;

							transaction.TransactionContext = JSONUtils.ToJsonArray<OfflineTransactionContext>(transactionContext);
							// Remove the first item and put to the end of queue if there are more than one transaction in pending transactions
							if (NumPendingTransactions(connection) > 1)
							{
								//We need to first delete the transaction then insert
								connection.Delete(transaction);

								//Update time stamp
								transaction.UpdateTimestamp();

								// Timestamp is the primary key and Update matches rows by it, so
								// changing it needs a delete followed by a fresh insert.
								connection.Insert(transaction);
							}
							else // Otherwise, just update the return message in TransactionContext
							{
								// With only one row pending there is nothing to move it behind, so
								// only the context is updated.
								connection.Update(transaction);
							}
							connection.Commit();
							_eventAggregator.Publish((new SaveTransactionFailedMessage(key, ex.Message)), action =>
							{
								Task.Run(action);
							});
						}
						catch (Exception)
						{
							//second failures during retry, justing stop eating the CPU
							connection.Rollback();
							// A failure while recording the error also ends the loop.
							break;
						}
					}
				}
				finally
				{
					// Runs on every pass, including the continue and break paths, and releases the
					// semaphore last.
					connection.Commit();
					_semaphoreSlim.Release();
				}
				transaction = null;
				key = null;
			}
		}

		/// <summary>
		/// Pausing waits for the semaphore, so a send already in progress finishes first; resuming
		/// clears the flag and starts a queue run without awaiting it.
		/// </summary>
		public async Task PauseProcess(bool pause)
		{
			//Putting semaphore lock here so when pausing, the process needs to relinquish to current operation first
			if (pause)
			{
				await _semaphoreSlim.WaitAsync().ConfigureAwait(false);
				_isPaused = true;
				_semaphoreSlim.Release();
			}
			else
			{
				_isPaused = false;
				_ = ProcessQueue();
			}
		}

		/// <summary>
		/// Shared tail of SaveData and CancelPendingChanges: the message is published only when the
		/// change committed and a handler exists, and the queue run is awaited by the caller.
		/// </summary>
		private async Task _RaisePendingChangesEvent(SQLiteConnection connection, TransactionDataCacheKey key, bool raiseEvent)
		{
			if (raiseEvent && _eventAggregator.HandlerExistsFor(typeof(SaveTransactionPendingMessage)))
			{
				_eventAggregator.Publish((new SaveTransactionPendingMessage(key, NumPendingTransactions(connection))),
									 action =>
									 {
										 Task.Run(action);
									 });
			}
			if (!_isPaused)
			{
				await ProcessQueue();
			}
		}
	}
}
