/*
 * Drives the meter screens end to end through a DataEntryDriver over a LicensedSession. Each test
 * opens one meter's screen, adds a record, types the inputs and checks the calculated fields on
 * screen. It then saves and reads back the row the server stored for the session's last entered
 * date. The record list is checked last, after Back, so a save that reached the server but left
 * the list without its row still fails. YesterdaysSeal seeds the server before the app starts, and
 * the tank seal test reuses it.
 */
using System;
using System.Linq;
using AvocetMobile.Server;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>
    /// The meter data-entry screens: gas meter read and month, liquid meter read and seal. A new
    /// record from the equipment's record list, values entered on the screen, the calculated fields,
    /// Save, and what the server then stores.
    /// </summary>
    public class MeterScreenJobTests
    {
        /// <summary>A seal someone stored on the server the day before.</summary>
        internal static void YesterdaysSeal(DataStore store, string itemId, string sealPoint, string sealOn)
            => DataEntryDriver.StoreOnServer(store, "SEAL", itemId, null, DateTime.Today.AddDays(-1).AddHours(9), ("SEAL_POINT", sealPoint), ("SEAL_ON", sealOn));

        [Fact]
        public void GasMeterRead_TheGasVolumeIsTheMeterFactorTimesTheIndicatedVolumeAndTheReadingStored()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Gas meter 301", "GAS METER READ");
                entry.AddRecord();
                entry.Type("Press", "250");
                entry.Type("Temp", "65");
                entry.Type("Ind gas vol", "400");
                // Gas meter 301's meter factor is 0.998.
                Assert.Equal("399.20", entry.Text("Gas vol"));
                entry.Save();

                var row = entry.ServerRows("MTR_READ", "GM-301", day).Single();
                Assert.Equal(400m, row["IND_GAS_VOL"]);
                // GAS_VOL is stored at the same 399.2 the screen shows. WATER_VOL below is 399.2 x
                // 1.5 = 598.8, so water follows the factored volume, not the indicated 400.
                Assert.Equal(399.2m, row["GAS_VOL"]);
                // Water from the WGR of the measured well 102 (1.5 bbl/Mcf).
                Assert.Equal(598.8m, row["WATER_VOL"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void GasMeterReadMonth_TheGasVolumesTakeTheIndicatedVolume()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Gas meter 301", "Monthly Gas Meter Data");
                entry.AddRecord();
                entry.Type("Ind gas vol", "12500");
                // The monthly screen applies no meter factor: the 12,500 typed comes back
                // unchanged, shown with a thousands separator.
                Assert.Equal("12,500.00", entry.Text("Gas vol"));
                entry.Save();

                var row = entry.ServerRows("MTR_READ_MTH", "GM-301", day).Single();
                Assert.Equal(12500m, row["GAS_VOL"]);
                // Both GAS_VOL and FLW_GAS_VOL take the indicated 12,500, unlike the daily read,
                // where GAS_VOL is factored.
                Assert.Equal(12500m, row["FLW_GAS_VOL"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void LiquidMeterRead_TheMeteredVolumeIsCorrectedToStandardAndSplitByTheWaterCut()
        {
            // This session opens the meter's screen directly, without first opening a stop.
            using (var session = new LicensedSession("FIELD2", "south-2"))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenScreen("Oil meter 401", "LIQUID METER READ");
                entry.AddRecord();
                entry.Type("Temp", "80");
                entry.Type("Flw liq dens", "850");
                entry.Type("Ind liq vol", "120");
                // 120 bbl x meter factor 1.002, to 60 degF by the API tables; 3 % water.
                Assert.Equal("119.12", entry.Text("Liq vol"));
                Assert.Equal("115.55", entry.Text("Oil vol"));
                // Water is 3 % of 119.12, which is 3.57, and oil is the rest, 119.12 - 3.57 =
                // 115.55, so the two add back to the corrected volume.
                Assert.Equal("3.57", entry.Text("Water vol"));
                entry.Save();

                var row = entry.ServerRows("MTR_READ", "LM-401", day).Single();
                // FLW_LIQ_VOL is the factored volume before the temperature correction: 120 x
                // 1.002 = 120.24.
                Assert.Equal(120.24m, row["FLW_LIQ_VOL"]);
                Assert.Equal(119.12m, row["LIQ_VOL"]);
                Assert.Equal(115.55m, row["OIL_VOL"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void LiquidMeterSeal_TheOffSealIsTheLastOnSealOfThePointAndTheSealIsStored()
        {
            // The seed stores yesterday's METER_OUTLET seal for LM-401 with M-7001 on, which the
            // new record's Seal off must pick up.
            using (var session = new LicensedSession("FIELD2", "south-2", store => YesterdaysSeal(store, "LM-401", "METER_OUTLET", "M-7001")))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenScreen("Oil meter 401", "Liquid Meter Seal");
                entry.AddRecord();
                entry.Choose("Seal point", "Meter outlet");
                // Choosing the point fills Seal off from the last seal on at that point, before
                // any seal number is typed.
                Assert.Equal("M-7001", entry.Text("Seal off"));
                entry.Type("Seal on", "M-7002");
                entry.Save();

                var row = entry.ServerRows("SEAL", "LM-401", day).Single();
                Assert.Equal("METER_OUTLET", row["SEAL_POINT"]);
                Assert.Equal("M-7001", row["SEAL_OFF"]);
                Assert.Equal("M-7002", row["SEAL_ON"]);
                // A seal saved on its own, not with a ticket, is stored with the ticket number
                // NON-TICKET SEAL.
                Assert.Equal("NON-TICKET SEAL", row["TICKET_NO"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }
    }
}
