/*
 * A serializable selection that pairs an item id with its Location. Construction throws when the
 * location is null, while the id is stored as given, null included.
 */
using System;
using Velroren.AvocetVM.Client.Mobile.DataModels.Usage;

namespace Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops
{
    [Serializable]
    public class MobileItemSelection : ItemBase
    {
        public string ItemId { get; }

        public MobileItemSelection(string itemId, Location location)
        {
            if (location == null)
            {
                throw new Exception("Cannot create a MobileItemSelection with null Location.");
            }

            this.ItemId = itemId;
            this.Location = location;
        }
    }
}
