/*
 * Builds a single-choice alert dialog over the route names given to the constructor, with the
 * given index pre-checked; a row tap and Cancel both go to the same listener, which tells them
 * apart by the which argument.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace AvocetMobile.Shell.Fragments
{
     /// <summary>
    /// Dialog letting the user pick a route
    /// </summary>
    public class RouteSelectionDialogFragment : DialogFragment
    {
        private readonly string[] routeList;
        private readonly int selectedRouteIndex;
        private readonly IDialogInterfaceOnClickListener listener;

        /// <summary>
        /// Leaves the route list, index and listener at null, 0 and null; only the three-argument
        /// constructor supplies the dialog's content.
        /// </summary>
        public RouteSelectionDialogFragment()
        {

        }

        public RouteSelectionDialogFragment(string[] routeList, int selectedRouteIndex, IDialogInterfaceOnClickListener listener)
        {
            this.routeList = routeList;
            this.selectedRouteIndex = selectedRouteIndex;
            this.listener = listener;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(Activity);
            builder.SetTitle("Pick a route")
                    .SetSingleChoiceItems(routeList, selectedRouteIndex, listener)
                    .SetNegativeButton("Cancel", listener);
            return builder.Create();
        }
    }
}
