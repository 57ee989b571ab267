/*
 * Lists the offline transactions for the current route that are still waiting to be saved, and
 * lets the user inspect or discard them. The fragment subscribes to the event aggregator in its
 * constructor. Each save-complete, save-pending or save-failed message reloads the adapter on the
 * UI thread and enables Delete All only while entries remain. Delete All asks for confirmation,
 * then clears the offline queue and transaction cache, refreshes the list and publishes a screen
 * refresh. Tapping an entry that has an error message shows that error.
 */
namespace AvocetMobile.Shell.Activities
{
  using Android.Content;
  using Android.OS;
  using Android.Support.V4.Content;
  using Android.Support.V7.Widget;
  using Android.Views;
  using Android.Widget;
  using AvocetMobile.Shell.Adapters;
  using AvocetMobile.Shell.Fragments;
  using Caliburn.Micro;
  using MobileClientObjectsShared.Versioning;
  using Velroren.Avocet.Android.ClientObjects.UI;
  using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
  using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
  using Velroren.AvocetVM.Client.Mobile.Offline;
  using Velroren.AvocetVM.Client.Resources;
  using Velroren.AvocetVM.Client.UI;
  using System;
  using System.Threading.Tasks;
  using TinyIoC;

  public class PendingChangesFragment : FragmentBase, IPendingChangesClickListener, IHandle<SaveTransactionCompleteMessage>, IHandle<SaveTransactionPendingMessage>, IHandle<SaveTransactionFailedMessage>
  {
    /// <summary>
    /// The _pending changes adapter
    /// </summary>
    private PendingChangesAdapter _pendingChangesAdapter;

    /// <summary>
    /// The _pending changes recycler view
    /// </summary>
    private RecyclerView _pendingChangesRecyclerView;

    /// <summary>
    /// The _delete button
    /// </summary>
    private Button _deleteButton;

    /// <summary>
    /// Resolved from the container and used to publish ScreenRefreshMessage after a delete.
    /// </summary>
    private IEventAggregator _eventAggregator;

    private Android.Support.V7.Widget.Toolbar supportToolbar;

    /// <summary>
    /// Initializes a new instance of the <see cref="PendingChangesFragment"/> class.
    /// </summary>
    public PendingChangesFragment()
    {
      IsDatePickerEnabled = false;

      // The subscription happens before any view exists, so the Handle methods can run while View
      // is null; UpdatePendingChanges checks for that.
      TinyIoCContainer.Current.Resolve<IEventAggregator>().Subscribe(this);
      _eventAggregator = TinyIoCContainer.Current.Resolve<IEventAggregator>();
    }

    /// <summary>
    /// Called to create the view.
    /// </summary>
    /// <param name="inflater">The inflater.</param>
    /// <param name="container">The container.</param>
    /// <param name="savedInstanceState">State of the saved instance.</param>
    /// <returns></returns>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      return inflater.Inflate(Resource.Layout.fragment_pending_changes, container, false);
    }

    /// <summary>
    /// Called when [view created].
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="savedInstanceState">State of the saved instance.</param>
    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
      base.OnViewCreated(view, savedInstanceState);

      // The inherited title fields are only touched after base.OnViewCreated, which must already
      // have located them.
      _title3.Visibility = ViewStates.Gone;
      _title3.Text = string.Empty;
      _title2.Visibility = ViewStates.Gone;
      _title2.Text = string.Empty;

      SetTitle($"{ResMgr.GetString("MOBILE.PendingChanges", "Pending Changes")}", null, null);

