/*
 * Callback contract that receives the route list, the selected route id and a flag to save pending
 * changes, and returns an awaitable bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;

namespace MobileClientObjectsShared.Routes
{
    public interface IRouteChangedDelegate
    {
        Task<bool> RouteChanged(List<Route> routes, string selectedRouteID, bool savePendingChanges);
    }
}
