/*
 * Runs the background processes that a factory creates as one batch, at most eight at a time, and
 * reports the batch's progress as BackgroundTaskStatusMessage publications on the event
 * aggregator. Start and Stop are serialized through a one-slot semaphore; Start stops any earlier
 * batch, gives the new batch a fresh GUID and fresh maps, and hands off to ProcessBatchOperation.
 * ProcessBatchOperation queues each process through QueueTasks while a counting semaphore limits
 * how many run at once. When all queued tasks finish, one continuation decides between success,
 * cancellation and failure and passes the outcome to SetResult. SetResult and SetError ignore
 * calls tagged with any GUID other than the active one, so a superseded batch cannot change state
 * or publish.
 */
using Caliburn.Micro;
using Newtonsoft.Json;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public class AvocetBackgroundManager : IBackgroundManager
    {
        /// <summary>
        /// The three maps are keyed by the same BackgroundTaskKey and are replaced with new
        /// instances on each Start; they hold the process, its running task and its own token
        /// source for the current batch.
        /// </summary>
        ConcurrentDictionary<BackgroundTaskKey, IBackgroundProcess> _processDictionary;
        ConcurrentDictionary<BackgroundTaskKey, Task> _taskDictionary;
        ConcurrentDictionary<BackgroundTaskKey, CancellationTokenSource> _ctsDictionary;
        /// <summary>
        /// Single slot, so only one Start or Stop body runs at a time.
        /// </summary>
        private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);
        IEventAggregator _eventAggregator;
        INetworkConnectionService _networkConnectionService;
        /// <summary>
        /// Read as the slot count when a batch begins and again whenever a process finishes;
        /// PauseAll sets it to 0 and Resume sets it back to 8.
        /// </summary>
        int BatchSize = 8;
        public IList<ErrorInfo> Errors { get; } = new List<ErrorInfo>();
        BackgroundProcessTypes _processType;
        /// <summary>
        /// The continuation that fires once every queued task of the current batch has finished;
        /// awaiting it waits for the batch's final SetResult.
        /// </summary>
        Task _currentTasks;
        CancellationTokenSource _cts;
        /// <summary>
        /// GUID of the current batch; results carrying a different id are ignored.
        /// </summary>
        string _activeProcess;

        public AvocetBackgroundManager()
        {
            // The manager is resolved from and subscribed to the shared container's aggregator
            // when it is constructed.
            _eventAggregator = TinyIoCContainer.Current.Resolve<IEventAggregator>();
            _eventAggregator.Subscribe(this);

            _networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();

        }


        private void SetError(BackgroundProcessTypes processType, string processId, Exception exception, bool notify = true)
        {

            // A call from a batch that a later Start has replaced records nothing.
            if (processId != _activeProcess)
                return;

            // Only the first inner exception is kept, so ErrorMessage shows the real cause rather
            // than the AggregateException wrapper text.
            if (exception is AggregateException)
                exception = exception.InnerException;

            var error = new ErrorInfo { ErrorMessage = exception?.Message };
            Errors.Add(error);

            if (notify)
                _eventAggregator.Publish(new BackgroundTaskStatusMessage(processType, TaskStatus.Faulted, exception),
                    action =>
                    {
                        // The marshaller runs each subscriber on the thread pool instead of the
                        // publishing thread.
                        Task.Run(action);
                    });
        }

        private void SetResult(string processId, bool success, bool iscancelled = false, Exception exception = null, bool notify = true, IBackgroundProcessFactory factory = null)
        {
            if (processId != _activeProcess)
                return;

            // IsRunning is cleared for every outcome, including a failure.
            IsRunning = false;
            if (success)
            {
                if (notify)
                    _eventAggregator.Publish(new BackgroundTaskStatusMessage(_processType, TaskStatus.RanToCompletion),
                        action =>
                        {
                            Task.Run(action);
                        });

            }
            else if (iscancelled)
            {

                IsCancelled = true;
                if (_processType == BackgroundProcessTypes.StopDataProcess && factory != null)
                {
                    // For StopDataProcess the factory is updated on cancellation and on failure,
                    // but not on success.
                    factory.UpdateProcessFactory();
                }
                if (notify)
                    _eventAggregator.Publish(new BackgroundTaskStatusMessage(_processType, TaskStatus.Canceled),
                        action =>
                        {
                            Task.Run(action);
                        });

            }
            else
            {
                if (exception is AggregateException)
                    exception = exception.InnerException;

                var error = new ErrorInfo { ErrorMessage = exception?.Message };
                Errors.Add(error);
                if (_processType == BackgroundProcessTypes.StopDataProcess && factory != null)
                {
                    factory.UpdateProcessFactory();
                }
                if (notify)
                    _eventAggregator.Publish(new BackgroundTaskStatusMessage(_processType, TaskStatus.Faulted, exception),
                        action =>
                        {
                            Task.Run(action);
                        });
            }
        }



        /// <summary>
        /// async void: the caller's task completes at the first incomplete await here, so the
        /// batch's outcome is reported only through SetResult, and every exception is handled in
        /// the two catch blocks below.
        /// </summary>
        async void ProcessBatchOperation(IBackgroundProcessFactory factory, string activeProcessId, ConcurrentDictionary<BackgroundTaskKey, IBackgroundProcess> processDictionary, ConcurrentDictionary<BackgroundTaskKey, Task> taskDictionary, ConcurrentDictionary<BackgroundTaskKey, CancellationTokenSource> ctsDictionary, CancellationTokenSource ctSource)
        {

            try
            {
                // Starts with BatchSize free slots; each queued process takes one and gives it
                // back from its completion continuation in QueueTasks.
                var batchSemaphoreSlim = new SemaphoreSlim(BatchSize, BatchSize);
                var taskQueue = new ConcurrentBag<Task>();
                var processes = factory.Create();
                // Any earlier suspension is cleared, so IsSuspended set during this loop stops
                // further queuing but does not affect the next Start.
                IsSuspended = false;
                bool isStopped = false;
                //generate tasks
                foreach (var process in processes)
                {
                    // Blocks while BatchSize processes are still running or while the manager is
                    // paused.
                    await batchSemaphoreSlim.WaitAsync();
                    // Checked after a slot is taken, so going offline stops queuing for
                    // StopDataProcess only; processes already queued keep running, and the outcome
                    // is reported as a network failure once they finish.
                    if (_processType == BackgroundProcessTypes.StopDataProcess && !_networkConnectionService.IsOnline)// factory instance can not diferentitate HasNetworkConnection. base factory will identify if netConnection available or not
                    {
                        isStopped = true;
                        break;
                    }
                    // Cancellation or suspension stops queuing without an error; what was already
                    // queued still runs to the end.
                    if (ctSource?.Token.IsCancellationRequested == true || IsSuspended == true)
                        break;
                    await QueueTasks(factory, activeProcessId, process, processDictionary, taskDictionary, ctsDictionary, taskQueue, batchSemaphoreSlim, ctSource);
                }

                //The tasks are queued now run until all completed and then inform the handelr
                _currentTasks = Task.Factory.ContinueWhenAll(taskQueue.ToArray(), tasks =>
                {
                    // Cancellation takes priority over any failure.
                    if (ctSource?.Token.IsCancellationRequested == true)
                    {
                        SetResult(activeProcessId, false, true, notify: true, factory: factory);
                    }
                    else
                    {
                        // Once all tasks are done, any that did not run to completion were
                        // canceled or faulted.
                        var failedTask = tasks.Where(t => t.Status != TaskStatus.RanToCompletion).ToList();

                        // A failed process outranks the network stop.
                        if (failedTask.Any())
                        {
                            var task = failedTask.First();
                            // A faulted task whose inner exception reads "timeout" gives
                            // "ProcessBatchOperation Background task failed timeout"; a canceled
                            // task with no exception gives "... failed Canceled".
                            var inner = $"ProcessBatchOperation Background task failed { task.Exception?.InnerException?.Message ?? task.Status.ToString()}";
                            SetResult(activeProcessId, false, false, new Exception(inner), true, factory);
                        }
                        else if (isStopped)
                        {
                            SetResult(activeProcessId, false, false, new Exception($"Background process cancelled due to network connection {_processType}"), notify: true, factory: factory);
                        }


                        else
                            SetResult(activeProcessId, true);
                    }
                });
            }
            catch (TaskCanceledException taskEx)
            {
                if (ctSource?.Token.IsCancellationRequested == true)
                {
                    SetResult(activeProcessId, false, true, notify: true);
                    return;
                }
                else
                {
                    var message = $"ProcessBatchOperation Background task failed {taskEx.Message}";
                    SetResult(activeProcessId, false, false, new Exception(message), true);
                    return;
                }
            }
            catch (Exception ex)
            {
                if (ctSource?.Token.IsCancellationRequested == true)
                {
                    SetResult(activeProcessId, false, true, notify: true);
                    return;
                }
                else
                {
                    var exx = $"ProcessBatchOperation Background task failed {ex.Message}";
                    SetResult(activeProcessId, false, false, new Exception(exx), true);
                    return;
                }

            }
        }

        async Task QueueTasks(IBackgroundProcessFactory factory, string processId, KeyValuePair<BackgroundTaskKey, IBackgroundProcess> process, ConcurrentDictionary<BackgroundTaskKey, IBackgroundProcess> processDictionary,
            ConcurrentDictionary<BackgroundTaskKey, Task> taskDictionary, ConcurrentDictionary<BackgroundTaskKey, CancellationTokenSource> ctsDictionary,
           ConcurrentBag<Task> taskQueue, SemaphoreSlim batchSemaphoreSlim, CancellationTokenSource ctSource)
        {
            try
            {


                // Separate from the batch-wide ctSource; this source is given to the process
                // itself and stored under its key.
                var cts = new CancellationTokenSource();
                if (ctSource?.Token.IsCancellationRequested == true)
                    return;

                // StartNew returns Task<Task>; awaiting it yields the task from RunAsync, so t
                // tracks the process's asynchronous work rather than just its start.
                var t = await Task.Factory.StartNew(() => process.Value.RunAsync(cts), TaskCreationOptions.LongRunning);


                //When continuation done release batchSemaphoreSlim
                t.ContinueWith((result) =>
                {
                    // The lock and the count check keep releases from pushing the semaphore past
                    // BatchSize, which would throw SemaphoreFullException against its maximum of
                    // 8. While PauseAll has set BatchSize to 0, finished processes wait to return
                    // their slots until Resume or a stop, so the loop stays blocked at WaitAsync.
                    SpinWait.SpinUntil(() => this.BatchSize > 0 || ctSource?.Token.IsCancellationRequested == true);
                    lock (batchSemaphoreSlim)
                    {
                        if (batchSemaphoreSlim.CurrentCount < this.BatchSize)
                            batchSemaphoreSlim.Release();
                    }
                });
                // A repeated key replaces the earlier entry in all three maps.
                processDictionary.AddOrUpdate(process.Key, process.Value, (key, existingValue) => process.Value);
                taskDictionary.AddOrUpdate(process.Key, t, (key, existingValue) => t);
                ctsDictionary.AddOrUpdate(process.Key, cts, (key, existingValue) => cts);
                // Only tasks added here are awaited by the batch continuation; a process that
                // threw while starting is missing from the bag.
                taskQueue.Add(t);
            }
            catch (TaskCanceledException taskEx)
            {
                if (ctSource?.Token.IsCancellationRequested == true)
                {
                    SetResult(processId, false, true, notify: true, factory: factory);
                    return;
                }
                else
                {
                    var exx = $"QueueTasks Background task failed {taskEx.Message}";
                    // A failure while queuing is recorded without publishing, so the batch goes on
                    // with the remaining processes.
                    SetError(_processType, processId, new Exception(exx), false);
                    return;
                }
            }
            catch (Exception ex)
            {
                if (ctSource?.Token.IsCancellationRequested == true)
                {
                    SetResult(processId, false, true, notify: true, factory: factory);
                    return;
                }
                else
                {
                    var exx = $"QueueTasks Background task failed {ex.Message}";
                    SetError(_processType, processId, new Exception(exx), false);
                    return;
                }

            }
        }

        /// <summary>
        /// Errors is cleared at the start of each Start, so this covers only the latest run.
        /// </summary>
        public bool HasError => Errors.Any();

        public async Task Start(IBackgroundProcessFactory factory)
        {

            try
            {

                // Cleared before the lock is taken and before the empty-key check, so a Start that
                // finds no keys still clears earlier errors.
                Errors.Clear();
                await _semaphoreSlim.WaitAsync();
                // Set before the empty-key check, so the process type changes even when nothing is
                // started.
                _processType = factory.ProcessType;

                //Check if there are background processes to run
                if (factory.GetKeys() == null || !factory.GetKeys().Any())
                {
                    // With no keys nothing is stopped or published; the finally block still
                    // releases the lock.
                    return;
                }
                //Stop if alredy running
                await _StopInternal(true);

                //Initialize variables
                _cts = new CancellationTokenSource();
                // New maps and a new GUID are created only after the old batch has been stopped
                // and awaited, so that batch's final SetResult still matches _activeProcess and is
                // published.
                _processDictionary = new ConcurrentDictionary<BackgroundTaskKey, IBackgroundProcess>();
                _taskDictionary = new ConcurrentDictionary<BackgroundTaskKey, Task>();
                _ctsDictionary = new ConcurrentDictionary<BackgroundTaskKey, CancellationTokenSource>();
                _activeProcess = Guid.NewGuid().ToString();
                // Set before the batch starts, so a batch that finishes at once is not left marked
                // as running.
                IsCancelled = false;
                IsRunning = true;
                // The continuation only sees what happens before ProcessBatchOperation first
                // yields, since that method is async void.
                await Task.Factory.StartNew(() => ProcessBatchOperation(factory, _activeProcess, _processDictionary, _taskDictionary, _ctsDictionary, _cts), TaskCreationOptions.LongRunning)
                    .ContinueWith(x =>
                    {
                        if (x.IsFaulted)
                        {
                            _eventAggregator.Publish(new BackgroundTaskStatusMessage(factory.ProcessType, x.Status, x.Exception), //this is successful to send the failur\re messgae back to process handler
                                action =>
                                {
                                    Task.Run(action);
                                });
                            var msg = string.Format("Error on initialize background task process for Name:{0} {1}", factory.ProcessType, x.Exception?.Flatten());
                        }
                    });

                // Published once the hand-off above has finished.
                _eventAggregator.Publish(new BackgroundTaskStatusMessage(factory.ProcessType, TaskStatus.Running),
                    action =>
                    {
                        Task.Run(action);
                    });
            }
            catch (AggregateException aex)
            {
                // With nothing started, _activeProcess may still be the previous batch's id or
                // null, and SetError records only when it matches.
                SetError(factory.ProcessType, _activeProcess, aex);
            }
            catch (Exception ex)
            {
                var exx = $"Error on initialize background task process for Name:{factory.ProcessType}";
                SetError(factory.ProcessType, _activeProcess, ex);
            }
            finally
            {
                // Released on every path, including the early return for an empty factory.
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Null until the first Start or Stop sets it.
        /// </summary>
        public bool? IsRunning { get; private set; }


        public bool IsCancelled { get; private set; }

        /// <summary>
        /// Public setter; setting it while processes are being queued stops further queuing for
        /// that batch.
        /// </summary>
        public bool IsSuspended { get; set; }

        public async Task Stop(bool waitforStop = false)
        {
            // Nothing registered means nothing to stop, so only the flag is cleared and the lock
            // is not taken.
            if (_processDictionary == null || !_processDictionary.Any())
            {
                IsRunning = false;
                return;
            }
            // Captured before waiting for the lock so that the cancellation result below is tagged
            // with the batch that was active when Stop was called.
            var activeProcessId = _activeProcess;
            try
            {
                await _semaphoreSlim.WaitAsync();
                await _StopInternal(waitforStop);

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                IsRunning = false;
                _semaphoreSlim.Release();
                // A cancellation result is reported here only when the caller waited and the batch
                // continuation itself ended as Canceled.
                if (waitforStop && _currentTasks?.Status == TaskStatus.Canceled)
                    SetResult(activeProcessId, false, true);
            }
        }
        private async Task _StopInternal(bool waitforStop = false)
        {
            if (_processDictionary == null || !_processDictionary.Any())
                return;
            // Cancels the batch token first, so the queuing loop and QueueTasks stop starting new
            // processes while the running ones are told to stop.
            _cts?.Cancel();
            if (_processDictionary != null)
                foreach (var process in _processDictionary)
                {
                    // Reads _taskDictionary, so this must run before the maps are cleared below.
                    var status = GetStatus(process.Key);
                    if (status != null &&
                    status != TaskStatus.RanToCompletion && status != TaskStatus.Canceled)
                    {
                        // Set only when at least one process was still unfinished.
                        IsCancelled = true;
                        process.Value.Stop();
                    }
                }
            // Clearing the maps makes a later Stop or _StopInternal return at once.
            _processDictionary?.Clear();
            _ctsDictionary?.Clear();
            _taskDictionary?.Clear();

            // Awaiting the continuation lets its SetResult run before a new batch replaces
            // _activeProcess.
            if (_currentTasks != null && waitforStop)
                await _currentTasks;

        }

        /// <summary>
        /// Stops a single process without cancelling the batch; a null key is ignored, and any
        /// exception from the lookup or from the process's Stop is swallowed.
        /// </summary>
        public void Stop(BackgroundTaskKey key)
        {
            try
            {
                if (key == null)
                    return;

                IBackgroundProcess process;
                _processDictionary.TryGetValue(key, out process);
                process?.Stop();
            }
            catch (Exception)
            {
                var exx = $"Stop Error on stop background process Id:{key.ToString()}";
            }
        }

        public TaskStatus? GetStatus(BackgroundTaskKey key)
        {
            // Null before any batch has run, after the maps are cleared, for a null key, and for a
            // key that is not registered.
            if (_taskDictionary == null || _taskDictionary.IsEmpty || key == null)
                return null;
            try
            {
                Task t;
                _taskDictionary.TryGetValue(key, out t);
                return t?.Status;
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Gets process list for the factory that is currently running
        /// </summary>
        /// <param name="factory"></param>
        /// <returns></returns>
        public IEnumerable<BackgroundTaskKey> GetBackgroundProcessKey(IBackgroundProcessFactory factory)
        {
            // The factory's keys are matched against the processes registered in the current
            // batch, so keys that have not been queued yet are left out.
            var keys = factory.GetKeys();
            if (keys == null)
                return null;
            // Null when no batch has been started, because the process map has not been created.
            return _processDictionary?.Where(p => keys.Contains(p.Key)).Select(s => s.Key);

        }

        public bool PauseAll()
        {
            // Running processes keep running; the slots they return are held back in QueueTasks,
            // so no new process is queued until Resume or a stop.
            BatchSize = 0;
            return true;
        }
        public bool Resume()
        {
            // Restores the original slot count, which lets the completion continuations that were
            // spinning release their slots again.
            BatchSize = 8;
            return true;
        }
    }
}
