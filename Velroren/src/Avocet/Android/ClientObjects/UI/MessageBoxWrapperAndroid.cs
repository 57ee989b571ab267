/*
 * Shows Android alert dialogs and hands back a Task that completes with the button the user
 * pressed. Each ShowAsync overload creates its own TaskCompletionSource, builds a dialog that
 * cannot be cancelled, wires every button to the shared _buttonAction delegate, posts Show to the
 * UI thread through the Activity, and returns the task at once. SetActionButtons turns a
 * DialogButtonActionList into positive, negative and neutral buttons with default labels, and
 * ToDrawableIcon picks the system icon.
 */
using Android.App;
using Android.Content;
using MobileResources;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.UI;
using System;
using System.Threading.Tasks;

namespace Velroren.Avocet.Android.ClientObjects.UI
{
	/// <summary>
	/// Android wrapper around Android.App.AlertDialog
	/// </summary>
	public class MessageBoxWrapperAndroid : IMessageBoxWrapperAsync
	{
		/// <summary>
		/// Serves two roles: it is the context for the AlertDialog.Builder, and it is cast to an
		/// Activity so RunOnUiThread can be called.
		/// </summary>
		private Context _context;

        /// <summary>
        /// Shared by every button handler. Task.IsCompleted is also true for canceled and faulted
        /// tasks, so the check lets only the first result through; a second SetResult on the same
        /// source would throw InvalidOperationException.
        /// </summary>
        private Action<DialogButtonAction, TaskCompletionSource<DialogButtonAction>> _buttonAction =
            (btnAction, taskCompletetionSource) =>
            {
                if (!(taskCompletetionSource.Task.IsCompleted || taskCompletetionSource.Task.IsCanceled || taskCompletetionSource.Task.IsFaulted))
                {
                    taskCompletetionSource.SetResult(btnAction);
                }
            };

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context"></param>
		public MessageBoxWrapperAndroid(Context context)
		{
			_context = context;
		}

		/// <summary>
		/// Shows the Avocet specific dialog box.
		/// </summary>
		/// <param name="text">message text for the dialog.</param>
		/// <returns>Returns a Task with dialog button action</returns>
		public Task<DialogButtonAction> ShowAsync(string text)
		{
			// A fresh source for each call, so each dialog resolves its own task and no other.
			TaskCompletionSource<DialogButtonAction> tcs = new TaskCompletionSource<DialogButtonAction>();

			AlertDialog.Builder dialog = new AlertDialog.Builder(_context);
			// Turning cancel off stops the back button and outside taps from dismissing the
			// dialog, so only a button press completes the task.
			dialog.SetCancelable(false);
			dialog.SetMessage(text);
			dialog.SetPositiveButton(AppResources.OK, (a, c) =>
			{
				_buttonAction(DialogButtonAction.OK, tcs);
			});
			dialog.SetNegativeButton(AppResources.CANCEL, (a, c) =>
			{
				_buttonAction(DialogButtonAction.Cancel, tcs);
			});

			var activity = _context as global::Android.App.Activity;
			// Show is posted to the UI thread, so callers on any thread can use this. The method
			// does not wait for the dialog to appear.
			activity?.RunOnUiThread(new Action(() =>
			{
				dialog.Show();
			}));

			// The caller awaits this task. It completes inside the click handler with OK or
			// Cancel.
			return tcs.Task;
		}

		/// <summary>
		/// Shows the mobile specific dialog box.
		/// </summary>
		/// <param name="text">message text for the dialog.</param>
		/// <param name="caption">dialog title.</param>
		/// <param name="list">dialog button actions like OK, OKCancel etc.</param>
		/// <param name="image">dialog icon.</param>
		/// <param name="defaultAction">dialog default action.</param>
		/// <returns></returns>
		public Task<DialogButtonAction> ShowAsync(string text, string caption, DialogButtonActionList list = DialogButtonActionList.OK, MessageBoxWrapperImage image = MessageBoxWrapperImage.None, DialogButtonAction? defaultAction = null)
		{
			TaskCompletionSource<DialogButtonAction> tcs = new TaskCompletionSource<DialogButtonAction>();

			AlertDialog.Builder dialog = new AlertDialog.Builder(_context);
			dialog.SetMessage(text);
			dialog.SetTitle(caption);

			// No icon is set for None. Any other value goes through ToDrawableIcon.
			if (image != MessageBoxWrapperImage.None)
			{
				dialog.SetIcon(ToDrawableIcon(image));
			}

			dialog.SetCancelable(false);

			// Passing nulls for the three labels makes SetActionButtons use its resource defaults
			// for each button.
			SetActionButtons(list, dialog, null, null, null, tcs);

			var activity = _context as global::Android.App.Activity;
			activity?.RunOnUiThread(new Action(() =>
			{
				dialog.Show();
			}));

			return tcs.Task;
		}

