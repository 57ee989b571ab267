/*
 * Wraps a lazily created Android ProgressDialog so that callers can show, change and dismiss it
 * from any thread. Each operation is posted to the owning Activity's UI thread, so calls run there
 * in the order they were made. The extension methods build dialogs with localised "Loading" text
 * and add block, unblock and try-block helpers on top. HideProgressDialog drops the instance so a
 * later call starts a fresh dialog, while DismissProgressDialog keeps the same instance for reuse.
 */
using Android.App;
using Android.Content;
using Velroren.AvocetVM.Client.Resources;
using System;
using System.Text;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    public class CustomProgressDialog
    {
        private ProgressDialog _customProgressDialog;

        public Activity Context { get; }
        /// <summary>
        /// The getter creates a ProgressDialog for Context whenever the field is empty, so reading
        /// this property or IsShowing can create a dialog.
        /// </summary>
        public ProgressDialog CustomDialog
        {
            get
            {
                if (_customProgressDialog == null)
                {
                    _customProgressDialog = new ProgressDialog(Context);

                }
                return _customProgressDialog;
            }

            private set
            {
                _customProgressDialog = value;
            }
        }

        public CustomProgressDialog(Activity context)
        {
            Context = context;
        }

        public void ShowProgressDialog(string message, string title, bool IsCancellable)
        {
            // Title, message, cancel flag and show all run in one UI-thread action, so the dialog
            // appears with its text already set.
            Context.RunOnUiThread(() =>
            {
                CustomDialog?.SetTitle(title);
                CustomDialog.SetMessage(message);
                CustomDialog?.SetCancelable(IsCancellable);
                CustomDialog?.Show();
            });
        }

        public void ShowProgressDialog()
        {
            Context.RunOnUiThread(() =>
            {
                CustomDialog?.Show();
            });
        }

        public void SetMessage(string message)
        {
            Context.RunOnUiThread(() =>
            {
                CustomDialog.SetMessage(message);
            });
        }

        public void SetTitle(string title)
        {
            Context.RunOnUiThread(() =>
            {
                CustomDialog?.SetTitle(title);
            });
        }

        public void SetCancelable(bool isCancellable)
        {
            Context.RunOnUiThread(() =>
            {
                CustomDialog?.SetCancelable(isCancellable);
            });
        }

        public void HideProgressDialog()
        {
            // The field is read and cleared on the UI thread, after any show posted earlier has run,
            // so the dialog that show created is the one dismissed.
            Context.RunOnUiThread(() =>
            {
                _customProgressDialog?.Dismiss();
                // Clearing the field means the next access to CustomDialog builds a new dialog and
                // does not reuse the dismissed one.
                CustomDialog = null;
            });
        }

        public void DismissProgressDialog()
        {
            // Any exception from Dismiss is swallowed. The instance is kept, so a later show
            // reuses it.
            Context?.RunOnUiThread(() =>
            {
                try
                {
                    CustomDialog?.Dismiss();
                }
                catch (Exception)
                {
                }
            });
        }

        public bool? IsShowing
        {
            get { return CustomDialog?.IsShowing; }
        }
    }

    public static class CustomProgressDialogExtension
    {
        /// <summary>
        /// Only queues the text. The dialog is not shown until a block or show call.
        /// </summary>
        public static CustomProgressDialog GetProgressBar(this Activity context, string message, string title)
        {
            var progressDialog = new CustomProgressDialog(context);
            progressDialog.SetMessage(message);
            progressDialog.SetTitle(title);
            return progressDialog;
        }

        public static CustomProgressDialog GetProgressBar(this Activity context)
        {
            return context.GetProgressBar(ResMgr.GetString("MOBILE.LoadingData", "Loading Data"), ResMgr.GetString("MOBILE.Loading", "Loading"));
        }

        /// <summary>
        /// Both calls are posted in order, so the dialog is already non-cancellable when it is
        /// shown.
        /// </summary>
        public static void BlockUI(this CustomProgressDialog progressDialog)
        {
            progressDialog?.SetCancelable(false);
            progressDialog?.ShowProgressDialog();
        }

        public static void UpdateBlockUI(this CustomProgressDialog progressDialog)
        {
            progressDialog?.UpdateBlockUI(ResMgr.GetString("MOBILE.LoadingData", "Loading Data"), ResMgr.GetString("MOBILE.Loading", "Loading"));
        }

        /// <summary>
        /// Dismisses and then re-shows the same dialog as non-cancellable with the new text. Both
        /// steps are queued in that order on the UI thread.
        /// </summary>
        public static void UpdateBlockUI(this CustomProgressDialog progressDialog, string message, string title)
        {
            progressDialog?.UnBlockUI();
            progressDialog?.BlockUI(message, title, false);
        }
        /// <summary>
        /// Shows the dialog only when it is not already visible, so repeated calls do not show it
        /// again.
        /// </summary>
        public static void TryBlockUI(this CustomProgressDialog progressDialog)
        {
            if (progressDialog != null)
            {
                if (progressDialog.IsShowing.HasValue)
                {
                    if (!progressDialog.IsShowing.Value)
                        progressDialog.BlockUI();
                }
            }
        }

        /// <summary>
        /// When the given dialog is already showing, the UI is blocked already and nothing more is
        /// shown. When it is null, a new default "Loading" dialog is created and shown instead; the
        /// caller's reference is not updated.
        /// </summary>
        public static void TryBlockUI(this Activity context, CustomProgressDialog progressDialog)
        {
            if (progressDialog != null)
            {
                if (progressDialog.IsShowing.HasValue)
                {
                    if (!progressDialog.IsShowing.Value)
                    {
                        progressDialog.BlockUI();
                    }
                    return;
                }
            }

            // The new dialog lives only in this local variable and is not returned.
            progressDialog = context.GetProgressBar(ResMgr.GetString("MOBILE.LoadingData", "Loading Data"), ResMgr.GetString("MOBILE.Loading", "Loading"));
            progressDialog.BlockUI();
        }
        public static void BlockUI(this CustomProgressDialog progressDialog, string message, string title, bool IsCancellable)
        {
            progressDialog?.ShowProgressDialog(message, title, IsCancellable);
        }

        public static void UnBlockUI(this CustomProgressDialog progressDialog)
        {
            progressDialog?.DismissProgressDialog();
        }
    }
}
