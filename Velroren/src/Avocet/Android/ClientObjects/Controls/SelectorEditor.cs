using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Velroren.AvocetVM.Client.Mobile.Controls;
using Velroren.AvocetVM.Utilities;
using Velroren.Avocet.Android.ClientObjects.Adapters;
using MobileResources;
using System.Runtime.CompilerServices;
using Velroren.AvocetVM.ItemCore;
using Velroren.Avocet.Android.ClientObjects.Extentions;
using Android.Graphics.Drawables;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    /// <inheritdoc cref="AvocetCustomControl&lt;string&gt;" />
    ///<summary>
    /// Class representing the Selector Editor 
    ///</summary>
    ///  Inherits <see cref="AvocetCustomControl&lt;string&gt;" />
    ///  <remarks>
    /// The Selector Editor is used for choosing values for settings or options from a Drop Down.
    ///</remarks>
    public class SelectorEditor : AvocetCustomControl<string>
    {
        #region Fields

        #region Private Readonly fields
        private readonly Context _context;
        /// <summary>
        /// Fixed at construction; Layout loads these as choices only when they are not null.
        /// </summary>
        private readonly IEnumerable<string> _items;
        private readonly string _labelText;
        private readonly string _selectedValue;
        #endregion
        #region Private fields
        private TextView _label;
        private Spinner _spinnerView;
        private ListBoxEntryArrayAdapter _entriesListViewAdapter;
        private ImageView _selectorEditorWarning;
        private ImageView _selectorEditorError;
        #endregion
        #endregion

        #region AvocetCustomControl Overrides

        /// <summary>
        /// Declare information icon that shows errors.
        /// </summary>
        protected override ImageView ErrorIcon => _selectorEditorError;

        /// <summary>
        /// Declare information icon that shows warnings.
        /// </summary>
        protected override ImageView WarningIcon => _selectorEditorWarning;

        /// <summary>
        /// Always holds a blank first entry with a null key after any set, so the picker can show
        /// no selection.
        /// </summary>
        private List<ListBoxEntry> _entries;
        /// <summary>
        /// Declare the Entries that will be shows in the Drop Down list.
        /// </summary>
        public List<ListBoxEntry> Entries
        {
            get => _entries;
            set
            {
                _entries = value;
                if (_entries == null) _entries = new List<ListBoxEntry>();
                // The blank entry is added when the list is empty or its first entry has a key.
                // The caller's list object is changed in place. A list whose first item is null
                // gets no blank entry.
                if (_entries.Count == 0 || _entries.FirstOrDefault() != null && _entries.FirstOrDefault().Key != null)
                    _entries.Insert(0, new ListBoxEntry(null, string.Empty));
                // Needs _spinnerView, so Entries must not be set before Initialise has run.
                InitListBoxEntryArrayAdapter();
            }
        }

        /// <summary>
        /// Selector Editor constructor.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="labelText">Label Text. Defaulted to 'UoM Numeric'</param>
        /// <param name="items">List of items</param>
        /// <param name="selectedValue">Selected value</param>
        private SelectorEditor(Context context, string labelText = null, IEnumerable<string> items = null,
            string selectedValue = null) : base(context)
        {
            _context = context;
            // A null label becomes "UoM Numeric".
            _labelText = labelText ?? "UoM Numeric";
            _items = items;
            _selectedValue = selectedValue;
        }

        /// <summary>
        /// Creation method for the Selector Editor.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="labelText">Label Text. Defaulted to 'UoM Numeric'</param>
        /// <param name="items">List of items</param>
        /// <param name="selectedValue">Selected value</param>
        /// <returns>SelectorEditor</returns>
        public new static SelectorEditor Create(Context context, string labelText = null, IEnumerable<string> items = null,
            string selectedValue = null)
        {
            var item = new SelectorEditor(context, labelText, items, selectedValue);
            item.Initialise();
            item.Layout();
            return item;
        }

        /// <summary>
        /// Set up the display elements.
        /// </summary>
        protected override void Initialise()
        {
            // Initialise and Layout both post to the UI thread; the posted actions run in order,
            // so the views exist before Layout's action uses them.
            _RunOnUiThread(() =>
            {
                var inflater = _context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                inflater.Inflate(Resource.Layout.SelectorEditor, this, true);

                // Get the label
                _label = FindViewById<TextView>(Resource.Id.SelectorEditorLabel);
                _label.ContentDescription = "#txt2" + _labelText;

                // Get the spinner for the selector
                _spinnerView = FindViewById<Spinner>(Resource.Id.SelectorEditorListView);
                _spinnerView.ContentDescription = "#spnview_" + _labelText;

                // Get the possible warning image
                _selectorEditorWarning = FindViewById<ImageView>(Resource.Id.SelectorEditorWarning);
                _selectorEditorWarning.ContentDescription = "#img_warning_" + _labelText;

                // Get the possible error image
                _selectorEditorError = FindViewById<ImageView>(Resource.Id.SelectorEditorError);
                _selectorEditorError.ContentDescription = "#img_error_" + _labelText;
            });
        }

        /// <summary>
        /// Initialise the layout of the display elements.
        /// </summary>
        protected override void Layout()
        {
            _RunOnUiThread(() =>
            {
                _label.Text = _labelText;
                if (_items != null)
                {
                    SetCodeListEntries(_items);
                }

                if (_selectedValue != null)
                {
                    // Set after the entries are loaded, so CopyFromValueToEditor can find its
                    // index.
                    Value = _selectedValue;
                }

                _selectorEditorWarning.Visibility = ViewStates.Gone;
                _selectorEditorError.Visibility = ViewStates.Gone;
            });
        }

        /// <summary>
        /// Run on UI Thread.
        /// Just because the Android way of doing it is verbose.
        /// </summary>
        /// <param name="action">Action</param>
        private void _RunOnUiThread(Action action)
        {
            // The message is built from a resource string that takes two arguments.
            if (!(_context is Activity activity)) throw new NullReferenceException(string.Format(AppResources.CONTEXT_NULL, "SelectorEditor", nameof(SelectorEditor)));
            activity.RunOnUiThread(() =>
            {
                action();
            });
        }

        /// <summary>
        /// ListBox initialisation.
        /// </summary>
        private void InitListBoxEntryArrayAdapter()
        {
            // Detached while the adapter is swapped and the selection restored, so that work does
            // not run the handler and write Value.
            _spinnerView.ItemSelected -= OnSpinnerItemSelected;
            _entriesListViewAdapter = new ListBoxEntryArrayAdapter(_context,
                Resource.Layout.SimpleListBoxEntry, _entries);
            // Keeps the current position by index, not by key. If the new list has fewer items, or
            // the same keys in a different order, the row shown can change.
            var index = _spinnerView.SelectedItemPosition;
            // When Value is already set and has an entry in the new list, that entry is selected.
            var valueIndex = Value != null ? _entries.FindIndex(x => x.Key == Value) : -1;
            if (valueIndex >= 0) index = valueIndex;
            _spinnerView.Adapter = _entriesListViewAdapter;
            if (index >= 0) _spinnerView.SetSelection(index);
            _spinnerView.ItemSelected += OnSpinnerItemSelected;
        }

        /// <summary>
        /// Find the item that has been selected and set it as the editor's Value.
        /// </summary>
        /// <param name="sender">Sender - the control from where the event came</param>
        /// <param name="e">Event arguments sent</param>>
        private void OnSpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Ignores selections made by CopyFromValueToEditor, so setting Value from code does
            // not call EndEdit.
            if (CopyingFromValueToEditor) return;
            var listEntry = e.Parent.GetItemAtPosition(e.Position).ToNetObject<ListBoxEntry>();
            // Choosing the blank first entry sets Value to null.
            Value = listEntry.Key;
            EndEdit();
        }

        /// <summary>
        /// Switch the editor controls on/off.
        /// </summary>
        /// <param name="value">true/false</param>
        protected override void OnIsEnabled(bool value)
        {
            _spinnerView.Enabled = value;
            _spinnerView.Foreground = Context.GetDrawable(value ? Resource.Drawable.text_edit_azure_64x32 : 
                                                                  Resource.Drawable.text_edit_gray_64x32);
        }

        /// <summary>
        /// Update the Spinner with the value given. 
        /// </summary>
        /// <param name="choices">Value that has to be added to the spinner items</param>
        public void SetCodeListEntries(IEnumerable<string> choices)
        {
            // Each choice is both key and text; for example, "m" gives an entry with key "m" and
            // text "m".
            var entries = choices.Select(choice => new ListBoxEntry(choice, choice)).ToList();
            Entries = entries;
        }

        /// <summary>
        /// Does nothing for an empty list type. It also does nothing if entries with values already
        /// exist, so a second call never reloads.
        /// </summary>
        public async Task SetCodeListEntries(string listType, ICodeListRestriction restrictions = null)
        {
            if (string.IsNullOrEmpty(listType)) return;
            if (Entries == null || !Entries.HasValues())            
            {
                try
                {
                    var codeList = await CodeListCache.GetCodeListAsync(listType);
                    var entries = codeList.ToListBoxEntries(restrictions, true);                    
                    Entries = entries;
                }
                catch (Exception)
                {                    
                    // Any failure loading or converting the code list disables the picker and adds
                    // the list type to the label text.
                    IsEnabled = false;
                    _label.Text += " <" + listType + " missing>";
                }
            }
        }

        /// <summary>
        /// Copy Value in spinner editor.
        /// </summary>
        protected override void CopyFromValueToEditor()
        {
            // Skips while the editor is writing Value, to avoid another selection-changed event.
            if (CopyingFromEditorToValue) return;//we don't do a Ui update as it bounces to a control changed event again

            string proposedValue = Value;
            string currentValue = null;
            if (_spinnerView.SelectedItem != null)
                currentValue = _spinnerView.SelectedItem.ToNetObject<ListBoxEntry>().Key;

            if (currentValue != proposedValue)
            {
                try
                {
                    CopyingFromValueToEditor = true;
                    if(_entries != null)
                    {
                        // Keys are compared with ==. An unknown key leaves the current selection
                        // as it is.
                        var index = _entries.FindIndex( x => x.Key == proposedValue); //Find it
                        if (index >= 0) _spinnerView.SetSelection(index);
                    }

                }
                finally
                {
                    CopyingFromValueToEditor = false;
                }
            }
        }

        /// <summary>
        /// Copy Editor Value.
        /// </summary>
        protected override void CopyFromEditorToValue()
        {
            // The null check covers calls before Initialise has run on the UI thread.
            if (_spinnerView == null || CopyingFromValueToEditor) return;
            var listItem = _spinnerView.SelectedItem.ToNetObject<ListBoxEntry>();
            if (listItem.Key == Value) return;

            try
            {
                CopyingFromEditorToValue = true;
                // Compares against Key and stores Key, so code-list entries whose display text
                // differs from their key are handled the same way.
                Value = listItem.Key;
            }
            finally
            {
                CopyingFromEditorToValue = false;
            }
        }
        #endregion
    }
}