		/// <summary>
		/// Shows the mobile specific dialog box.
		/// </summary>
		/// <param name="text">message text for the dialog.</param>
		/// <param name="caption">dialog title.</param>
		/// <param name="list">dialog button actions like OK, OKCancel etc.</param>
		/// <param name="button1Text">dialog button1 text.</param>
		/// <param name="button2Text">dialog button2 text.</param>
		/// <param name="button3Text">dialog button3 text.</param>
		/// <param name="image">dialog icon.</param>
		/// <param name="defaultAction">dialog default action.</param>
		/// <returns></returns>
		public Task<DialogButtonAction> ShowAsync(string text, string caption,
			DialogButtonActionList list, string button1Text, string button2Text, string button3Text = null, MessageBoxWrapperImage image = MessageBoxWrapperImage.None, DialogButtonAction? defaultAction = null)
		{
			TaskCompletionSource<DialogButtonAction> tcs = new TaskCompletionSource<DialogButtonAction>();

			AlertDialog.Builder dialog = new AlertDialog.Builder(_context);
			dialog.SetMessage(text);
			dialog.SetTitle(caption);

			if (image != MessageBoxWrapperImage.None)
			{
				dialog.SetIcon(ToDrawableIcon(image));
			}

			dialog.SetCancelable(false);

			// Null or empty label strings fall back to the defaults. For example, with OKCancel,
			// "Send" and "", the buttons read "Send" and AppResources.CANCEL.
			SetActionButtons(list, dialog, button1Text, button2Text, button3Text, tcs);

			var activity = _context as global::Android.App.Activity;
			activity?.RunOnUiThread(new Action(() =>
			{
				dialog.Show();
			}));
			
			return tcs.Task;
		}

		/// <summary>
		/// Shows the mobile specific dialog box.
		/// </summary>
		/// <param name="text">message text for the dialog.</param>
		/// <param name="caption">dialog title.</param>
		/// <param name="actionList">dialog button actions like OK, OKCancel etc.</param>
		/// <param name="image">dialog icon.</param>
		/// <param name="defaultAction">dialog default action.</param>
		/// <returns></returns>
		public Task<DialogButtonAction> ShowAsync(string text, string caption, string actionList, MessageBoxWrapperImage image = MessageBoxWrapperImage.None, DialogButtonAction? defaultAction = null)
		{
			TaskCompletionSource<DialogButtonAction> tcs = new TaskCompletionSource<DialogButtonAction>();

			AlertDialog.Builder dialog = new AlertDialog.Builder(_context);
			dialog.SetMessage(text);
			dialog.SetTitle(caption);

			if (image != MessageBoxWrapperImage.None)
			{
				dialog.SetIcon(ToDrawableIcon(image));
			}

			dialog.SetCancelable(false);
			// This is an ordinal, case-sensitive string comparison, and "DeleteAll" is the only
			// value that adds buttons. Positive resolves to OK and negative to Cancel.
			if (actionList == "DeleteAll")
			{
				dialog.SetPositiveButton(AppResources.DELETE_ALL, (a, c) =>
				{
					_buttonAction(DialogButtonAction.OK, tcs);
				});
				dialog.SetNegativeButton(AppResources.CANCEL, (a, c) =>
				{
					_buttonAction(DialogButtonAction.Cancel, tcs);
				});
			}

			var activity = _context as global::Android.App.Activity;
			activity?.RunOnUiThread(new Action(() =>
			{
				dialog.Show();
			}));
			
			return tcs.Task;
		}

