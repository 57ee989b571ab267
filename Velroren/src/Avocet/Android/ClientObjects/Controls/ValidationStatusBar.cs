/*
 * Colors a status strip inside a view according to a validation level and whether the field holds
 * data, keeping the last chosen color readable through BackgroundColor.
 */
using Android.Views;
using Android.Graphics;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using MobileClientObjectsShared.Utilities;
using Velroren.AvocetVM.Validation;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
	/// <summary>
	/// Helper class to handle the gradient status bar
	/// </summary>
    public class ValidationStatusBar
    {
		public string ContentDescription
		{
			get { return _stopValidationStatus.ContentDescription; }
			set { _stopValidationStatus.ContentDescription = value; }
		}

		public Color BackgroundColor { get; private set; }

		/// <summary>
		/// The strip is looked up once here, and every other member works on that view.
		/// </summary>
		public ValidationStatusBar(View view)
		{
			// find the validation status stop
			//
			_stopValidationStatus = view.FindViewById<View>(Resource.Id.validation_status);
		}

		public void SetColor(ValidationLevel? validationResult, bool hasData)
		{
			// The color is stored before it is applied, so callers can read back what the strip
			// shows.
			BackgroundColor = ThemeColorUtils<Color>.GetColorAsPerValidation(validationResult, 
				hasData, ThemeColorsAndroid.GetSingleton());
			_stopValidationStatus.SetBackgroundColor(BackgroundColor);
		}

		private View _stopValidationStatus;
	}
}
