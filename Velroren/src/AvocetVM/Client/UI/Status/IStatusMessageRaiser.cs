using System;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.UI.Status
{
    /// <summary>
    /// A contract that specifies an object that raises a status message event.
    /// </summary>
    public interface IStatusMessageRaiser
    {
        event EventHandler<StatusMessageEventArgs> StatusMessage;

        /// <summary>
        /// Raises the StatusMessage event with the given sender and arguments.
        /// </summary>
        void RaiseStatusMessage(object sender, StatusMessageEventArgs args);
    }
}
