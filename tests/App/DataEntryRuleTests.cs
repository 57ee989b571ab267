/*
 * Drives the data-entry screens through a DataEntryDriver on a LicensedSession and checks four
 * things. A picked level fraction feeds the calculated fields and is range-checked. Two offline
 * saves of one record reach the server as a single pending change. A save that conflicts with
 * another user's edit is reported and leaves the server row alone. The private screen-data builder
 * handles a screen with no item. Pending reads the offline queue from the app's TinyIoC container,
 * so it sees the session's live state.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using TinyIoC;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>
    /// Rules the data-entry jobs rest on: a number picked from a list goes into the calculation,
    /// offline saves of one record upload as one change, a save the server refuses is reported, and
    /// the validation of a screen without an item still gets its screen data.
    /// </summary>
    public class DataEntryRuleTests
    {
        /// <summary>
        /// Resolves the offline service from the current container on each call, so the count
        /// reflects the registration of the session that is running at that moment.
        /// </summary>
        static int Pending() => TinyIoCContainer.Current.Resolve<IOfflineSavingService>().NumPendingTransactions();

        [Fact]
        public void ALevelFractionCountsInTheTanksIncrementAndMustStayBelowIt()
        {
            // FIELD2 on south-2 is the login whose route holds the Oil meter 401 and Tank 501
            // stops these tests open.
            using (var session = new LicensedSession("FIELD2", "south-2"))
            {
                var entry = new DataEntryDriver(session);
                entry.OpenScreen("Tank 501", "Tank Inventory");
                entry.AddRecord();
                entry.Type("Level ft", "9");
                entry.Type("Level in", "6");
                // Tank 501's strap table is in quarter inches: 9 ft 6 2/4 in.
                entry.Type("Level frac", "2");
                // Level is the sum of the three entries in inches: 9 ft × 12 = 108, plus 6, plus 2
                // quarters = 0.5, giving 114.50.
                Assert.Equal("114.50", entry.Text("Level"));
                // 2.5 + 114.5 in x 1.67 bbl
                Assert.Equal("193.72", entry.Text("Flw liq vol"));

                // In quarter inches the fraction ranges from 0 to 3, so 4 is out of range and
                // raises the message dialog instead of being taken.
                entry.Type("Level frac", "4");
                Assert.Contains("message: Fraction must be between 0 and 3", session.Host.DescribeScreen());
                session.Host.PressDialogButton("OK");
                Assert.True(session.Host.WaitForIdle());
                // After the dialog is dismissed, the field shows the last accepted fraction again
                // rather than the rejected 4.
                Assert.Equal("2.00", entry.Text("Level frac"));
            }
        }

        [Fact]
        public void TwoOfflineSavesOfOneRecordUploadAsOneChangeWithBothEdits()
        {
            using (var session = new LicensedSession("FIELD2", "south-2"))
            {
                var entry = new DataEntryDriver(session);
                // The server rows are looked up by the date the app last entered, which is the
                // date the new record is created on.
                var day = session.Settings.LastDateEntered;
                session.Host.IsConnected = false;
                // The host must settle after the connection drops, so that the saves below go to
                // the offline queue instead of the server.
                Assert.True(session.Host.WaitForIdle());
                entry.OpenScreen("Oil meter 401", "LIQUID METER READ");
                entry.AddRecord();
                entry.Type("Ind liq vol", "120");
                entry.Save();
                entry.Type("Temp", "80");
                entry.Save();
                // The second save of the same record merges into the queued change, so the queue
                // holds one transaction rather than two.
                Assert.Equal(1, Pending());

                session.Host.IsConnected = true;
                // Reconnecting starts the upload. The wait ends only when the server has exactly
                // one row for the day and the queue is empty, within 20 seconds.
                Assert.True(session.Host.WaitUntil(() => entry.ServerRows("MTR_READ", "LM-401", day).Count == 1 && Pending() == 0, TimeSpan.FromSeconds(20)));
                var row = entry.ServerRows("MTR_READ", "LM-401", day).Single();
                // The single row carries the value from the first save and, on the next line, the
                // value from the second, so the merged change kept both edits.
                Assert.Equal(120m, row["IND_LIQ_VOL"]);
                Assert.Equal(80m, row["TEMP"]);
            }
        }

        [Fact]
        public void ASaveTheServerRefusesIsReportedWithTheScreenItemAndReason()
        {
            // TodaysReading seeds the server with a reading for today, and the device then opens
            // that record.
            using (var session = new LicensedSession("FIELD2", "south-2", RecordEditJobTests.TodaysReading))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenScreen("Oil meter 401", "LIQUID METER READ");
                RecordEditJobTests.OpenTheRecord(session, entry);
                // Someone else changes the reading after the device read it.
                var theirs = session.App.Server.Store.SelectTransactions("MTR_READ", "LM-401", day.Date, day.Date.AddDays(1), "");
                // The server row is changed and written back under a different user, FIELD1, so
                // the device's copy is now stale.
                theirs.Rows[0]["IND_LIQ_VOL"] = 90m;
                session.App.Server.Store.ApplyChanges("MTR_READ", "LM-401", theirs, "", "FIELD1");

                entry.Type("Ind liq vol", "120");
                entry.Save();

                // The refusal comes back asynchronously after the save, so the test waits up to 10
                // seconds for a dialog to appear.
                Assert.True(session.Host.WaitUntil(() => session.Host.CurrentDialog != null, TimeSpan.FromSeconds(10)));
                var screen = session.Host.DescribeScreen();
                Assert.Contains("Data not saved", screen);
                // Carriage returns are stripped, so the line-break check holds whether the dialog
                // text uses CRLF or LF.
                Assert.Contains("Screen: LIQUID METER READ\n Item:Oil meter 401\n", screen.Replace("\r", ""));
                Assert.Contains("MR-TODAY was changed by another user", screen);
                // The other user's 90 is still on the server, so the refused save changed nothing.
                Assert.Equal(90m, entry.ServerRows("MTR_READ", "LM-401", day).Single()["IND_LIQ_VOL"]);
            }
        }

        [Fact]
        public void TheScreenDataOfAScreenWithoutAnItemCarriesNoItem()
        {
            // The data validation scripts get on save, as TransInputScreenController builds it for a screen whose item list is empty.
            var getScreenData = typeof(InputScreenController).GetMethod("GetScreenData", BindingFlags.Static | BindingFlags.NonPublic);
            // Calls the private static builder directly. An item array holding a single null
            // stands for a screen without an item, and NavigationParams supplies the screen id and
            // date.
            var data = getScreenData.Invoke(null, new object[] { new ControlMapManager(0, UiContext.Android), new Item[] { null },
                Enumerable.Empty<DataRow>(), null, null, new NavigationParams { ScreenId = "WELL_DOWNTIME", SelectedDate = DateTime.Today }, null });

            Assert.NotNull(data);
            // The screen id is read through reflection because the returned type is not referenced
            // here. It comes through from NavigationParams unchanged.
            Assert.Equal("WELL_DOWNTIME", data.GetType().GetProperty("ScreenId").GetValue(data));
            Assert.Null(data.GetType().GetProperty("ItemId").GetValue(data));
        }
    }
}
