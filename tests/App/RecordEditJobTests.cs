/*
 * Covers changes to a record that already exists on the server rather than a new one.
 * TodaysReading seeds MR-TODAY before the app starts. OpenTheRecord waits until the list shows
 * exactly one row and then taps it. The offline queue, tank and well tests reuse both helpers. The
 * edit test checks that the save updates the same server row, and the delete test checks that the
 * row leaves both the server and the list.
 */
using System;
using System.Linq;
using Android.Support.V7.Widget;
using AvocetMobile.Server;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>
    /// An existing record of the liquid meter screen, read from the server: edited and saved,
    /// deleted.
    /// </summary>
    public class RecordEditJobTests
    {
        /// <summary>Today's reading of oil meter 401 that someone stored on the server.</summary>
        internal static void TodaysReading(DataStore store)
            => DataEntryDriver.StoreOnServer(store, "MTR_READ", "LM-401", "MR-TODAY", DateTime.Today, ("TEMP", 80m), ("FLW_LIQ_DENS", 850m), ("IND_LIQ_VOL", 100m));

        /// <summary>Taps the record list's only row.</summary>
        internal static void OpenTheRecord(LicensedSession session, DataEntryDriver entry)
        {
            // Waits up to 10 s for the list to load; on timeout, the screen description becomes
            // the failure message.
            Assert.True(session.Host.WaitUntil(() => entry.Records().Count == 1, TimeSpan.FromSeconds(10)), session.Host.DescribeScreen());
            // The row view is looked up on the UI thread and then clicked from the test thread.
            Assert.True(session.Host.Click(session.Host.RunOnUi(() => session.Host.FindView<RecyclerView>(Resource.Id.recyclerView).GetChildAt(0))));
            Assert.True(session.Host.WaitForIdle());
        }

        [Fact]
        public void AnEditedRecordIsRecalculatedAndTheServerUpdatesItsRow()
        {
            using (var session = new LicensedSession("FIELD2", "south-2", TodaysReading))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                // VERSION is read before editing, so the test can show that the update changes it.
                var version = entry.ServerRows("MTR_READ", "LM-401", day).Single()["VERSION"];
                entry.OpenScreen("Oil meter 401", "LIQUID METER READ");
                OpenTheRecord(session, entry);
                Assert.Equal("100.00", entry.Text("Ind liq vol"));
                entry.Type("Ind liq vol", "120");
                // The same 120 as in the new-record meter test gives the same 119.12, so the
                // stored 80 degrees and 850 density are read back into the calculation.
                Assert.Equal("119.12", entry.Text("Liq vol"));
                entry.Save();

                var row = entry.ServerRows("MTR_READ", "LM-401", day).Single();
                // ROW_ID stays MR-TODAY: the save updates the existing row instead of adding one.
                Assert.Equal("MR-TODAY", row["ROW_ID"]);
                Assert.Equal(120m, row["IND_LIQ_VOL"]);
                Assert.Equal(119.12m, row["LIQ_VOL"]);
                Assert.NotEqual(version, row["VERSION"]);
                Assert.Equal("U", row["UPDATE_SOURCE"]);
            }
        }

        [Fact]
        public void ADeletedRecordLeavesTheServerAndTheRecordList()
        {
            using (var session = new LicensedSession("FIELD2", "south-2", TodaysReading))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenScreen("Oil meter 401", "LIQUID METER READ");
                OpenTheRecord(session, entry);
                Assert.True(session.Host.SelectOptionsMenuItem(Resource.Id.delete_menu_id));
                Assert.True(session.Host.WaitForIdle());
                // The delete from the menu first asks for confirmation, naming the equipment.
                Assert.Contains("Delete current transaction record for Oil meter 401", session.Host.DescribeScreen());
                session.Host.PressDialogButton("OK");
                Assert.True(session.Host.WaitForIdle());

                // The server row and the list entry are each polled for up to 10 s.
                Assert.True(session.Host.WaitUntil(() => entry.ServerRows("MTR_READ", "LM-401", day).Count == 0, TimeSpan.FromSeconds(10)));
                Assert.True(session.Host.WaitUntil(() => entry.Records().Count == 0, TimeSpan.FromSeconds(10)), session.Host.DescribeScreen());
                // Once the list is empty, the add button is enabled again.
                Assert.True(session.Host.FindView(Resource.Id.fab1).Enabled);
            }
        }
    }
}
