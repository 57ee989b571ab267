using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MobileResources;
using Velroren.Avocet.Android.ClientObjects.Helpers;
using Velroren.Avocet.Android.ClientObjects.UiModels;
using Velroren.Avocet.Android.ClientObjects.UI;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Client.Controls;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Client.Mobile.Controls;
using Velroren.AvocetVM.Client.Mobile.Utilities;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
	/// <summary>
	/// Numeric editor whose stored Value stays in the map's base unit while the text shows the
	/// value converted to the selected screen unit.
	/// </summary>
	public class UomNumericEditor : AvocetCustomControl<decimal?>, IUomNumericEditor,	TextView.IOnEditorActionListener
	{
		private UomNumericEditor(Context context, ControlMap controlMap, string labelText = null, decimal? value = null, bool hideUoms = false)  : base(context)
		{
			CurrentControlMap = controlMap;

			_context = context;
			_labelText = labelText ?? "UoM Numeric";
			_valueField = value;
			_hideUoms = hideUoms;

			AfterControlValueChanged += OnAfterControlValueChanged;
		}

		// Use the following method to create the UomNumeric to work around the silly constructor problem, also see the similar code in
		// other constructors and their corresponding helper methods
		//
		public static UomNumericEditor Create(Context context, ControlMap controlMap, string labelText = null, decimal? value=null, bool hideUoms = false)
		{
			// Build through Create so Initialise runs before Layout; Layout uses the views that
			// Initialise finds and would fail if the order were swapped.
			var uomNumericEditor = new UomNumericEditor(context, controlMap, labelText, value, hideUoms);
			uomNumericEditor.Initialise();
			uomNumericEditor.Layout();

			return uomNumericEditor;		
		}

		public override void FormatLabel(ControlMap map)
		{
			var activity = _context as Activity;
			activity?.RunOnUiThread(() =>
				{
					_uomLabel.Text = map.LabelText;
				});
		}

		protected override void Initialise()	// was: stayed in ctor previously, but removed to work around silly constructor compilation errors
		{
			// A plain Context that is not an Activity cannot inflate the layout on the UI thread,
			// so creation stops here.
			var activity = _context as Activity;
			if( activity == null )
				throw new NullReferenceException(string.Format(AppResources.CONTEXT_NULL,"UomNumericEditor","UomNumericEditor"));

			// make sure we do stuff on the main thread

			activity.RunOnUiThread ( ()	=>
				{
					activity.LayoutInflater.Inflate (Resource.Layout.UomNumericEditor, this, true);


					// Set up objects
					//
					_uomLabel = FindViewById<TextView> (Resource.Id.UomNumericLabel);
					_valueText = FindViewById<EditText> (Resource.Id.UomNumericValue);
					_uomUnits = FindViewById<TextView> (Resource.Id.UomNumericUnits);

					_uomNumericWarning = FindViewById<ImageView>(Resource.Id.UomNumericWarning);
					_uomNumericWarning.ContentDescription = "#img_warning_" + _labelText;
					_uomNumericError = FindViewById<ImageView> (Resource.Id.UomNumericError);
					_uomNumericError.ContentDescription = "#img_error_" + _labelText;
					_valueText.SetOnEditorActionListener (this);

					if (CurrentControlMap == null)
					{
						// With no control map, the child views are looked up but no units are
						// listed or selected.
						return;
					}

					_uomItems = BuildUomSelectorItems();

					// Selects the item matching ScreenUom; if none matches, Find returns null and
					// _SetSelectedUom does nothing.
					if (_uomItems != null && _uomItems.Count > 0)
						_SetSelectedUom(_uomItems.Find(x => x.Uom == CurrentControlMap.ScreenUom));

					// The description includes the units text only when a unit was selected above,
					// for example "#lbl_Depth_(m)".
					_uomLabel.ContentDescription = string.IsNullOrEmpty(_uomUnits.Text) ? "#lbl_" + _labelText :  "#lbl_" + _labelText + "_" + _uomUnits.Text;
					_uomUnits.ContentDescription = "#txt_units_" + _labelText;
					_valueText.ContentDescription = "#txt2" + _labelText;
				}
				);
		}

		public string Uom
		{ 
			set
			{
				// do this on the main thread
				//
				var activity = _context as Activity;
				activity?.RunOnUiThread ( ()	=>
					{
						// Stops at the first item whose Uom matches; an unknown unit leaves the
						// selection unchanged.
						foreach (var uom in _uomItems)
						{
							if (uom != null && uom.Uom == value)
							{
								_SetSelectedUom(uom);
								break;
							}
						}
					});
			}
		}

		private void _SetSelectedUom (UomSelectorItem uom)
		{ 
			// Selecting the current item again is ignored, so UomChanged is not raised twice for
			// the same unit.
			if (uom == null || (_selectedUom != null && _selectedUom.Equals(uom)))
				return;

			_selectedUom = uom;
			if (!string.IsNullOrEmpty(_selectedUom.UomText))
				_uomUnits.Text = string.Format ("({0})", _selectedUom.UomText);

			_valueText.Text = _selectedUom.ConvertedValue?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;

			if (CurrentControlMap != null && CurrentControlMap.ScreenUom != _selectedUom.Uom)
				CurrentControlMap.ScreenUom = _selectedUom.Uom;

			// Runs after ScreenUom is updated so the converter formats Value in the newly chosen
			// unit.
			CopyFromValueToEditor ();

			RaiseUomChanged(this, EventArgs.Empty);
		}

		protected override void Layout()
		{
			// Set Visibility
			//
			_uomNumericWarning.Visibility = ViewStates.Gone;
			_uomNumericError.Visibility = ViewStates.Gone;

			// Set everything else
			//
			if (string.IsNullOrEmpty(_labelText))
				_uomLabel.Visibility = ViewStates.Gone;
			else
				_uomLabel.Text = _labelText;

			if (_valueField != null)
				Value = _valueField;
			CopyFromValueToEditor();

			_valueText.FocusChange += OnTextFieldFocusChange;
		}

		private List<UomSelectorItem> BuildUomSelectorItems()
		{
			List<UomSelectorItem> uomItems = new List<UomSelectorItem>();
			if (CurrentControlMap != null)
			{
				if (CurrentControlMap.IsUomMappable)
				{
					// Added screen uom first as it is the first entry in propperty class list
					UnitConversion conversion = UnitConverterCache.GetConversion(CurrentControlMap.Uom, CurrentControlMap.ScreenUomResolved);
					uomItems.Add(new UomSelectorItem(conversion, CurrentControlMap.Scale));
					// add other possibilities
					PropertyClassUomMapContainer uomMap = UnitConverterCache.GetPropertyClassUomMapContainer();
					if (uomMap != null)
					{
						foreach (PropertyClassUomMap uom in uomMap[CurrentControlMap.FormatPropDefResolved.PropertyClass])
						{
							// Skips the screen unit so it is not listed twice.
							if (uom.UomId != CurrentControlMap.ScreenUomResolved)
							{
								conversion = UnitConverterCache.GetConversion(CurrentControlMap.Uom, uom.UomId);
								// A missing conversion is treated as a configuration error and
								// throws instead of leaving the unit out of the list.
								if (conversion == null)
									throw new Exception(ResMgr.GetStringFormat("MOBILE.UnitCoversionNotFound",
										"No conversion exists for {0} - units {1} to {2}",
										CurrentControlMap.ToString(), CurrentControlMap.Uom, uom.UomId));
								uomItems.Add(new UomSelectorItem(conversion, CurrentControlMap.Scale));
							}
						}
					}
				}
				else if (CurrentControlMap.ScreenUnitConversion != null)
					uomItems.Add(new UomSelectorItem(CurrentControlMap.ScreenUnitConversion, CurrentControlMap.Scale));
			}

			return uomItems;
		}

		private void InitializeUoms()
		{
			if (_hideUoms == true)
			{
				_uomUnits.Visibility = ViewStates.Invisible;
				return;
			}

			// Initialize the local uom structures
			//
			_uomItems = BuildUomSelectorItems();

			// Refresh the visuals
			//
			RefreshUomListView();
			_uomUnits.Text = string.Format("({0})", CurrentControlMap.ScreenUom);
			_uomListView.Visibility = ViewStates.Gone;
		}

		// Additional methods implementation
		//
		protected override void OnIsEnabled(bool value) => _valueText.SetEditTextStatus(value);

		#region Events
		public event EventHandler<EventArgs> UomChanged;

		private void RaiseUomChanged(object sender, EventArgs e)
		{
			UomChanged?.Invoke(sender, e);
		}
		#endregion Events

		// EventHandlers
		//
		private void OnTextFieldFocusChange(object sender, View.FocusChangeEventArgs eventArgs)
		{
			try
			{
				if (sender != _valueText) return;

				if (eventArgs.HasFocus)
					(_context as Activity).Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
				else
					EndEdit();
			}
			catch (Exception ex)
			{
				// A failed commit clears both the text and the Value, so the editor never keeps a
				// value that was not accepted.
				_ShowErrorMessage(ex.Message);
				_valueText.Text = null;
				Value = null;
			}
		}

		public bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e)
		{
			try
			{
				// fire when android:imeOptions="actionNext" is set in xml and user hits the keyboard Next button
				//
				if (e != null && e.KeyCode == Keycode.Enter
				    || actionId == ImeAction.Done
				    || actionId == ImeAction.Next
				    || actionId == ImeAction.Previous)
				{
					EndEdit();
				}
			}
			catch (Exception)
			{
			}

			// Returning false lets Android still carry out its default action for the key, such as
			// moving focus.
			return false;
		}

		private void OnUomListViewClick(object sender, EventArgs eventArgs)
		{
			var view = sender as View;
			if (view == null) return;

			var selectedUom = view.Tag as UomSelectorItem;
			if (selectedUom == null) return;

			_uomUnits.Text = string.Format("({0})", selectedUom.UomText);

			// tell ControlMap the new uom to display
			//
			if (CurrentControlMap != null)
			{
				// Changing ScreenUom before CopyFromValueToEditor makes the converter produce text
				// in the new unit.
				CurrentControlMap.ScreenUom = selectedUom.Uom;
				_uomUnits.Text = string.Format("({0})", selectedUom.UomText);
			}

			// Show selected uom value
			//
			CopyFromValueToEditor();

			// hide uom list until next tap
			//
			_uomListView.Visibility = ViewStates.Gone;

			RaiseUomChanged(this, EventArgs.Empty);
		}

		protected override void OnSetCurrentControlMap(ControlMap map)
		{
			IValueConverter converter = null;
			_hasFormat = false;

			if (map != null)
			{
				// Create converter - Only do for allowed types. Example, is would not be possible for item reference if supported.
				switch (map.PropertyType)
				{
				case "PERCENT": converter = UomPercentConverter.Converter; break;
				case "INT":
				case "NUMBER":
				case "DURATION":
				case "CURRENCY":
					ControlMap uomRefControlMap = null;
					// A converter that gets a null map does no unit mapping; a map is passed only
					// when it has a screen unit or is mappable.
					if (map.HasScreenUom || map.IsUomMappable == true)
						uomRefControlMap = map;
					converter = new UomNumericConverter(uomRefControlMap); break;
				}

				ItemPropertyDef propDef = map.FormatPropDefResolved;
				if (propDef != null && propDef.IsMaskNeeded == true)
				{
					_mask = propDef.FormatMask;
				}
			}

			// Remember state
			//
			_hasFormat = string.IsNullOrEmpty(_mask) == false;
			_converter = converter;

			// Show value
			//
			CopyFromValueToEditor();
		}

		private void RefreshUomListView()
		{
			_uomListView.RemoveAllViews();
			LayoutInflater inflater = LayoutInflater.From(_context);

			foreach (var item in _uomItems)
			{
				View rowView = inflater.Inflate(Resource.Layout.UomValueRow, null);

				TextView units = rowView.FindViewById<TextView>(Resource.Id.UomUnitsTextView);
				TextView value = rowView.FindViewById<TextView>(Resource.Id.UomValueTextView); ;

				units.Text = item.UomText;
				value.Text = ConvertDecimalToString(item.ConvertedValue);

				rowView.Tag = item;
				rowView.Click += OnUomListViewClick;

				_uomListView.AddView(rowView);
			}
		}

		private string ConvertDecimalToString(decimal? value)
		{
			// With a mask the value is formatted by it, for example 3.5 with mask "0.00" gives
			// "3.50"; null gives an empty string.
			return value != null ? (_hasFormat ? ((decimal) value).ToString(_mask) : TypeConvertUtils.ToString(value)) ?? string.Empty : string.Empty;
		}

		// updates the editor to display the value, also when switching between display units (since Value is in metre units, but displayed in uom screen units)
		//
		protected override void CopyFromValueToEditor()
		{
			// Stops the text change from feeding back into the editor while an edit is being
			// copied into Value.
			if (CopyingFromEditorToValue || _valueText == null)
				return;

			var displayTxt = Value;
			// If conversion throws, the unconverted base value is shown instead.
			if (_converter != null)		// converter is only not null if a valid type is present (i.e. it is not in an unknown state that will give unpredictable results)
			{
				try
				{
					displayTxt = TypeConvertUtils.ToNullableDecimal(_converter.Convert(displayTxt, _valueType, null, ThreadUtils.CurrentCulture));
				}
				catch (Exception)
				{
					// Do nothing. Just process original value
				}
			}
			string strNewText = ConvertDecimalToString(displayTxt);
			string strCurrentTxt = _valueText.Text;
			if (strCurrentTxt == strNewText)		// prevents unnecessary processing
				return;

			if (strCurrentTxt != strNewText)
			{
				try
				{
					CopyingFromValueToEditor = true;
					// The flag stays set during this assignment so text-change handlers ignore it.
					_valueText.Text = strNewText;
				}
				finally
				{
					CopyingFromValueToEditor = false;
				}
			}
		}

		// processes the change when the user confirms their edit
		//
		protected override void CopyFromEditorToValue()
		{
			if (CopyingFromValueToEditor)
				return;

			// Text too large for a decimal, such as 1E+30, is reported and Value is left
			// unchanged.
			if (IsNumericOverflow(_valueText.Text))
			{
				if (CurrentControlMap != null)
					ShowOutOfPropDefMessage(_valueText.Text, CurrentControlMap.PropDef.Label, CurrentControlMap.PropDef.Length, CurrentControlMap.PropDef.Decimals);
				return;
			}

			var db = TypeConvertUtils.ToNullableDecimal(_valueText.Text);
			decimal? newRawValue;
			if (_converter != null)				// converter is only not null if a valid type is present (i.e. it is not in an unknown state that will give unpredictable results)
			{
				// Turns the screen-unit number back into the base unit before storing it.
				newRawValue = (decimal?)_converter.ConvertBack(db, typeof(decimal?), null, ThreadUtils.CurrentCulture);
			}
			else
			{
				newRawValue = db;
			}

			// check against propDef
			//
			if (CurrentControlMap != null && CurrentControlMap.PropDef != null)
			{
				try
				{
					// Values that do not fit the property's length and decimals are rejected, and
					// Value keeps its previous content.
					if (CalcUtils.IsOutOfPropDef(newRawValue, CurrentControlMap.PropDef.Length, CurrentControlMap.PropDef.Decimals))
					{
						ShowOutOfPropDefMessage(newRawValue, CurrentControlMap.PropDef.Label, CurrentControlMap.PropDef.Length, CurrentControlMap.PropDef.Decimals);
						return;
					}
				}
				catch (Exception)
				{
				}
			}

			if (newRawValue == Value)	// prevents unnecessary processing
				return;

			if (newRawValue != Value)
			{
				try
				{
					// The guard stops the Value change from being copied back into the text while
					// the user's text is being stored.
					CopyingFromEditorToValue = true;
					Value = newRawValue;
				}
				finally
				{
					CopyingFromEditorToValue = false;
				}
			}
		}

		protected void OnAfterControlValueChanged(object sender, AfterControlValueChangedArgs e)
		{
		}

		// Subscribe to changes by the BehaviourController, update view
		//
		protected override void AvocetCustomControlOnValidationUpdated(InfoEnum type, string message = null)
		{
			// The base call runs first; the text colour for the validation level is then set on
			// the UI thread.
			base.AvocetCustomControlOnValidationUpdated(type, message);

			// make sure we do stuff on the main thread
			//
			(_context as Activity).RunOnUiThread(() => {
				switch (type)
				{
				case InfoEnum.Warning: _valueText.SetTextColor(DefaultForegroundWarningColour); break;
				case InfoEnum.Error: _valueText.SetTextColor(DefaultForegroundErrorColour); break;
				default: _valueText.SetTextColor(IsEnabled ? DefaultColors.DefaultForegroundColour : DefaultColors.DefaultForegroundReadOnlyColour); break;
				}
			});
		}

		// Methods and Properties to share functionality with GenericControl
		//
		protected override ImageView ErrorIcon => _uomNumericError;
		protected override ImageView WarningIcon => _uomNumericWarning;

		public bool IsNumericOverflow(string p)
		{
			// Only overflow counts as true; text that is empty or not a number returns false here
			// and is handled by the later conversion.
			try { decimal.Parse(p, NumberStyles.Any, NumberFormatInfo.InvariantInfo); }
			catch (OverflowException) { return true; }
			catch (Exception) { }
			return false;
		}

		private void ShowOutOfPropDefMessage(object value, string property, int length, int decimals)
		{
			_ShowErrorMessage(string.Format(ResMgr.GetString("MOBILE.ValueOutOfBoundMessage",
				"The {0} for {1} is out of bounds of limits({2},{3})"), value, property, length, decimals));
		}

		private void _ShowErrorMessage(string errorMessage)
		{
			// Only show the dialog if the control is visible
			if (_context != null && this.Visibility == ViewStates.Visible)
				_context.GetMessageBoxWrapper().ShowAsync(errorMessage, ResMgr.GetString("MOBILE.Error", "Error"), DialogButtonActionList.OK, MessageBoxWrapperImage.Error);
		}

		// Same behaviours and members as GenericControl
		//
		private readonly Context _context;

		private readonly bool _hideUoms;

		private readonly decimal? _valueField;

		private readonly string _labelText;

		private EditText _valueText;

		private TextView _uomUnits;
		private LinearLayout _uomListView;
		private TextView _uomLabel;
		private ImageView _uomNumericWarning;
		private ImageView _uomNumericError;

		private List<UomSelectorItem> _uomItems;
		private IValueConverter _converter;
		private bool _hasFormat;
		private readonly Type _valueType = typeof(decimal?);

		// Members specific to behaviours
		//
		private string _mask;
		private string _uom;
		private UomSelectorItem _selectedUom;
	}
}
