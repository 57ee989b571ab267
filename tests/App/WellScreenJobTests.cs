/*
 * Runs the well screens through DataEntryDriver: new records on Well Read Default, Well read with
 * downtime and Well Test. Their calculated fields are checked on screen and, where saved, against
 * the rows the server stores. Other tests open a record the server already holds, either seeded in
 * the session's server callback or found on a day chosen with OpenDay. They check what survives an
 * edit or which actions are withheld. One test runs the server as a separate process; it checks
 * that the app still saves to it and that the server's working folder has no SQLiteLegacyCache
 * file afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>
    /// The well data-entry screens: a new record from the equipment's record list, values
    /// entered on the screen, the calculated fields, Save, and what the server then stores.
    /// </summary>
    public class WellScreenJobTests
    {
        [Fact]
        public void WellRead_PumpEfficiencyIsCalculatedAndTheReadingStored()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                entry.OpenStop("North pad 1");
                entry.OpenScreen("Well 101", "Well Read Default");
                entry.AddRecord();
                entry.Type("Pump stroke", "86");
                entry.Type("Pump spm", "8.5");
                entry.Type("Est liq vol rt", "118");
                // Rod pump of 2 in: 118 bbl/d over a displacement of about 341 bbl/d.
                Assert.Equal("0.35", entry.Text("Pump efficiency"));
                entry.Save();

                // The row is looked up for the session's last entered date, which is where the new
                // record is stored.
                var row = entry.ServerRows("WELL_READ", "W-101", session.Settings.LastDateEntered).Single();
                Assert.Equal(0.35m, row["PUMP_EFFICIENCY"]);
                Assert.Equal(118m, row["EST_LIQ_VOL_RT"]);
                // A reading without downtime stores a full day of flow, 86,400 seconds.
                Assert.Equal(86400m, row["FLOW_TIME"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void WellRead_ARecordFromTheServerShowsItsCodeAndKeepsItWhenSavedAfterAnotherChange()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                // WR-0003, three days before the server's data day, holds PROD_STATUS=PRODUCING.
                var day = DateTime.Today.AddDays(-3);
                entry.OpenStop("North pad 1");
                entry.OpenScreen("Well 101", "Well Read Default");
                // OpenDay moves the record list to that earlier day, so the stored WR-0003 is
                // listed.
                entry.OpenDay(day);
                RecordEditJobTests.OpenTheRecord(session, entry);
                // The screen shows the stored code PRODUCING by its display text, Producing.
                Assert.Equal("Producing", entry.Chosen("Prod status"));
                entry.Type("Tubing press", "141");
                entry.Save();

                var row = entry.ServerRows("WELL_READ", "W-101", day).Single();
                Assert.Equal(141m, row["TUBING_PRESS"]);
                // After another field changes, the stored value is still the code PRODUCING, not
                // the display text.
                Assert.Equal("PRODUCING", row["PROD_STATUS"]);
            }
        }

        [Fact]
        public void WellRead_APcpWellsPumpEfficiencyComesFromItsPumpFactor()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Well 102", "Well Read Default");
                entry.AddRecord();
                // 100 rpm x the pump factor of 0.35 = 35 bbl/d, and 20 / 35 = 0.571, shown as
                // 0.57.
                entry.Type("Pump rpm", "100");
                entry.Type("Est liq vol rt", "20");
                // Well 102's pump factor is 0.35 bbl: 20 bbl/d over 35 bbl/d.
                Assert.Equal("0.57", entry.Text("Pump efficiency"));
            }
        }

        [Fact]
        public void WellRead_SavedToTheServerRunAsItsOwnProcess()
        {
            // serverProcess: true starts the server as its own process instead of inside the
            // test's process.
            using (var session = new LicensedSession(serverProcess: true))
            {
                var entry = new DataEntryDriver(session);
                entry.OpenStop("North pad 1");
                entry.OpenScreen("Well 101", "Well Read Default");
                entry.AddRecord();
                entry.Type("Pump stroke", "86");
                entry.Type("Pump spm", "8.5");
                entry.Type("Est liq vol rt", "118");
                entry.Save();
                // Uploaded, not "Data not saved"; the record list again from the server shows what it stored.
                Assert.Null(session.Host.CurrentDialog);
                entry.Back();
                entry.RefreshRecords();
                Assert.Single(entry.Records());
                // The core's local cache database is not left in the folder the server was started from.
                Assert.False(File.Exists(Path.Combine(session.App.ServerWorkingDirectory, "SQLiteLegacyCache")));
            }
        }

        [Fact]
        public void WellReadWithDowntime_DowntimeShortensFlowTimeAndAllThreeRecordsAreStored()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Well 102", "Well read with downtime");
                entry.AddRecord();
                // 3 hours of downtime leaves 24 - 3 = 21 hours of flow, shown with a three-digit
                // hour.
                entry.Type("Duration", "03:00:00");
                Assert.Equal("021:00:00", entry.Text("Flow time"));
                entry.Type("Comment 1", "Rod part");
                entry.Save();

                // One save writes three rows: flow time of 21 h = 75,600 s, downtime of 3 h =
                // 10,800 s, and the comment.
                Assert.Equal(75600m, entry.ServerRows("WELL_READ", "W-102", day).Single()["FLOW_TIME"]);
                Assert.Equal(10800m, entry.ServerRows("DOWNTIME", "W-102", day).Single()["DURATION"]);
                Assert.Equal("Rod part", entry.ServerRows("COMMENT", "W-102", day).Single()["COMMENT_1"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void WellReadWithDowntime_AnApprovedReadingCannotBeDeleted()
        {
            using (var session = new LicensedSession(server: store =>
            {
                // The reading is stored, then read back and its ROW_STATUS set to APPROVED in a
                // second apply, so the app starts with an approved record.
                DataEntryDriver.StoreOnServer(store, "WELL_READ", "W-102", "WR-APPROVED", DateTime.Today, ("FLOW_TIME", 86400m));
                var reading = store.SelectTransactions("WELL_READ", "W-102", DateTime.Today, DateTime.Today.AddDays(1), "");
                reading.Rows[0]["ROW_STATUS"] = "APPROVED";
                store.ApplyChanges("WELL_READ", "W-102", reading, "", "FIELD2");
            }))
            {
                var entry = new DataEntryDriver(session);
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Well 102", "Well read with downtime");
                // The approved record still opens from the list.
                RecordEditJobTests.OpenTheRecord(session, entry);
                // Approved well reads are read-only for a field operator, whatever the downtime's status.
                Assert.False(session.Host.SelectOptionsMenuItem(Resource.Id.delete_menu_id));
            }
        }

        [Fact]
        public void WellReadWithDowntime_AFullDaysFlowTimeLeavesNoDowntimeNorItsType()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Well 102", "Well read with downtime");
                entry.AddRecord();
                entry.Type("Duration", "03:00:00");
                entry.Choose("Downtime type", "Mechanical failure");
                Assert.Equal("Mechanical failure", entry.Chosen("Downtime type"));
                // A flow time of 26 hours, more than a day, clears both the downtime duration and
                // its chosen type.
                entry.Type("Flow time", "026:00:00");
                Assert.Equal("", entry.Text("Duration"));
                Assert.True(string.IsNullOrEmpty(entry.Chosen("Downtime type")));
            }
        }

        [Fact]
        public void WellTest_GasComesFromTheWellGorAndLiquidFromOilAndWater()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Well 102", "Well Test");
                entry.AddRecord();
                entry.Type("Oil vol", "100");
                // Well 102's GOR is 0.9 Mcf/bbl.
                Assert.Equal("90.00", entry.Text("Gas vol"));
                entry.Type("Water vol", "50");
                // Liquid is oil plus water: 100 + 50 = 150.
                Assert.Equal("150.00", entry.Text("Liq vol"));
                entry.Save();

                var row = entry.ServerRows("WELL_TEST", "W-102", session.Settings.LastDateEntered).Single();
                Assert.Equal(90m, row["GAS_VOL"]);
                Assert.Equal(150m, row["LIQ_VOL"]);
                // The well GOR used in the calculation is stored with the test.
                Assert.Equal(0.9m, row["GOR"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void WellTest_ATwelveHourTestGivesTheDailyLiquidRateOfItsOilAndWater()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Well 102", "Well Test");
                entry.AddRecord();
                entry.Type("Duration", "12:00:00");
                entry.Type("Oil vol", "41");
                entry.Type("Water vol", "5");
                // 5 of 46 bbl is water; the rates follow from the fraction, so it keeps its decimals.
                Assert.Equal("0.1087", entry.Text("Bsw vol frac"));
                // 46 bbl over 12 hours scales to 46 x 24 / 12 = 92 bbl a day.
                Assert.Equal("92.00", entry.Text("Liq vol rate"));
            }
        }

        [Fact]
        public void WellTest_AShorterDurationRescalesTheTotalGasRate()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Well 102", "Well Test");
                entry.AddRecord();
                entry.Type("Oil vol", "100");
                // The duration is typed after the oil volume, so the rate must be rescaled after
                // the gas volume is already set.
                entry.Type("Duration", "12:00:00");
                entry.Save();

                // 90 Mcf of gas from the well GOR over half a day.
                var row = entry.ServerRows("WELL_TEST", "W-102", session.Settings.LastDateEntered).Single();
                Assert.Equal(90m, row["TOT_GAS_VOL"]);
                // 90 Mcf over 12 hours is 180 Mcf a day, while the total gas volume itself stays
                // 90.
                Assert.Equal(180m, row["TOT_GAS_VOL_RT"]);
            }
        }
    }
}
