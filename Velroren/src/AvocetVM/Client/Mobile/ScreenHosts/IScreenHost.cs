/*
 * Defines what a screen host exposes: its screen controller and screen, toolbar entries, status
 * message forwarding, and asynchronous set-up, refresh and record selection, each returning a
 * bool. HostDataChangeMode lists the kinds of data change a host can be told about.
 */
using System;
using Velroren.AvocetVM.Client.Mobile.Screens;
using Android.Views;
using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Mobile.ScreenHosts
{
    public enum HostDataChangeMode
    {
        Added,
        Deleted,
        Saved,
        Refreshed
    }

    public interface IScreenHost : IDisposable
    {
        Mobile.ScreenControllers.IScreenController ScreenController { get; }

        IScreen Screen { get; }

        void AddToolbarEntry(string name, int drawableResource);

        /// <summary>
        /// The signature matches EventHandler&lt;StatusMessageEventArgs&gt;, so this method can be
        /// subscribed directly to a StatusMessage event such as the one IScreenController declares.
        /// </summary>
        void RaiseStatusMessage(object sender, StatusMessageEventArgs args);

        Task<bool> InitHostView(ScreenParams screenParams, bool collapse, TransactionKey initialTransactionKey);

        Task<bool> UpdateHostView(bool forceRefresh);

        Task<bool> SetCurrentRecord(TransactionKey key);

        void UpdateSourceType();

        DateTime NavigationDate { get; }
    }
}
