/*
 * Tells handlers whether the client counts as connected. The reported network state is forced to
 * false when the WorkOffline setting, read at construction, is on.
 */
using Velroren.AvocetVM.Client.Mobile.Settings;
using TinyIoC;

namespace Velroren.AvocetVM.Client.Mobile.HandlerMessages
{
    public class ConnectionChangedMessage
    {
        public bool IsConnected
        {
            get; private set;
        }

        public ConnectionChangedMessage(bool isConnected)
        {
            var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();
            IsConnected = isConnected && !settingsService.WorkOffline;
        }
    }
}
