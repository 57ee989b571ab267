/*
 * Shows one transaction record inside a screen host view and lets the user delete it from the
 * options menu. OnCreateView finds or builds the host for the current screen model and blocks the
 * UI. OnViewCreated then initialises or refreshes the host, creates a new row in Add mode or loads
 * the keyed record in Update mode, and unblocks. The host calls back through the
 * IScreenHostContainer members to inflate its layout, block or unblock the UI and report save and
 * delete completion. Deletion runs from the menu through a confirmation dialog to _Delete, which
 * deletes and saves through the controller.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Constraints;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Utilities;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Velroren.Avocet.Android.ClientObjects.Controls;
using Velroren.Avocet.Android.ClientObjects.UI;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Utilities;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using TinyIoC;

namespace AvocetMobile.Shell.Fragments
{
    using AvocetMobile.Shell.Activities;
    using AvocetMobile.Shell.DataModels;
    using AvocetMobile.Shell.ScreenHosts;
    using System;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using Android.Views;
    using Android.Widget;
    using Android.OS;
    using Velroren.Avocet.Android.ClientObjects.UI;
    using Velroren.AvocetVM.Client.UI;
    using TinyIoC;
    using Velroren.AvocetVM.Client.Resources;
    using Android.Support.V7.Widget;
    using Android.Support.V4.View;
    using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
    using Velroren.AvocetVM.Utilities;
    using Velroren.Avocet.Android.ClientObjects.Controls;
    using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
    using Android.Views.InputMethods;
    using Android.Support.Constraints;
    using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
    using Android.Util;

    public class RecordDetailsFragment : FragmentBase<RecordDetailsFragmentBundle>, IScreenHostContainer, IRecordDetailsDeleteListener
    {
        /// <summary>
        /// False from OnCreate until the end of the first OnViewCreated pass; later view creations
        /// on the same instance re-apply screen data instead of repositioning the host.
        /// </summary>
        private bool _poppedFromBackStack;
        private IScreenHost screenHost;
        private IScreenController controller;
        private IMenuItem _deleteMenuItem;
        private readonly INetworkConnectionService _networkConnectionService;
        /// <summary>
        /// Set to this fragment in the constructor, so a menu delete runs this class's own
        /// DeleteRecordAsync.
        /// </summary>
        private IRecordDetailsDeleteListener _recordDetailsSaveDeleteListener;

        public bool IsContainerVisible
        {
            get { return IsVisible; }
        }

        public RecordDetailsFragment()
        {
            IsDatePickerEnabled = false;

            _recordDetailsSaveDeleteListener = this;
            _networkConnectionService = TinyIoCContainer.Current.Resolve<INetworkConnectionService>();
        }


        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
            _poppedFromBackStack = false;
        }

        public override async void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var screenModel = _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.CurrentScreenModel;
            var toolBarDate = _navigationDate.GetToolbarDate(Context);
            SetTitle(screenModel.Title, screenModel.SubTitle, toolBarDate);

            var screenParam = _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.CurrentScreenModel.ScreenParams;

            // GetRecordDetailsScreenView normally sets the controller already; the screen model's
            // controller is only a fallback.
            controller = controller ?? screenModel.Controller;

            var avocetScreenHost = screenHost as IScreenHostAndroid;
            // A host reused from the screen model list may already be initialised; such a host is
            // only refreshed, with forceRefresh, when it reports itself dirty.
            if (!avocetScreenHost.IsHostFullyInitialized)
            {
                await screenHost.InitHostView(screenParam, false, data.TransactionRowKey);
            }
            if (avocetScreenHost.IsDirty)
            {
                await screenHost.UpdateHostView(forceRefresh:true);
            }

            try
            {
                // The new row's key is combined with the navigation date into the record key.
                // Clearing CanCreateNewRecord stops a later view creation from adding a second
                // row.
                if (data.CanCreateNewRecord && data.OperationMode == OperationMode.Add)
                {
                    try
                    {
                        var createdKey = await controller.NewDataRow(_navigationDate);
                        data.TransactionRowKey = new TransactionKey(_navigationDate, createdKey);
                        data.CanCreateNewRecord = false;
                        // Change from Add to Update, so that repositioning will load the existing record.
                        data.OperationMode = OperationMode.Update;

                    }
                    catch (VmLogicalException exp)
                    {
                        // The progress dialog is dismissed so the message box is visible, then
                        // _Delete is run for the current record.
                        _customProgressDialog.DismissProgressDialog();
                        await Activity.GetMessageBoxWrapper().ShowAsync(exp.Message, string.Empty, DialogButtonActionList.OK, MessageBoxWrapperImage.None);
                        await _Delete();
                    }
                }
                else if (data.OperationMode == OperationMode.Update)
                {
                    // The first pass positions the host on the keyed record; passes after a return
                    // from the back stack re-apply the screen params and key through the
                    // controller.
                    if (_poppedFromBackStack)
                    {
                        await controller.ApplyScreenData(screenParam, data.TransactionRowKey);
                    }
                    else
                    {
                        await screenHost.SetCurrentRecord(data.TransactionRowKey);
                    }
                }

                // Set even after an Add, so the next pass takes the Update branch with
                // ApplyScreenData.
                _poppedFromBackStack = true;
            }
            catch (Exception)
            {
            }

            avocetScreenHost.RecordDetailsHostFragment = this;
            avocetScreenHost.SetHostViewConstraints();

            _SetDeleteMenuItemState(avocetScreenHost.IsDeleteEnabled);

            var recordScreenView = View.FindViewById<ScrollView>(Resource.Id.recordScreenScrollView);
            recordScreenView.ScrollTo(0, 0);

            // With no current record the screen is left; UnBlockUI still runs and releases the
            // block set in GetRecordDetailsScreenView.
            if(controller?.CurrentRecord == null)
            {
                GoBackToRecordListScreen();
            }
            
            UnBlockUI();
        }

        /// <summary>
        /// Search is hidden and Delete shown here; Delete's enabled state follows the host's
        /// IsDeleteEnabled.
        /// </summary>
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            var searchMenuItem = menu.FindItem(Resource.Id.action_search);
            searchMenuItem.SetTitle(ResMgr.GetString("MOBILE.Search", "Search"));
            searchMenuItem.SetVisible(false);
            _deleteMenuItem = menu.FindItem(Resource.Id.delete_menu_id);
            _deleteMenuItem.SetTitle(ResMgr.GetString("MOBILE.Delete", "Delete"));
            _deleteMenuItem.SetVisible(true);
            _SetDeleteMenuItemState(((IScreenHostAndroid)screenHost).IsDeleteEnabled);
        }

        private void _SetDeleteMenuItemState(bool isDeleteEnabled)
        {
            if (_deleteMenuItem == null)
            {
                return;
            }

            _deleteMenuItem.SetEnabled(isDeleteEnabled);
            // A disabled item's icon is drawn at half opacity (128 of 255).
            _deleteMenuItem.Icon.Alpha = isDeleteEnabled ? 255 : 128;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.delete_menu_id)
            {
                // Disabled before the delete starts so repeated taps do nothing; cancel and
                // failure paths re-enable it. The returned task is not awaited, so this method
                // returns at once.
                _SetDeleteMenuItemState(false);
                _recordDetailsSaveDeleteListener.DeleteRecordAsync();
            }

            return base.OnOptionsItemSelected(item);
        }

        public async Task DeleteRecordAsync()
        {
            var avocetHost = screenHost as IScreenHostAndroid;
            if (avocetHost.IsDeleteEnabled)
            {
                Activity.HideSoftKeyboard();
                // The item name comes through null-conditional access; a null name formats as an
                // empty string in the message.
                var msgHeading = string.Format(ResMgr.GetString("MOBILE.DELETE_TRANSACTION_CONFIRMATION_ALERT", "Delete current transaction record for {0} on {1}? This cannot be undone."), _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.CurrentScreenModel.ScreenParams?.ItemSelection?.Name, _navigationDate.ToShortDateString());
                var msgResult = await Activity.GetMessageBoxWrapper().ShowAsync(msgHeading, ResMgr.GetString("MOBILE.Delete", "Delete"), DialogButtonActionList.OKCancel, MessageBoxWrapperImage.None);
                if (msgResult == DialogButtonAction.OK)
                {
                    await _Delete();
                }
                else
                {
                    // On Cancel the UI is released and the Delete item is enabled again.
                    UnBlockUI();
                    _SetDeleteMenuItemState(true);
                }
            }
        }


        private async Task _Delete()
        {
            var result = false;

            _customProgressDialog?.BlockUI(ResMgr.GetString("MOBILE.DeletingData", "Deleting data..."), ResMgr.GetString("MOBILE.Delete", "Delete"), false);

            try
            {
                // The controller is taken from the first non-null of the field, the host, and the
                // current screen model.
                controller = controller ?? screenHost.ScreenController ?? _fragmentCoordinator.AppData?.CurrentRoute?.CurrentStop?.CurrentScreenModel?.Controller;

                var avocetHost = screenHost as IScreenHostAndroid;
                // This stays set when the change will go to the host; in that case this method
                // neither unblocks nor navigates, and OnDeleteComplete does both.
                avocetHost.IsDeleteOperationInProgress = true;

                if (controller?.CurrentRecord != null)
                {
                    result = await controller.DeleteData();
                }

                // Read after the delete but before SaveData, so it reflects the deletion as an
                // unsaved change.
                var hasDataChanged = controller.HasDataChanged();

                if (result)
                {
                    await controller.SaveData();
                }

                // A false result (including no current record) shows the error, re-enables Delete
                // and unblocks.
                if (!result)
                {
                    await ShowDeleteErrorMessageAsync();
                    _SetDeleteMenuItemState(true);
                    UnBlockUI();
                    return;
                }

                // Offline gives true; online but unchanged gives true; only online with changed
                // data gives false and leaves the screen blocked.
                var notSendToHost = !_networkConnectionService.IsOnline || !hasDataChanged;

                if (notSendToHost && avocetHost.IsDeleteOperationInProgress)
                {
					avocetHost.IsDeleteOperationInProgress = false;
	                UnBlockUI();
	                GoBackToRecordListScreen();
                }
            }
            catch (System.Exception exp)
            {
                // The exception is discarded; the user sees only the generic delete-failed
                // message.
                _ = exp;
                await ShowDeleteErrorMessageAsync();
                UnBlockUI();
            }
        }

        private Task ShowDeleteErrorMessageAsync()
        {
            return Activity.GetMessageBoxWrapper()?.ShowAsync(ResMgr.GetString("MOBILE.FailedToDeleteCurrentRecord", "Failed to delete current record"), ResMgr.GetString("MOBILE.Delete", "Delete"), DialogButtonActionList.OK, MessageBoxWrapperImage.Error);
        }

        private void GoBackToRecordListScreen()
        {
            // Navigation is posted to the UI thread and does nothing when the fragment has no
            // activity.
            Activity?.RunOnUiThread(() =>
            {
                (Activity as IActivityNavigator)?.NavigateBack(true);
            });
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // AdjustResize makes the window resize when the soft keyboard opens, keeping fields
            // visible.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustResize);
            var recordDetailsScreenView = GetRecordDetailsScreenView(inflater, container);
            // The record key's text goes into the content description, which tells record screens
            // apart.
            recordDetailsScreenView.ContentDescription = $"recordDetailsScreen_ {data.TransactionRowKey}";
            return recordDetailsScreenView;
        }


        /// <summary>
        /// Called by the host; the scroll layout is attached to the given container straight away.
        /// </summary>
        public void InflateScreenHostLayout(ViewGroup viewContainer)
        {
            Activity.LayoutInflater.Inflate(Resource.Layout.RecordDetailsScrollView, viewContainer, true);
        }

        public T RetriveControlViewById<T>(ViewGroup viewContainer, int viewId) where T : View
        {
            return viewContainer.FindViewById<T>(viewId);
        }

        /// <summary>
        /// OnSaving blocks the UI with a saving message; OnSaved releases it and informs the
        /// coordinator.
        /// </summary>
        public void OnSaving()
        {
            _customProgressDialog.BlockUI(ResMgr.GetString("MOBILE.PleaseWait", "Please wait..."), ResMgr.GetString("MOBILE.SavingData", "Saving data..."), false);
        }

        public void BlockUI()
        {
            _customProgressDialog.BlockUI();
        }

        public void UnBlockUI()
        {
           _customProgressDialog.UnBlockUI();
        }


        public void OnSaved()
        {
            _customProgressDialog.UnBlockUI();
            _fragmentCoordinator.OnSaveRecord();
        }

        public void OnDeleteComplete()
        {
            UnBlockUI();
            GoBackToRecordListScreen();
        }

        /// <summary>
        /// The host object is itself the ConstraintLayout returned as this fragment's view. A host
        /// already held by a matching screen model is reused; otherwise a new one is built for the
        /// current screen model. The UI is blocked until OnViewCreated unblocks it. Any exception
        /// yields a null view.
        /// </summary>
        private ConstraintLayout GetRecordDetailsScreenView(LayoutInflater inflater, ViewGroup rootView)
        {
            try
            {
                var screenId = _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.CurrentScreenModel.ScreenId;
                controller = _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.CurrentScreenModel.Controller;
                ScreenParams screenParam = _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.CurrentScreenModel.ScreenParams;

                // A screen model without an id gets one built from its params, and the lookup uses
                // that id.
                screenId = screenId ?? ScreenCoordinator.BuildScreenId(screenParam);
                var foundScreenModel = _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.ScreenModelList.FirstOrDefault(sp => sp.ScreenId == screenId);

                screenHost = foundScreenModel?.ScreenHost;

                if (screenHost == null)
                {
                    screenHost = new AvocetMobile.ScreenHosts.ScreenHost(this, _fragmentCoordinator.AppData.CurrentRoute.CurrentStop.CurrentScreenModel);
                }

                _fragmentCoordinator.OnSelectedRecordLoaded(screenHost);

                BlockUI();
                return screenHost as ConstraintLayout;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        /// <summary>
        /// Explicit implementation exposing the base Activity to the host as a FragmentActivity.
        /// </summary>
        FragmentActivity IScreenHostContainer.Activity
        {
            get { return base.Activity; }
        }
    }
}