		/// <summary>
		/// Sets the action buttons for the dialog to be shown.
		/// </summary>
		/// <param name="list"></param>
		/// <param name="dialog"></param>
		/// <param name="button1Text"></param>
		/// <param name="button2Text"></param>
		/// <param name="button3Text"></param>
		/// <param name="tcs"></param>
		private void SetActionButtons(DialogButtonActionList list, AlertDialog.Builder dialog, string button1Text, string button2Text, string button3Text, TaskCompletionSource<DialogButtonAction> tcs)
		{
			// Each list value fills the positive, negative and neutral slots in that order. Each
			// button records its own DialogButtonAction through _buttonAction, so the task result
			// depends on which slot was pressed, not on the label shown.
			switch (list)
			{
				// A single positive button that resolves to OK.
				case DialogButtonActionList.OK:
					dialog.SetPositiveButton(string.IsNullOrEmpty(button1Text) ? AppResources.OK : button1Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.OK, tcs);
					});
					break;

				case DialogButtonActionList.OKCancel:
					dialog.SetPositiveButton(string.IsNullOrEmpty(button1Text) ? AppResources.OK : button1Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.OK, tcs);
					});
					dialog.SetNegativeButton(string.IsNullOrEmpty(button2Text) ? AppResources.CANCEL : button2Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.Cancel, tcs);
					});
					break;

				// Positive resolves to Yes and negative to No. The default labels come from
				// AppResources.
				case DialogButtonActionList.YesNo:
					dialog.SetPositiveButton(string.IsNullOrEmpty(button1Text) ? AppResources.YES : button1Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.Yes, tcs);
					});
					dialog.SetNegativeButton(string.IsNullOrEmpty(button2Text) ? AppResources.NO : button2Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.No, tcs);
					});
					break;

				// The third option goes in the neutral slot. For example, YesNoCancel with
				// button3Text null shows a neutral button labelled AppResources.CANCEL that
				// resolves to Cancel.
				case DialogButtonActionList.YesNoCancel:
					dialog.SetPositiveButton(string.IsNullOrEmpty(button1Text) ? AppResources.YES : button1Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.Yes, tcs);
					});
					dialog.SetNegativeButton(string.IsNullOrEmpty(button2Text) ? AppResources.NO : button2Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.No, tcs);
					});
					dialog.SetNeutralButton(string.IsNullOrEmpty(button3Text) ? AppResources.CANCEL : button3Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.Cancel, tcs);
					});
					break;

				// Positive resolves to UpdateNow and negative to NowAction. The default labels are
				// UPDATE_NOW and LATER.
				case DialogButtonActionList.UpdateOrLater:
					dialog.SetPositiveButton(string.IsNullOrEmpty(button1Text) ? AppResources.UPDATE_NOW : button1Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.UpdateNow, tcs);
					});
					dialog.SetNegativeButton(string.IsNullOrEmpty(button2Text) ? AppResources.LATER : button2Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.NowAction, tcs);
					});
					break;

				// Save and Discard resolve to Custom1 and Custom2 rather than named actions. Their
				// default labels come from ResMgr, with the literal strings as fallback, while
				// Cancel stays in the neutral slot.
				case DialogButtonActionList.CancelSaveDiscard:
					dialog.SetPositiveButton(string.IsNullOrEmpty(button1Text) ? ResMgr.GetString("MOBILE.Save", "Save") : button1Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.Custom1, tcs);
					});
					dialog.SetNegativeButton(string.IsNullOrEmpty(button2Text) ? ResMgr.GetString("MOBILE.Discard", "Discard") : button2Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.Custom2, tcs);
					});
					dialog.SetNeutralButton(string.IsNullOrEmpty(button3Text) ? AppResources.CANCEL : button3Text, (a, c) =>
					{
						_buttonAction(DialogButtonAction.Cancel, tcs);
					});
					break;

				// Any other list value adds no buttons to the builder.
				default:
					break;
			}
		}

		/// <summary>
		/// Maps the image types with android drawable icons.
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		private int ToDrawableIcon(MessageBoxWrapperImage image)
		{
			// Error and Warning both map to the alert icon, and Question maps to the menu help
			// icon. None or an unknown value falls back to the info icon.
			switch (image)
			{
				case MessageBoxWrapperImage.Error:
					return global::Android.Resource.Drawable.IcDialogAlert;
				case MessageBoxWrapperImage.Information:
					return global::Android.Resource.Drawable.IcDialogInfo;
				case MessageBoxWrapperImage.Question:
					return global::Android.Resource.Drawable.IcMenuHelp;
				case MessageBoxWrapperImage.Warning:
					return global::Android.Resource.Drawable.IcDialogAlert;
				default:
					return global::Android.Resource.Drawable.IcDialogInfo;
			}
		}
	}
}
