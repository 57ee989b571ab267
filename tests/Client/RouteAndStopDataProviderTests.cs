using System.Linq;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.DataProviders;
using Velroren.AvocetVM.Web;
using Xunit;

namespace AvocetMobile.Tests.Client
{
    /// <summary>The route cache's provider (J08): one flat route x stop table (E18a) folded into routes.</summary>
    [Collection(AvocetMobile.Tests.Server.WebClientCollection.Name)]
    public class RouteAndStopDataProviderTests
    {
        [Fact]
        public async Task TheRouteTableFoldsIntoRoutesByNameWithTheirStopsInOrder()
        {
            using (var session = new ClientSession())
            {
                await session.ConnectAsync();
                await WebApiClientService.Login("DEMO", "FIELD1", "north-1", false);

                var routes = (await new RouteAndStopDataProvider().GetValues(new RoutesAndStopDataCacheKey { User = "FIELD1" }, new RouteCacheUserComparer())).ToList();

                Assert.Equal(new[] { "North route", "South route" }, routes.Select(r => r.Name));
                Assert.Equal(new[] { "S-N1", "S-N2" }, routes[0].Stops.Select(s => s.Id));
                Assert.Equal(new[] { "S-S1" }, routes[1].Stops.Select(s => s.Id));
                Assert.Equal(-102.0779, routes[0].Stops[0].Location.Longitude);
            }
        }
    }
}
