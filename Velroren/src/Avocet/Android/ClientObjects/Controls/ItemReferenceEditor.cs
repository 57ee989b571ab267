/*
 * A labelled dropdown control that edits a ReferenceItem value. Create is the only way to build
 * it: it runs Initialise, which inflates the layout and finds the label, spinner and icons, and
 * then Layout. Both steps are posted through the hosting Activity's RunOnUiThread. Entries,
 * whether set directly or built by SetItemReferenceEntries, rebuild the spinner adapter. A user
 * pick writes Value and calls EndEdit, while CopyFromValueToEditor moves the spinner to match
 * Value. The CopyingFromValueToEditor and CopyingFromEditorToValue flags stop each direction from
 * being echoed back by the other.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Velroren.Avocet.Android.ClientObjects.Adapters;
using Velroren.Avocet.Android.ClientObjects.Extentions;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using System;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    public class ItemReferenceEditor : AvocetCustomControl<ReferenceItem>, View.IOnTouchListener
    {
        private readonly Context _context;
        /// <summary>
        /// Starts as an empty list, so Entries is non-null until a caller assigns null through the
        /// setter.
        /// </summary>
        private List<ListBoxEntry> _entries = new List<ListBoxEntry>();
        private readonly string _labelText;
        private readonly string _selectedValue;
        private TextView _label;
        private Spinner _spinnerView;
        private ListBoxEntryArrayAdapter _entriesListViewAdapter;
        private ImageView _selectorEditorWarning;
        private ImageView _selectorEditorError;

        public List<ListBoxEntry> Entries
        {
            get { return _entries; }
            // Every assignment rebuilds the adapter, so the spinner must already exist: set
            // Entries only after Create has returned and the posted Initialise has run.
            set
            {
                _entries = value;
                InitListBoxEntryArrayAdapter();
            }
        }

        protected override ImageView ErrorIcon => _selectorEditorError;
        protected override ImageView WarningIcon => _selectorEditorWarning;

        /// <summary>
        /// Private so that callers go through Create, which guarantees Initialise and Layout have
        /// been requested before the control is used.
        /// </summary>
        private ItemReferenceEditor(Context context, string labelText = null, string selectedValue = null) : base(context)
        {
            _context = context;
            _labelText = labelText;
            _selectedValue = selectedValue;
        }

        public static ItemReferenceEditor Create(Context context, string labelText = null, string selectedValue = null)
        {
            var itemReferenceEditor = new ItemReferenceEditor(context, labelText, selectedValue);
            itemReferenceEditor.Initialise();
            itemReferenceEditor.Layout();
            return itemReferenceEditor;
        }

        protected override void Initialise()
        {
            _RunOnUiThread(() =>
            {
                var inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
                inflater.Inflate(Resource.Layout.SelectorEditor, this, true);
                // Each content description is the label text with a fixed per-view prefix, so two
                // editors with the same label get identical descriptions.
                _label = FindViewById<TextView>(Resource.Id.SelectorEditorLabel); _label.ContentDescription = "#txt2" + _labelText;
                _spinnerView = FindViewById<Spinner>(Resource.Id.SelectorEditorListView); _spinnerView.ContentDescription = "#spnview_" + _labelText;
                _selectorEditorWarning = FindViewById<ImageView>(Resource.Id.SelectorEditorWarning); _selectorEditorWarning.ContentDescription = "#img_warning_" + _labelText;
                _selectorEditorError = FindViewById<ImageView>(Resource.Id.SelectorEditorError); _selectorEditorError.ContentDescription = "#img_error_" + _labelText;

                // Touching the label routes to OnTouch, which dismisses the soft keyboard.
                _label.SetOnTouchListener(this);
            });
        }

        protected override void Layout()
        {
            _RunOnUiThread(() =>
            {
                _label.Text = _labelText;

                _selectorEditorWarning.Visibility = ViewStates.Gone;
                _selectorEditorError.Visibility = ViewStates.Gone;
            });
        }

        /// <summary>
        /// The context must be an Activity, otherwise a NullReferenceException is thrown. Called on
        /// the UI thread, the action runs at once; otherwise it is queued, so Initialise always
        /// runs before Layout.
        /// </summary>
        private void _RunOnUiThread(Action action)
        {
            var activity = _context as Activity;

            if (activity == null)
            {
                throw new NullReferenceException(string.Format(MobileResources.AppResources.CONTEXT_NULL, nameof(ItemReferenceEditor), nameof(ItemReferenceEditor)));
            }

            activity.RunOnUiThread(() =>
            {
                action();
            });
        }

        private void InitListBoxEntryArrayAdapter()
        {
            // Unsubscribing first keeps exactly one handler attached however many times the
            // entries are replaced.
            _spinnerView.ItemSelected -= OnSpinnerItemSelected;

            _entriesListViewAdapter = new ListBoxEntryArrayAdapter(_context, Resource.Layout.SimpleListBoxEntry, _entries);

            // The old index is kept as the default. For example, if index 2 was selected and
            // Value's ItemId sits at index 4 of the new list, 4 wins; if Value is null, 2 is
            // reused against the new list.
            int selectedItemPosition = _spinnerView.SelectedItemPosition;

            // When Value is already set and has an entry in the new list, that entry is selected.
            int valuePosition = Value != null && _entries != null ? _entries.FindIndex(entry => entry.key == Value.ItemSelection.ItemId) : -1;
            if (valuePosition >= 0)
            {
                selectedItemPosition = valuePosition;
            }

            _spinnerView.Adapter = _entriesListViewAdapter;

            if (selectedItemPosition >= 0)
            {
                _spinnerView.SetSelection(selectedItemPosition);
            }

            _spinnerView.ItemSelected += OnSpinnerItemSelected;
        }

        private void OnSpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {           
            // SetSelection calls made by CopyFromValueToEditor must not be turned back into a
            // Value change.
            if (CopyingFromValueToEditor)
            {
                return;
            }

            // The entry comes from the spinner's own adapter and is then matched by key in Entries
            // to recover its ReferenceItem. Value becomes null when nothing matches or the matched
            // entry's Value is not a ReferenceItem.
            ListBoxEntry selectedEntry = e.Parent.GetItemAtPosition(e.Position).ToNetObject<ListBoxEntry>();
            ListBoxEntry currentSelectedEntry = Entries?.FirstOrDefault(listEntry => listEntry.key == selectedEntry.key);

            Value = currentSelectedEntry != null ? currentSelectedEntry.Value as ReferenceItem : null;

            EndEdit();
        }

        protected override void OnIsEnabled(bool value)
        {
            _spinnerView.Enabled = value;
            // Read-only state is shown by background colour as well as by disabling the spinner.
            _spinnerView.SetBackgroundColor(value ? DefaultForegroundColour : DefaultForegroundReadOnlyColour);
        }

        public void SetItemReferenceEntries(IEnumerable<ReferenceItem> referenceItems)
        {
            // Acts only while Entries has no values, so entries are loaded once and later calls
            // are ignored.
            if (!Entries.HasValues())
            {
                try
                {
                    if (referenceItems != null)
                    {
                        var newEntries = new List<ListBoxEntry>();
                        foreach (var t in referenceItems)
                        {
                            // The key is the item's ItemId, the text is its Name and the
                            // ReferenceItem itself rides along as the entry's value.
                            var newEntry = new ListBoxEntry(t.ItemSelection.ItemId, t.ItemSelection.Name, t);
                            newEntries.Add(newEntry);
                        }

                        // A blank entry at position 0 gives the user a way to pick nothing. For
                        // example, items A and B yield [blank, A, B].
                        newEntries.Insert(0, new ListBoxEntry(null, string.Empty));

                        Entries = newEntries;
                    }

                }
                catch
                {
                    // If building the list throws, the control is disabled instead of showing a
                    // partial list.
                    System.Diagnostics.Debugger.Break();
                    IsEnabled = false;
                }
            }
        }

        protected override void CopyFromValueToEditor()
        {
            // Nothing happens before the spinner exists, while an editor-to-value copy is in
            // progress, or when there are no entries.
            if (_spinnerView == null || CopyingFromEditorToValue || Entries == null)
            {
                return;
            }

            ListBoxEntry currentSelectedItem = null;

            if (_spinnerView.SelectedItem != null)
            {
                currentSelectedItem = _spinnerView.SelectedItem.ToNetObject<ListBoxEntry>();
            }

            var newItemId = Value?.ItemSelection.ItemId;
            var currentItemId = currentSelectedItem?.key;

            // The IDs are compared ignoring case, so "abc" against a spinner showing "ABC" counts
            // as unchanged and the selection is left alone.
            if (string.Equals(newItemId, currentItemId, StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }  

            try
            {
                // The flag stays set for the duration of SetSelection so that
                // OnSpinnerItemSelected ignores the resulting event; finally clears it even if
                // selection throws.
                CopyingFromValueToEditor = true;

                var newSelectedItem = Entries?.FirstOrDefault(e => e.key == Value?.ItemSelection.ItemId);

                _spinnerView.SetSelection(Entries.IndexOf(newSelectedItem));

            }
            finally
            {
                CopyingFromValueToEditor = false;
            }
        }

        protected override void CopyFromEditorToValue()
        {
            if (_spinnerView == null || CopyingFromValueToEditor)
            {
                return;
            }

            // The current spinner row is converted back to its ListBoxEntry so that its key can be
            // compared with Value's ItemId.
            var selectedItemFromSpinner = _spinnerView.SelectedItem.ToNetObject<ListBoxEntry>();

            ListBoxEntry proposedExternalValue = selectedItemFromSpinner;

            if (string.Equals(Value?.ItemSelection.ItemId, proposedExternalValue?.key, System.StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            try
            {
                // Guards the Value assignment so that the value-to-editor path does not respond to
                // a change that came from the spinner.
                CopyingFromEditorToValue = true;

                ListBoxEntry entry = Entries?.FirstOrDefault(e => e.key == proposedExternalValue.key); 
                Value = entry != null ? entry.Value as ReferenceItem : null;
            }
            finally
            {
                CopyingFromEditorToValue = false;
            }
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            v.HideSoftKeyboardAndClearFocus();
            // Returning true consumes the touch after the keyboard is hidden and focus is cleared.
            return true;
        }
    }
}
