using Velroren.Avocet.Android.ClientObjects.Controls;
using Velroren.AvocetVM.Client.Mobile.Controls;
using Velroren.AvocetVM.Client.Mobile.UI;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.UI;
using System;

namespace Velroren.Avocet.Android.ClientObjects.UI
{
	/// <summary>
	/// This class manages the input controls, providing additional functionality
	/// over the basic input control container used by most target architectures.
	/// </summary>
	public class InputControlManagerAndroid : InputControlManagerMobileBase<global::Android.Views.View>, IDisposable
	{
		/// <summary>
		/// Expected to be an Activity; the setters below cast it and call RunOnUiThread with no
		/// null check.
		/// </summary>
		private global::Android.Content.Context _screenContext;

		/// <summary>
		/// Default constructor
		/// </summary>
		public InputControlManagerAndroid(global::Android.Content.Context screenContext, int dataContext,
			IInputControlContainer inputControlContainer, IScreenController screenController)
			: base()
		{
			_screenContext = screenContext;
			_Initialize(dataContext, inputControlContainer, screenController);
		}

		#region InputControlManagerMobileBase Implementation

		/// <summary>
		/// Sets the control value on UI thread.
		/// </summary>
		protected override void SetControlValue<T>(IInputControlValue<T> control, T value)
		{
			var activity = _screenContext as global::Android.App.Activity;
			// Value assignment is queued to the UI thread and not awaited, so the control may not
			// show the new value yet when this returns.
			activity.RunOnUiThread(new Action(() =>
			{
				control.Value = value;
			}));
		}

		/// <summary>
		/// Sets the validation adornment for a particular control.
		/// </summary>
		protected override void SetValidationMessage(IInputControl control, InfoEnum info, string value)
		{
			// Controls that are not AvocetCustomControl have no validation display and are skipped
			// silently.
			var target = control as AvocetCustomControl;
			if (target == null)
			{
				return;
			}

			var activity = _screenContext as global::Android.App.Activity;
			activity.RunOnUiThread(new Action(() =>
			{
				target.ValidationUpdate(info, value);
			}));
		}

		#endregion
	}
}
