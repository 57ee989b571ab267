namespace Velroren.AvocetVM.Client.Mobile.ScreenHosts
{
    using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
    using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
    using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
    using Velroren.AvocetVM.Data;
    using Velroren.AvocetVM.UI;

    using System;

    /// <summary>
    /// Represent the event arguments when the sporadic link has been clicked
    /// </summary>
    public class SporadicLInkEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SporadicLInkEventArgs"/> class.
        /// </summary>
        /// <param name="screenParams">screen parameters that were selected</param>
        /// <param name="controller">the screen controller selected</param>
        public SporadicLInkEventArgs(ScreenParams screenParams, IScreenController controller)
        {
            // Both values are stored as given, so a listener may receive a null controller or
            // params if the raiser passes one.
            SporadicScreenParams = screenParams;
            Controller = controller;
        }

        /// <summary>
        /// Gets the screen parameters associated with this event.
        /// </summary>
        public ScreenParams SporadicScreenParams { get; }

        /// <summary>
        /// Gets the Controller associated with this event.
        /// </summary>
        public IScreenController Controller { get; }
    }

    /// <summary>
    /// Represent the event arguments when a TitleHost has been selected.
    /// </summary>
    public class TitleHostSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TitleHostSelectedEventArgs"/> class.
        /// </summary>
        /// <param name="key">transaction key which was selected</param>
        public TitleHostSelectedEventArgs(TransactionKey key)
        {
            // The key is held as passed; listeners use it to find the selected title host.
            TransactionKey = key;
        }

        /// <summary>
        /// Gets the transaction key associated with this event.
        /// </summary>
        public TransactionKey TransactionKey { get; }
    }

    /// <summary>
    /// Represent the event arguments when a host data change is needed.
    /// </summary>
    public class HostDataChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HostDataChangedEventArgs"/> class.
        /// </summary>
        /// <param name="key">transaction key that has changed</param>
        /// <param name="dataChangeMode">the host data change mode</param>
        public HostDataChangedEventArgs(TransactionKey key, HostDataChangeMode dataChangeMode)
        {
            // Key and mode travel together so a listener can tell which transaction changed and
            // how to react.
            TransactionKey = key;
            DataChangeMode = dataChangeMode;
        }

        /// <summary>
        /// Gets the transaction key associated with this event.
        /// </summary>
        public TransactionKey TransactionKey { get; }

        /// <summary>
        /// Gets the host data change mode
        /// </summary>
        public HostDataChangeMode DataChangeMode { get; }
    }
}
