/*
 * Restarts stop validation for the stop the user last selected on a route: it stops a finished
 * background entry for that stop, then runs a fresh ValidationProcess inline and awaits it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.Settings;
using TinyIoC;

namespace MobileClientObjectsShared.BackgroundProcessManager
{
  public class ValidationHelper
  {
    private readonly ISettingsService            _settingsService;
    private readonly IBackgroundManager _stopsValidationProcessBackgroundManager;

    public ValidationHelper()
    {
      _settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
      // The background manager used here is the one registered under the ValidationProcess type
      // name.
      _stopsValidationProcessBackgroundManager = TinyIoCContainer.Current.Resolve<IBackgroundManager>(BackgroundProcessTypes.ValidationProcess.ToString());
    }

    public async Task UpdateValidationCurrentStop(Route route, DateTime _navigationDate)
    {
      Stop currentStop = route?.Stops?.FirstOrDefault(x => x.Id.Equals(_settingsService.LastSelectedStopId));
      if (currentStop != null)
      {
        var key = new ValidationProcessFactory(currentStop, _navigationDate).GetKeys().FirstOrDefault();
        var taskStatus = _stopsValidationProcessBackgroundManager.GetStatus(key);
        // Only an entry that exists and is neither Running nor WaitingToRun is stopped; a running
        // or queued one is left alone, and the fresh run below still starts.
        if (taskStatus != null && (taskStatus != TaskStatus.Running && taskStatus != TaskStatus.WaitingToRun))
        {
          _stopsValidationProcessBackgroundManager.Stop(key);
        }
        // The navigation date only shapes the key; the run itself uses the date part of
        // LastDateEntered.
        var process = new ValidationProcess(route, currentStop, _settingsService.LastDateEntered.Date);
        var cancellationTokenSource = new CancellationTokenSource();
        await process.RunAsync(cancellationTokenSource);
      }
    }
  }
}
