/*
 * A minimal dialog showing a spinner over a list of strings with OK and Cancel buttons. OK calls
 * the handler given to the constructor, passing the dialog as sender and null event args, then
 * dismisses; Cancel only dismisses. The handler is the caller's only notification that OK was
 * pressed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{

    public class PopupSpinner : Dialog
    {
        private Context _context;
        private Spinner _spinner;
        private IList<String> _arrayList;
        private EventHandler _okHandler;

        public PopupSpinner(Context context, IList<String> list, EventHandler okHandler) : base(context)
        {
            _okHandler = okHandler;
            _context = context;
            _arrayList = list;
        }

        /// <summary>
        /// The spinner and buttons exist only after OnCreate, so the dialog must be shown before OK
        /// can run.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.PopupSpinner);

            _spinner = (Spinner)FindViewById(Resource.Id.dialog_spinner);

            var adapter = new ArrayAdapter<string>(_context, global::Android.Resource.Layout.SimpleSpinnerDropDownItem, _arrayList);
            _spinner.Adapter = adapter;

            var buttonOK = (Button)FindViewById(Resource.Id.dialogOK);
            var buttonCancel = (Button)FindViewById(Resource.Id.dialogCancel);

            buttonOK.Click += buttonOK_Click;
            buttonCancel.Click += buttonCancel_Click;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        /// <summary>
        /// The handler runs before Dismiss, so the dialog is still showing while it executes.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            var selectedItemPosition = _spinner.SelectedItemPosition;

            _okHandler(this, null);
            Dismiss();
        }
    }
}
