using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using TinyIoC;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Screens.ReturnInterpreter;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Web;
using Xunit;

namespace AvocetMobile.Tests.Client
{
    /// <summary>The offline saving queue (J19, J20): saves wait in the session's database and go to the server when online.</summary>
    [Collection(AvocetMobile.Tests.Server.WebClientCollection.Name)]
    public class OfflineSavingServiceTests
    {
        // The stored readings lie in this window (stubs/Server/Data/transactions.xml: 2026-12-01 to
        // 12-11 as seen on 2026-12-13, its today=, which the server takes as the day it starts).
        static readonly DateTime WindowFrom = DateTime.Today.AddDays(-12);
        static readonly DateTime WindowTo = DateTime.Today.AddDays(-2);

        static readonly TransactionDataCacheKey Key = new TransactionDataCacheKey("WELL_READ", "W-101", "S-N1", TransactionScreenType.SINGLE);

        /// <summary>The session's save queue, as LoginService registers it after the licence check.</summary>
        static OfflineSavingService OpenQueue(ClientSession session)
        {
            session.Settings.LastApplicationId = new StringPair("DEMO", "Demo field");
            var databasePassword = SecurityUtil.CreateUnsaltedMD5Hash("field1|demo");
            TinyIoCContainer.Current.Register<ITransactionDataManager>(new TransactionDataManager(databasePassword));
            var queue = new OfflineSavingService(databasePassword);
            queue.ClearQueue();
            return queue;
        }

        /// <summary>A new tubing pressure on W-101's reading WR-0002, saved as the well read screen saves it (E20, E21).</summary>
        static async Task<List<InvokerParameter>> TubingPressureSaveAsync()
        {
            var request = new { stopId = "S-N1", itemId = "W-101", from = WindowFrom, to = WindowTo, asOf = WindowTo.AddDays(-1), snapType = "", screenId = "WELL_READ" };
            var record = (await WebApiClientService.CallMethodAs<IEnumerable<List<NameValuePair>>>(
                WebApiClientService.AvocetMobileUriPrefix + "/routesandstops/GetStopData", To.Dict(new { request }))).Single();
            var interpreter = new TransInputFormReturnInterpreter();
            var table = DataSetUtils.LoadDataTableFromResults(interpreter.GetTransactionData(record));
            table.AcceptChanges();
            table.Rows.Cast<DataRow>().Single(r => (string)r["ROW_ID"] == "WR-0002")["TUBING_PRESS"] = 155m;
            return new List<InvokerParameter>
            {
                new InvokerParameter("Velroren.AvocetVM.ServerObjects", "Velroren.AvocetVM.Server.Screens.TransInputFormBL", "SaveMobileChanges",
                    "context", new PrimaryJoinDef("WELL_READ", "W-101", true, false), DataSetUtils.GetDataTableDiffGram(table),
                    WindowFrom, WindowTo, interpreter.GetItemSelection(record), "WELL_READ", "WELL_READ", new Dictionary<string, object>())
            };
        }

        [Fact]
        public async Task OfflineOnlyTheLastSaveOfAScreenAndItemWaits()
        {
            using (var session = new ClientSession())
            {
                session.Settings.WorkOffline = true;
                var queue = OpenQueue(session);
                var save = new List<InvokerParameter> { new InvokerParameter("assembly", "class", "SaveMobileChanges") };

                await queue.SaveData(Key, save, new OfflineTransactionContext { ScreenTitle = "Well read" });
                await queue.SaveData(Key, save, new OfflineTransactionContext { ScreenTitle = "Well read" });

                Assert.Equal(1, queue.NumPendingTransactions());
            }
        }

        [Fact]
        public async Task OnlineAnAcceptedSaveLeavesTheQueue()
        {
            using (var session = new ClientSession())
            {
                await session.ConnectAsync();
                await WebApiClientService.Login("DEMO", "FIELD1", "north-1", false);
                var queue = OpenQueue(session);

                await queue.SaveData(Key, await TubingPressureSaveAsync(), new OfflineTransactionContext { ScreenTitle = "Well read" });

                Assert.Equal(0, queue.NumPendingTransactions());
            }
        }

        [Fact]
        public async Task ARefusedSaveStaysQueuedWithTheServersMessage()
        {
            using (var session = new ClientSession())
            {
                await session.ConnectAsync();
                await WebApiClientService.Login("DEMO", "FIELD1", "north-1", false);
                var queue = OpenQueue(session);
                var save = await TubingPressureSaveAsync();
                await queue.SaveData(Key, save, new OfflineTransactionContext { ScreenTitle = "Well read" });

                // The same edit again starts from a row version the server no longer has.
                await queue.SaveData(Key, save, new OfflineTransactionContext { ScreenTitle = "Well read" });

                Assert.Contains("WR-0002", queue.PendingTransactions().Single().TransactionContext.ErrorMessage);
            }
        }
    }
}
