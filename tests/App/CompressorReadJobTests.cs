/*
 * Drives the compressor read screen of compressor 201 through a DataEntryDriver inside a
 * LicensedSession, and checks the run time that the screen derives from the typed cumulative run
 * time. Where a test needs a previous reading, it stores one on the server for the day before the
 * entry day. It then refreshes the record list so the screen can read that reading, saves the new
 * record and reads the stored row back from the server store.
 */
using System;
using System.Linq;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>The compressor read screen: run time from the cumulative run time.</summary>
    public class CompressorReadJobTests
    {
        /// <summary>Yesterday's reading of compressor 201, stored on the server by someone else.</summary>
        static void YesterdaysReading(LicensedSession session, decimal cumulativeSeconds)
            => DataEntryDriver.StoreOnServer(session.App.Server.Store, "COMP_READ", "C-201", null, session.Settings.LastDateEntered.Date.AddDays(-1), ("CUM_RUN_TIME", cumulativeSeconds));

        [Fact]
        public void CompressorRead_RunTimeIsTheCumulativeSinceThePreviousReading()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                // Stored in seconds for the day before the entry day: 4306 h. Typing 4330 (hours)
                // then gives 4330 - 4306 = 24 h, shown as 024:00:00 and saved as 86400 s.
                YesterdaysReading(session, 4306m * 3600);
                entry.OpenStop("North pad 1");
                entry.OpenScreen("Compressor 201", "Compressor Read");
                // Refresh reloads the record list from the server, so the reading stored after the
                // login is there to subtract from.
                entry.RefreshRecords();
                entry.AddRecord();
                entry.Type("Cum run time", "4330");
                Assert.Equal("024:00:00", entry.Text("Run time"));
                entry.Save();

                var row = entry.ServerRows("COMP_READ", "C-201", session.Settings.LastDateEntered).Single();
                // The cumulative is typed in hours but stored in seconds.
                Assert.Equal(4330m * 3600, row["CUM_RUN_TIME"]);
                Assert.Equal(86400m, row["RUN_TIME"]);
                entry.Back();
                // Back on the record list, only today's saved record is listed.
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void CompressorRead_ACumulativeBelowThePreviousOneRollsOverAtTheCompressorsRollover()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                // Compressor 201 rolls over at 99999 h.
                YesterdaysReading(session, 99990m * 3600);
                entry.OpenStop("North pad 1");
                entry.OpenScreen("Compressor 201", "Compressor Read");
                entry.RefreshRecords();
                entry.AddRecord();
                entry.Type("Cum run time", "10");
                // A cumulative below the previous one counts as rolled over: (99999 - 99990) + 10
                // = 19 h.
                Assert.Equal("019:00:00", entry.Text("Run time"));
            }
        }

        [Fact]
        public void CompressorRead_ACumulativeAboveTheRolloverIsAnErrorAndGivesNoRunTime()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                entry.OpenStop("North pad 1");
                entry.OpenScreen("Compressor 201", "Compressor Read");
                entry.AddRecord();
                // 100000 h is above the 99999 h rollover, so the field shows its error icon and
                // the run time stays empty.
                entry.Type("Cum run time", "100000");
                Assert.True(entry.ShowsIcon("Cum run time", Resource.Id.TextEditorError));
                Assert.Equal("", entry.Text("Run time"));
            }
        }
    }
}
