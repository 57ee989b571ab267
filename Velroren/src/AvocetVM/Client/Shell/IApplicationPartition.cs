using System.Security.Principal;
using static Velroren.AvocetVM.Client.Shell.IApplicationState;


namespace Velroren.AvocetVM.Client.Shell {
    /// <summary>
    /// One partition of the application, with its own event bus and wait state.
    /// </summary>
    public interface IApplicationPartition {

        IEventAggregator Events { get; }

        /// <summary>
        /// This blocks until the currently running action is finished.
        /// Then it returns true if this freed up the ability to start a new action.
        /// </summary>
        bool EnterWait(string message);
        /// <summary>
        /// Forced lets a wait be ended regardless of its normal exit conditions; the return value
        /// tells the caller whether the wait was released.
        /// </summary>
        bool ExitWait(bool forced = false);
    }

    #region Login

    public interface IApplicationState {
        double ZoomLevel { get; set; }
    }

    #endregion

}
