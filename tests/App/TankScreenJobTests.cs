/*
 * Checks tank 501's inventory, seal and liquid ticket screens against its strap table, with each
 * expected volume worked from the rates in the class summary. Levels are typed as feet and inches
 * and turned into total inches, then into barrels. A ticket's volume is the barrels at the opening
 * level less the barrels at the closing level. Two kinds of refused entry are covered: an
 * inventory inch value out of range, and a ticket saved without required fields. Each is followed
 * by a corrected save that must reach the server.
 */
using System.Linq;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>
    /// The tank data-entry screens: inventory, seal and liquid ticket of tank 501, whose strap
    /// table holds 1.67 bbl an inch up to 10 ft and 1.66 above, over 2.5 bbl below the plate; and an
    /// entry the inventory screen refuses, which blocks the next save.
    /// </summary>
    public class TankScreenJobTests
    {
        [Fact]
        public void TankInventory_TheGaugedLevelGivesTheVolumeFromTheStrapTable()
        {
            using (var session = new LicensedSession("FIELD2", "south-2"))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenScreen("Tank 501", "Tank Inventory");
                entry.AddRecord();
                entry.Type("Level ft", "9");
                entry.Type("Level in", "6");
                entry.Type("Temperature", "70");
                // 9 ft 6 in = 9 x 12 + 6 = 114 inches.
                Assert.Equal("114.00", entry.Text("Level"));
                // 2.5 + 114 in x 1.67
                Assert.Equal("192.88", entry.Text("Flw liq vol"));
                entry.Save();

                var row = entry.ServerRows("INVENTORY", "T-501", day).Single();
                Assert.Equal(114m, row["LEVEL"]);
                // Both the level and the volume are stored as shown on screen.
                Assert.Equal(192.88m, row["FLW_LIQ_VOL"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void TankInventory_ATemperatureEditKeepsTheStoredFractionDivisor()
        {
            // The seeded record carries a fraction of 4 over a divisor of 8, which is half an inch
            // on top of 9 ft 6 in.
            using (var session = new LicensedSession("FIELD2", "south-2", store => DataEntryDriver.StoreOnServer(store, "INVENTORY", "T-501", "IN-TODAY", System.DateTime.Today.AddHours(7),
                ("LEVEL_FT", 9m), ("LEVEL_IN", 6m), ("LEVEL_FRAC", 4m), ("LEVEL_FRAC_DIV", 8m), ("LEVEL", 114.5m))))
            {
                var entry = new DataEntryDriver(session);
                entry.OpenScreen("Tank 501", "Tank Inventory");
                RecordEditJobTests.OpenTheRecord(session, entry);
                // Editing only the temperature recalculates the record, and the level must keep
                // the stored divisor of 8 so that the 4 still means half an inch.
                entry.Type("Temperature", "70");
                // 9 ft 6 4/8 in stays 114.5 in.
                Assert.Equal("114.50", entry.Text("Level"));
                // 2.5 + 114.5 x 1.67 = 193.715, shown as 193.72.
                Assert.Equal("193.72", entry.Text("Flw liq vol"));
            }
        }

        [Fact]
        public void TankInventory_InchesAboveElevenAreRefusedAndBlockTheNextSave()
        {
            using (var session = new LicensedSession("FIELD2", "south-2"))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenScreen("Tank 501", "Tank Inventory");
                entry.AddRecord();
                entry.Type("Level ft", "9");
                entry.Type("Level in", "14");
                // An inch value of 14 is refused with a dialog straight away, before any save.
                Assert.Contains("message: Invalid value", session.Host.DescribeScreen());
                session.Host.PressDialogButton("OK");
                Assert.True(session.Host.WaitForIdle());
                // The refused value is cleared, not kept.
                Assert.Equal("", entry.Text("Level in"));

                // Saving with the inch field empty stores nothing, so the refused entry blocks
                // this save.
                entry.Save();
                Assert.Empty(entry.ServerRows("INVENTORY", "T-501", day));

                // A valid entry then saves.
                entry.Type("Level in", "6");
                entry.Save();
                // With 6 inches, 9 ft 6 in again gives a LEVEL of 114.
                Assert.Equal(114m, entry.ServerRows("INVENTORY", "T-501", day).Single()["LEVEL"]);
            }
        }

        [Fact]
        public void TankSeal_TheOffSealIsTheLastOnSealOfThePointAndTheSealIsStored()
        {
            // The seed stores yesterday's seal at point DRAIN with T-5001 on; choosing Drain valve
            // on screen must find it.
            using (var session = new LicensedSession("FIELD2", "south-2", store => MeterScreenJobTests.YesterdaysSeal(store, "T-501", "DRAIN", "T-5001")))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenScreen("Tank 501", "Tank seal");
                entry.AddRecord();
                entry.Choose("Seal point", "Drain valve");
                Assert.Equal("T-5001", entry.Text("Seal off"));
                entry.Type("Seal on", "T-5002");
                entry.Save();

                var row = entry.ServerRows("SEAL", "T-501", day).Single();
                Assert.Equal("T-5001", row["SEAL_OFF"]);
                Assert.Equal("T-5002", row["SEAL_ON"]);
                Assert.Equal("NON-TICKET SEAL", row["TICKET_NO"]);
                // The seal of a fixed-interval screen ends a second after it starts.
                Assert.Equal(((System.DateTime)row["START_DATETIME"]).AddSeconds(1), row["END_DATETIME"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void LiquidTicket_ANewTicketTakesTheTanksTransporter()
        {
            using (var session = new LicensedSession("FIELD2", "south-2"))
            {
                var entry = new DataEntryDriver(session);
                entry.OpenScreen("Tank 501", "Liquid Ticket");
                entry.AddRecord();
                // A new ticket is prefilled with the tank's transporter, CO-3, before anything is
                // typed.
                Assert.Equal("CO-3", entry.Text("Transp item id"));
            }
        }

        [Fact]
        public void LiquidTicket_TheTicketVolumeIsTheGaugedDifferenceAndItsSealIsStoredWithIt()
        {
            using (var session = new LicensedSession("FIELD2", "south-2"))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenScreen("Tank 501", "Liquid Ticket");
                entry.AddRecord();
                entry.Choose("Seal point", "Load line");
                entry.Type("Ticket no", "PGC-90001");
                entry.Type("Open lvl ft", "12");
                entry.Type("Open lvl in", "0");
                entry.Type("Close lvl ft", "4");
                entry.Type("Close lvl in", "6");
                entry.Type("Seal on", "T-1300");
                // 242.74 bbl at 12 ft less 92.68 bbl at 4 ft 6 in.
                Assert.Equal("242.74", entry.Text("Open liq vol"));
                // The opening level crosses 10 ft: its 144 in are 120 in at 1.67 and 24 in at
                // 1.66, giving 2.5 + 200.4 + 39.84 = 242.74. The closing 54 in stay below 10 ft,
                // giving 2.5 + 90.18 = 92.68.
                Assert.Equal("150.06", entry.Text("Ticket vol"));
                entry.Save();

                var ticket = entry.ServerRows("TICKET", "T-501", day).Single();
                Assert.Equal(150.06m, ticket["TICKET_VOL"]);
                // The tank's gatherer is the ticket's purchaser.
                Assert.Equal("CO-1", ticket["PURCH_ITEM_ID"]);
                // One save stores two rows, the ticket and its seal; the seal is linked back by
                // the ticket's ROW_ID and carries its ticket number.
                var seal = entry.ServerRows("SEAL", "T-501", day).Single();
                Assert.Equal(ticket["ROW_ID"], seal["TICKET_ROW_ID"]);
                Assert.Equal("PGC-90001", seal["TICKET_NO"]);
                Assert.Equal("T-1300", seal["SEAL_ON"]);
                entry.Back();
                // The record list shows the new ticket by its number.
                Assert.Contains(entry.Records(), r => r.Any(t => t.Contains("PGC-90001")));
            }
        }

        [Fact]
        public void LiquidTicket_ARefusedTicketKeepsItsEntryAndSavesOnceCompleted()
        {
            using (var session = new LicensedSession("FIELD2", "south-2"))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                entry.OpenScreen("Tank 501", "Liquid Ticket");
                entry.AddRecord();
                entry.Type("Seal on", "T-1400");
                // No ticket number and no seal point.
                entry.Save();
                // The refusal shows a Save Error dialog, and nothing reaches the server.
                Assert.Contains("Save Error", session.Host.DescribeScreen());
                session.Host.PressDialogButton("OK");
                Assert.True(session.Host.WaitForIdle());
                Assert.Empty(entry.ServerRows("TICKET", "T-501", day));

                // The typed seal survives the refused save, so only the missing fields need
                // filling before saving again.
                Assert.Equal("T-1400", entry.Text("Seal on"));
                entry.Type("Ticket no", "PGC-90002");
                entry.Choose("Seal point", "Load line");
                entry.Save();
                Assert.Equal("PGC-90002", entry.ServerRows("TICKET", "T-501", day).Single()["TICKET_NO"]);
            }
        }
    }
}
