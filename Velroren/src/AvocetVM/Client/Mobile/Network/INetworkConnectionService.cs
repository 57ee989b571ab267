namespace Velroren.AvocetVM.Client.Mobile.Network
{
    /// <summary>
    /// Abstract interface service for getting network information
    /// </summary>
    public interface INetworkConnectionService
    {
        /// <summary>
        /// Returns true if the device has a connection to the network and
        /// the host URL is reachable from that device
        /// </summary>
        bool IsOnline { get; }

        /// <summary>
        /// Returns true if the device is connected to the network
        /// </summary>
        /// <value><c>true</c> if is network connected; otherwise, <c>false</c>.</value>
        bool IsNetworkConnected { get; }

        /// <summary>
        /// Returns true if the host is reachable from the device
        /// </summary>
        /// <returns><c>true</c>, if host reachable was ised, <c>false</c> otherwise.</returns>
        /// <param name="host">Host.</param>
        bool IsHostReachable(string host);
    }
}
