/*
 * End-to-end tests that run the app's static WebApiClientService against a ServerHost started for
 * each test instance from the ServerData folder, which Dispose stops. Each test first resets and
 * initializes the client with the server's URL, then logs in. The first test covers a rejected
 * password, the licence refusal, every versioned cache, routes and stop data. The second test
 * saves an edit as a diffgram, reads it back through stop data, and expects a repeat of the same
 * save to be refused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using AvocetMobile.Server;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Serialization;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;
using Xunit;

namespace AvocetMobile.Tests.Server
{
    /// <summary>
    /// The app's own WebApiClientService against the server replacement started in-process on
    /// 127.0.0.1: login, licence gate, caches, routes, stop data and saving.
    /// </summary>
    public class WebClientJobTests : IDisposable
    {
        // The stored readings lie in this window (ServerData/transactions.xml: 2026-12-01 to 12-11 as
        // seen on 2026-12-13, its today=, which the server takes as the day it starts).
        static readonly DateTime WindowFrom = DateTime.Today.AddDays(-12);
        /// <summary>
        /// Both window ends move with the current date, so the stored readings fall inside the
        /// window on any run date.
        /// </summary>
        static readonly DateTime WindowTo = DateTime.Today.AddDays(-2);

        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own server. Its address is
        /// read back from BaseUrl.
        /// </summary>
        readonly ServerHost _server = ServerHost.Start(0, Path.Combine(AppContext.BaseDirectory, "ServerData"));

        public WebClientJobTests()
        {
            // The JSON converters BootStrap.Register gives the web client.
            WebApiClient.RegisterMimeSerializerConverters(WebApiClient.JsonMime, Wire.Converters());
        }

        public void Dispose()
        {
            // Stops this test's server.
            _server.Dispose();
        }

        static string Mobile => WebApiClientService.AvocetMobileUriPrefix;

        /// <summary>What ServerConfigActivity does with a new server URL.</summary>
        Task InitializeAsync()
        {
            // The client is static, so auth info and the Swagger model left by an earlier test are
            // cleared before it points at the new server.
            WebApiClientService.ResetAuthInfoAndSwaggerModel();
            return WebApiClientService.Initialize(_server.BaseUrl, EnforceSSLCheck: false);
        }

        static async Task<List<List<NameValuePair>>> StopDataAsync(string stopId, string itemId = "", string screenId = "")
        {
            // asOf is one day before the window end. To.Dict sends the anonymous object as the
            // argument named "request".
            var request = new { stopId, itemId, from = WindowFrom, to = WindowTo, asOf = WindowTo.AddDays(-1), snapType = "", screenId };
            var records = await WebApiClientService.CallMethodAs<IEnumerable<List<NameValuePair>>>(
                Mobile + "/routesandstops/GetStopData", To.Dict(new { request }));
            // One record per item, carrying the item selection and its transaction rows.
            return records.ToList();
        }

        /// <summary>The screen's rows, as TransactionDataProvider loads them.</summary>
        static DataTable Transactions(List<NameValuePair> record)
        {
            // AcceptChanges marks the loaded rows as unchanged, so an edit made afterwards shows
            // up as a modification in the diffgram.
            var table = DataSetUtils.LoadDataTableFromResults(new TransInputFormReturnInterpreter().GetTransactionData(record));
            table.AcceptChanges();
            return table;
        }

        static async Task<VersionedCacheData<T>> CacheAsync<T>(string path)
        {
            // A GET with no arguments. The path is the assertion message, so a failure names the
            // cache that came back empty.
            var cache = await WebApiClientService.CallMethodAs<VersionedCacheData<T>>(Mobile + path, null, HttpMethod.Get);
            Assert.False(string.IsNullOrEmpty(cache.CacheVersion), path);
            Assert.NotNull(cache.Cache);
            return cache;
        }

        [Fact]
        public async Task LoginEndsAtTheLicenceGateAndCachesRoutesAndStopDataLoad()
        {
            await InitializeAsync();
            // A wrong password is rejected with 401, raised as HttpResultException.
            var wrong = await Assert.ThrowsAsync<HttpResultException>(() => WebApiClientService.Login("DEMO", "FIELD1", "wrong", false));
            Assert.Equal(HttpStatusCode.Unauthorized, wrong.StatusCode);

            await WebApiClientService.Login("DEMO", "FIELD1", "north-1", false);
            // Even after a valid login, the licence check answers 401, while the authentication
            // state below still reports the DEMO app.
            var licence = await Assert.ThrowsAsync<HttpResultException>(
                () => WebApiClientService.CallMethodAs<bool>(Mobile + "/Authentication/VerifyLicensing"));
            Assert.Equal(HttpStatusCode.Unauthorized, licence.StatusCode);
            var state = await WebApiClientService.CallMethodAs<AuthenticationState>(WebApiClientService.AvocetUriPrefix + "/Authentication/AuthenticationState");
            Assert.Equal("DEMO", state.AppId);

            // Each cache as MobileCacheManager reads it.
            Assert.Equal("DEMO", (string)XElement.Parse((await CacheAsync<string>("/config/Versioned")).Cache).Element("application").Attribute("id"));
            var uiConfig = XElement.Parse((await CacheAsync<List<NameValuePair>>("/uiconfig/DataVersioned")).Cache.GetValue<string>("config"));
            // Every controllerType in the downloaded UI config must resolve to a type loaded in
            // the test process.
            Assert.All(uiConfig.Descendants("controllerType"), c => Assert.NotNull(Type.GetType(c.Value)));
            var types = (await CacheAsync<TypeDefinitions>("/typeDef/itemDefsVersioned")).Cache;
            Assert.Contains(types.ItemPropertyDefs, p => p.Datatype == "WELL_READ" && p.Name == "FLOW_TIME");
            Assert.NotEmpty((await CacheAsync<List<SubTypeDefinition>>("/itemSubTypeDef/jsonDataVersioned")).Cache);
            Assert.Contains((await CacheAsync<IList<CodeListCacheToken>>("/codelist/DataVersioned")).Cache, t => t.ListType == "ROW_STATUS" && t.DataTable.Rows.Count > 0);
            Assert.NotEmpty((await CacheAsync<List<NameValuePair>>("/resource/DataVersioned")).Cache);
            // Slot 1 of the security data carries the app id.
            Assert.Equal("DEMO", (await CacheAsync<List<NameValuePair>>("/security/DataVersioned")).Cache[1].Value);
            // Twelve slots, the same layout TestUnits.Package builds for the unit catalogue.
            Assert.Equal(12, (await CacheAsync<List<NameValuePair>>("/units/DataVersioned")).Cache.Count);
            Assert.NotEmpty((await CacheAsync<List<NameValuePair>>("/constants/DataVersioned")).Cache);

            // Routes are fetched as a table from an AXL query, as of the window end.
            var routes = await WebApiClientService.CallMethodAs<DataTable>(WebApiClientService.AvocetUriPrefix + "/navigation/TableFromAxl",
                To.Dict(new { args = new { axl = "route{ @id, @name}/ route_item{ @order}/ stop{ @id, @name, @latitude, @longitude}", asOfDate = WindowTo } }));
            Assert.Equal(new[] { "S-N1", "S-N2", "S-S1" }, routes.Rows.Cast<DataRow>().Select(r => (string)r["STOP_ITEM_ID"]));

            var stop = await StopDataAsync("S-N1");
            // Stop S-N1 has the items W-101 and C-201 in this order, and the first has three
            // readings in the window.
            Assert.Equal(new[] { "W-101", "C-201" }, stop.Select(r => new TransInputFormReturnInterpreter().GetItemSelection(r).ItemId));
            Assert.Equal(3, Transactions(stop[0]).Rows.Count);
        }

        [Fact]
        public async Task SavedChangesComeBackInTheNextStopData()
        {
            await InitializeAsync();
            await WebApiClientService.Login("DEMO", "FIELD1", "north-1", false);
            var record = (await StopDataAsync("S-N1", "W-101", "WELL_READ")).Single();
            var table = Transactions(record);
            // Only the WR-0002 row is edited, so the diffgram carries one modified row.
            table.Rows.Cast<DataRow>().Single(r => (string)r["ROW_ID"] == "WR-0002")["TUBING_PRESS"] = 155m;
            var selection = new TransInputFormReturnInterpreter().GetItemSelection(record);
            // Names the server business method SaveMobileChanges with its arguments: context, the
            // WELL_READ join for W-101, the diffgram, the window, the item selection, the screen
            // and transaction type, and an empty dictionary.
            var save = new InvokerParameter("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.Screens.TransInputFormBL", "SaveMobileChanges",
                "context", new PrimaryJoinDef("WELL_READ", "W-101", true, false), DataSetUtils.GetDataTableDiffGram(table),
                WindowFrom, WindowTo, selection, "WELL_READ", "WELL_READ", new Dictionary<string, object>());

            // A local function, so the same parameter object with the same diffgram can be sent
            // twice.
            async Task<InvokerReturn> SaveAsync() => (await WebApiClientService.CallMethodAs<List<InvokerReturn>>(Mobile + "/offlinesaving/SaveMobileChanges",
                To.Dict(new { invokerParms = new List<InvokerParameter> { save } }))).Single();

            // A successful save returns a name-value list as its ReturnValue.
            Assert.IsType<List<NameValuePair>>((await SaveAsync()).ReturnValue);
            var saved = Transactions((await StopDataAsync("S-N1", "W-101", "WELL_READ")).Single());
            Assert.Equal(155m, saved.Rows.Cast<DataRow>().Single(r => (string)r["ROW_ID"] == "WR-0002")["TUBING_PRESS"]);

            // The same edit again starts from a version the server no longer has: refused.
            var stale = await SaveAsync();
            // The repeated save returns no value, and its exception message names the row it could
            // not save.
            Assert.Null(stale.ReturnValue);
            Assert.Contains("WR-0002", stale.ExceptionTransport.Message);
        }
    }
}
