/*
 * Background job that starts processing the offline save queue each time it runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.Offline
{
	public class SaveBackgroundProcess : IAvocetBackgroundProcess
	{
		public TimeSpan? Periodic { get; set; }

		private readonly IOfflineSavingService _offlineSavingService;

		public SaveBackgroundProcess()
		{
			// If no IOfflineSavingService is registered, the field stays null and RunAsync does
			// nothing and returns true.
			TinyIoCContainer.Current.TryResolve(out _offlineSavingService);
		}

		public Task<bool> RunAsync(CancellationToken cancellationToken)
		{
			var result = true;
			try
			{
				// ProcessQueue is started but not awaited, so RunAsync returns once the run has
				// begun and its result does not reflect whether the saves succeeded.
				_offlineSavingService?.ProcessQueue();
			}
			catch
			{
				result = false;
			}
			return Task.FromResult(result);
		}
	}
}
