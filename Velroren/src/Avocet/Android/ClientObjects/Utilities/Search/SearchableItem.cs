using Android.Widget;
using MobileClientObjectsShared.DataModels.Search;

namespace Velroren.Avocet.Android.ClientObjects.Utilities.Search
{
    /// <summary>
    /// A stop or a piece of equipment the search lists, with the equipment's image.
    /// </summary>
    public class SearchableItem : SearchableItemBase
    {
        public ImageView Image { get; set; }
    }
}
