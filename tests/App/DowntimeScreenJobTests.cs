/*
 * Exercises the downtime screens of well 102 (generic) and the Pad 2 separator (hierarchy) through
 * a DataEntryDriver. Each test adds a record or opens one, sets a duration, start, end, reason or
 * comment, saves, and reads the DOWNTIME row stored on the server for that day. Start, end and
 * duration in seconds follow from one another, and drop-down entries are stored as codes rather
 * than as their texts. An overlap with another downtime only warns, while an end before the start
 * stops the save with a validation dialog.
 */
using System;
using System.Linq;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>The downtime screens: generic downtime of a well, hierarchy downtime of a facility.</summary>
    public class DowntimeScreenJobTests
    {
        [Fact]
        public void GenericDowntime_TheEndFollowsFromTheDurationWhenSaved()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered.Date;
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Well 102", "Downtime");
                entry.AddRecord();
                // The start defaults to the day's midnight, so a duration of 02:00:00 (7200 s)
                // puts the end at day + 2 h.
                entry.Type("Duration", "02:00:00");
                // The screen shows the entry's text, while the row stores its code, ELEC.
                entry.Choose("Downtime type", "Power outage");
                entry.Save();

                var row = entry.ServerRows("DOWNTIME", "W-102", day).Single();
                Assert.Equal(7200m, row["DURATION"]);
                Assert.Equal(day.AddHours(2), row["END_DATETIME"]);
                Assert.Equal("ELEC", row["DOWNTIME_TYPE"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void GenericDowntime_TheStartTimeIsPickedAndStored()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered.Date;
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Well 102", "Downtime");
                entry.AddRecord();
                // A start at 06:30 plus the 2 h duration gives an end at 08:30, which is checked
                // below.
                entry.PickTime("Start datetime", 6, 30);
                entry.Type("Duration", "02:00:00");
                entry.Save();

                var row = entry.ServerRows("DOWNTIME", "W-102", day).Single();
                Assert.Equal(day.AddHours(6.5), row["START_DATETIME"]);
                Assert.Equal(day.AddHours(8.5), row["END_DATETIME"]);
            }
        }

        [Fact]
        public void GenericDowntime_AnOverlapWithTheNextDowntimeWarnsButIsSaved()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered.Date;
                // Someone else's downtime from 06:00 the same day.
                DataEntryDriver.StoreOnServer(session.App.Server.Store, "DOWNTIME", "W-102", null, day.AddHours(6), ("DURATION", 3600m));
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Well 102", "Downtime");
                // Refresh brings in the downtime stored on the server after the login, which runs
                // from 06:00 to 07:00 (3600 s).
                entry.RefreshRecords();
                entry.AddRecord();
                // Starting from midnight, 7 h ends at 07:00, past the other downtime's 06:00
                // start. The duration therefore shows a warning icon rather than an error, and the
                // save still stores a second row.
                entry.Type("Duration", "07:00:00");
                Assert.True(entry.ShowsIcon("Duration", Resource.Id.TextEditorWarning));
                entry.Save();
                Assert.Equal(2, entry.ServerRows("DOWNTIME", "W-102", day).Count);
            }
        }

        [Fact]
        public void HierarchyDowntime_EndAndReasonAreStored()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered.Date;
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Pad 2 separator", "Facility downtime");
                entry.AddRecord();
                // With the start at the day's midnight, an end one day later gives a duration of
                // 86400 s.
                entry.PickDate("End datetime", day.AddDays(1));
                entry.Choose("Downtime reason", "Weather");
                entry.Type("Comment", "Storm");
                entry.Save();

                var row = entry.ServerRows("DOWNTIME", "F-601", day).Single();
                Assert.Equal(day.AddDays(1), row["END_DATETIME"]);
                Assert.Equal(86400m, row["DURATION"]);
                Assert.Equal("WEATHER", row["DOWNTIME_TYPE"]);
                Assert.Equal("Storm", row["COMMENT"]);
                entry.Back();
                Assert.Single(entry.Records());
            }
        }

        [Fact]
        public void HierarchyDowntime_ARecordFromTheServerShowsItsReasonAndKeepsItWhenSavedAfterAnotherChange()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                // DT-0002, four days before the server's data day, holds DOWNTIME_TYPE=MAINT.
                var day = DateTime.Today.AddDays(-4);
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Pad 2 separator", "Facility downtime");
                // The toolbar's date picker moves the record list to the day that holds the
                // server's record.
                entry.OpenDay(day);
                RecordEditJobTests.OpenTheRecord(session, entry);
                // The stored code MAINT is shown as its entry text.
                Assert.Equal("Scheduled maintenance", entry.Chosen("Downtime reason"));
                entry.Type("Comment", "Dump valve and float replaced");
                entry.Save();

                var row = entry.ServerRows("DOWNTIME", "F-601", day).Single();
                Assert.Equal("Dump valve and float replaced", row["COMMENT"]);
                // Changing only the comment leaves the reason's code as it was read from the
                // server.
                Assert.Equal("MAINT", row["DOWNTIME_TYPE"]);
            }
        }

        [Fact]
        public void HierarchyDowntime_AnEndBeforeTheStartIsRefused()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered.Date;
                entry.OpenStop("North pad 2");
                entry.OpenScreen("Pad 2 separator", "Facility downtime");
                entry.AddRecord();
                // The end is one day before the default start at midnight.
                entry.PickDate("End datetime", day.AddDays(-1));
                entry.Save();

                // Save brings up a warning dialog, which has to be closed before the field's error
                // icon can be tapped.
                Assert.Contains("message: Warning: Validation Error exists.", session.Host.DescribeScreen());
                session.Host.PressDialogButton("OK");
                Assert.True(session.Host.WaitForIdle());
                // The message quotes both dates in DateTime's default text form, start first.
                Assert.Equal($"The Start Date {day} is on or after the End Date {day.AddDays(-1)}", entry.ErrorMessage("End datetime"));
            }
        }
    }
}
