/*
 * Reports connectivity from the CrossConnectivity plugin; IsOnline also honours the stored
 * work-offline setting, resolved from TinyIoC on each read.
 */
using Plugin.Connectivity;

using Velroren.AvocetVM.Client.Mobile;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Settings;

using TinyIoC;

namespace AvocetMobile.Services
{
	public class NetworkConnectionService : INetworkConnectionService
	{
		public bool IsOnline
		{
			get
			{
				// Resolved on every read, so the current registered settings service is used.
				var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();

				return CrossConnectivity.Current.IsConnected && !settingsService.WorkOffline;
			}
		}

		public bool IsNetworkConnected
		{
			get
			{
				return CrossConnectivity.Current.IsConnected;
			}
		}

		public bool IsHostReachable(string host)
		{
			return true;
		}
	}
}