      _pendingChangesRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.pendingChangesList);
      // The host activity must implement IFragmentCoordinator. With no current route, the adapter
      // receives null.
      var currentRoute = ((IFragmentCoordinator)Activity).AppData.CurrentRoute?.Route;
      _pendingChangesAdapter = new PendingChangesAdapter(this.Activity);
      _pendingChangesAdapter.SetDataSource(currentRoute);
      // Item taps come back to this fragment's onClick.
      _pendingChangesAdapter.setOnItemClickListener(this);
      _pendingChangesRecyclerView.SetAdapter(_pendingChangesAdapter);

      var mLayoutManager = new LinearLayoutManager(Activity);
      _pendingChangesRecyclerView.SetLayoutManager(mLayoutManager);
      var dividerItemDecoration = new DividerItemDecoration(Activity, DividerItemDecoration.Vertical);
      dividerItemDecoration.SetDrawable(ContextCompat.GetDrawable(Activity, Velroren.AvocetVM.Client.Mobile.Resource.Drawable.line_divider));
      _pendingChangesRecyclerView.AddItemDecoration(dividerItemDecoration);

      _deleteButton = view.FindViewById<Button>(Resource.Id.buttonDelete);
      _deleteButton.Text = ResMgr.GetString("MOBILE.DeleteAll", "Delete All");
      _deleteButton.Click += DeleteButton_Click;
    }

    /// <summary>
    /// Executed on Resume of Activity
    /// </summary>
    public override void OnResume()
    {
      // The host must be MainActivity for the back-button cast that follows.
      base.OnResume();
      ((MainActivity)Activity).ShowBackButton(true);
    }

    private async void DeleteButton_Click(object sender, EventArgs e)
    {
      // With no data the click does nothing, so no confirmation appears.
      if (_pendingChangesAdapter.HasData)
      {
        var result = await new MessageBoxWrapperAndroid(Activity).ShowAsync(ResMgr.GetString("MOBILE.PendingChangesDeleteAllMessage", "You are about to delete all local pending changes without saving to the main Avocet database. This action cannot be undone. Proceed with deletion?"), $"{ResMgr.GetString("MOBILE.Delete", "Delete")} {ResMgr.GetString("MOBILE.PendingChanges", "Pending Changes")}", "DeleteAll");
        // Only an explicit Cancel stops the delete; any other button result goes ahead.
        if (result == DialogButtonAction.Cancel)
          return;
        // The button is disabled only when the delete succeeds. After a failure it stays enabled
        // for another try.
        if (await DeleteTransactions())
          _deleteButton.Enabled = false;
      }
    }

    /// <summary>
    /// Deletes all the pending changes.
    /// </summary>
    /// <returns></returns>
    private Task<bool> DeleteTransactions()
    {
      var result = false;

      try
      {
        // _offlineSavingService and _transactionDataManager are inherited; when the manager is
        // null, the cache step is skipped.
        _offlineSavingService.ClearQueue();
        _transactionDataManager?.ClearTransactionCache();
        _pendingChangesAdapter.UpdateTransactionData();

        // The refresh is published only when some subscriber handles ScreenRefreshMessage, and the
        // callback runs each handler call on the UI thread.
        if (_eventAggregator.HandlerExistsFor(typeof(ScreenRefreshMessage)))
        {
          _eventAggregator.Publish(new ScreenRefreshMessage(), action =>
          {
            this.Activity.RunOnUiThread(action);
          });
        }

        result = true;
      }
      catch (Exception)
      {
        // Any exception is swallowed and reported as false.
        result = false;
      }
      // The work runs synchronously; Task.FromResult only wraps the outcome for the awaiting
      // caller.
      return Task.FromResult(result);
    }

    /// <summary>
    /// Called when [click].
    /// </summary>
    /// <param name="itemView">The item view.</param>
    /// <param name="transaction">The transaction.</param>
    public void onClick(View itemView, OfflineTransactionEntry transaction)
    {
      // Entries without an error message ignore taps.
      if (string.IsNullOrEmpty(transaction.TransactionContext.ErrorMessage))
      {
        return;
      }
      var title = $"{ResMgr.GetString("MOBILE.ErrorSaving", "Error saving")}{transaction.TransactionContext.ScreenTitle}";
      var message = transaction.TransactionContext.ErrorMessage;
      // The dialog task is discarded, so the tap handler returns without waiting for it.
      _ = new MessageBoxWrapperAndroid(Activity).ShowAsync(message, title);
    }

    private void UpdatePendingChanges()
    {
      var activity = this.Activity;
      // Activity is null once the fragment is detached, and the update is then dropped.
      if (activity == null)
        return;
      activity.RunOnUiThread(() =>
      {
        // Checked again on the UI thread, because the view or adapter may not exist yet or may be
        // gone when the posted action runs.
        if (this.View == null || _pendingChangesAdapter == null)
          return;
        _pendingChangesAdapter.UpdateTransactionData();
        _deleteButton.Enabled = _pendingChangesAdapter.HasData;
      });
    }

    /// <inheritdoc/>
    public void Handle(SaveTransactionCompleteMessage message)
    {
      UpdatePendingChanges();
    }

    /// <inheritdoc/>
    public void Handle(SaveTransactionPendingMessage message)
    {
      UpdatePendingChanges();
    }

    /// <inheritdoc/>
    void IHandle<SaveTransactionFailedMessage>.Handle(SaveTransactionFailedMessage message)
    {
      // Implemented explicitly, so this method is reached only through the
      // IHandle<SaveTransactionFailedMessage> interface.
      UpdatePendingChanges();
    }

    public override void OnDestroyView()
    {
      // The network status button, disabled while this list is open, is made clickable again.
      var btn = Activity.FindViewById<Button>(Resource.Id.network_status_indicator);
      btn.Clickable = true;
      // Removed before base teardown so the button no longer holds a delegate to this fragment's
      // handler.
      _deleteButton.Click -= DeleteButton_Click;
      base.OnDestroyView();
    }
  }
}
