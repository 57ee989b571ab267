using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.UI.Status
{
    /// <summary>
    /// A contract between controls that produce StatusMessageEvents and StatuMessageEventhandlers.
    /// </summary>
    public interface IStatusMessageHandler
    {
        /// <summary>
        /// Handles status messages raised through IStatusMessageRaiser.
        /// </summary>
        void HandleStatusMessage(object sender, StatusMessageEventArgs e);
    }
}
