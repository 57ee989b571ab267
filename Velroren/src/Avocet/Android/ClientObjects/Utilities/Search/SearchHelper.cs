using System.Collections.Generic;
using Android.Content;
using MobileClientObjectsShared.DataModels.Search;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Resources;
using Velroren.Avocet.Android.ClientObjects.Helpers;

namespace Velroren.Avocet.Android.ClientObjects.Utilities.Search
{
    /// <summary>
    /// Builds the searchable stops or equipment of a route and the texts of the search screen.
    /// </summary>
    public static class SearchHelper
    {
        /// <summary>
        /// The stops of the route, or the equipment of all its stops (each with the id of its
        /// stop); a stop stands for itself, so its Id and StopId are equal.
        /// </summary>
        public static List<SearchableItem> GetSearchableItems(SearchType searchType, Route route, Context context)
        {
            var items = new List<SearchableItem>();
            if (route?.Stops == null)
            {
                return items;
            }

            foreach (var stop in route.Stops)
            {
                if (searchType == SearchType.Stop)
                {
                    items.Add(new SearchableItem { Id = stop.Id, StopId = stop.Id, Text = stop.Name, Type = SearchType.Stop });
                    continue;
                }

                if (stop.StopItems == null)
                {
                    continue;
                }

                foreach (var item in stop.StopItems)
                {
                    items.Add(new SearchableItem
                    {
                        Id = item.ItemId,
                        StopId = stop.Id,
                        Text = item.Name,
                        Type = SearchType.Equipment,
                        Image = item.GetEquipmentImage(context)
                    });
                }
            }

            return items;
        }

        public static string GetSearchTextPlaceHolder(SearchType searchType)
        {
            return searchType == SearchType.Stop
                ? ResMgr.GetString("MOBILE.SearchStop", "Search stop")
                : ResMgr.GetString("MOBILE.SearchEquipment", "Search equipment");
        }

        public static string GetTabTitle(SearchType searchType)
        {
            return searchType == SearchType.Stop
                ? ResMgr.GetString("MOBILE.Stop", "Stop")
                : ResMgr.GetString("MOBILE.Equipment", "Equipment");
        }
    }
}
