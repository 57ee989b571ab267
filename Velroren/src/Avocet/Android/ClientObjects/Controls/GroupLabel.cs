using Android.Content;
using Android.Widget;
using Velroren.AvocetVM.UI;

namespace Velroren.Avocet.Android.ClientObjects.Controls
{
    /// <summary>
    /// Heading label of a group of controls on a screen, found by its key.
    /// </summary>
    public class GroupLabel : TextView, ILabelControl
    {
        public GroupLabel(Context context) : base(context)
        {
        }

        public string Key { get; set; }
    }
}
