/*
 * Exercises the device's offline queue by switching session.Host.IsConnected and letting the UI
 * settle after each change. A save made while disconnected must not reach the server. The network
 * status button then shows the pending count, and tapping it opens the pending-changes list, whose
 * rows are read through entry.Rows. Restoring the connection lets the queue upload, and the tests
 * wait for that by polling with timeouts. A refused upload stays in the list with an error icon,
 * and Delete All empties the list without sending anything.
 */
using System;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AndroidStandIn;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>
    /// The offline queue: saves made without a connection wait on the device, the status bar
    /// counts them ("Offline (n)"), the pending-changes list shows them and their errors, they
    /// upload when the connection is back, and Delete All drops them.
    /// </summary>
    public class OfflineQueueJobTests
    {
        /// <summary>
        /// Reads the status button's text on the UI thread, where Android views must be touched;
        /// the tests compare it with Offline, Online and the counted forms such as Offline (1).
        /// </summary>
        static string Status(LicensedSession session) => session.Host.RunOnUi(() => session.Host.FindView<Button>(Resource.Id.network_status_indicator).Text);

        /// <summary>A new liquid meter reading of 120 bbl, saved.</summary>
        static void SaveAReading(DataEntryDriver entry)
        {
            entry.OpenScreen("Oil meter 401", "LIQUID METER READ");
            entry.AddRecord();
            entry.Type("Ind liq vol", "120");
            entry.Save();
        }

        /// <summary>The status bar's tap: the pending-changes list, its rows' texts.</summary>
        static string[][] OpenPendingChanges(LicensedSession session, DataEntryDriver entry)
        {
            // The idle wait lets the pending-changes list load before its rows are read.
            Assert.True(session.Host.Click(Resource.Id.network_status_indicator));
            Assert.True(session.Host.WaitForIdle());
            return entry.Rows(Resource.Id.pendingChangesList).ToArray();
        }

        [Fact]
        public void AnOfflineSaveWaitsIsCountedAndListedAndUploadsWhenTheConnectionIsBack()
        {
            using (var session = new LicensedSession("FIELD2", "south-2"))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                // The connection is cut and the host settled before saving, so the save is queued
                // instead of uploaded.
                session.Host.IsConnected = false;
                Assert.True(session.Host.WaitForIdle());
                SaveAReading(entry);

                Assert.Equal("Offline (1)", Status(session));
                // Nothing has reached the server yet: the reading exists only in the queue.
                Assert.Empty(entry.ServerRows("MTR_READ", "LM-401", day));
                var pending = OpenPendingChanges(session, entry);
                // A queued row shows the screen name and then the equipment name.
                Assert.Equal(new[] { "LIQUID METER READ", "Oil meter 401" }, pending.Single());

                session.Host.IsConnected = true;
                // The upload is awaited by polling the server for up to 20 s. The stored
                // FLW_LIQ_VOL of 120.24 then shows that the queued values arrived calculated, the
                // same as an online save of 120.
                Assert.True(session.Host.WaitUntil(() => entry.ServerRows("MTR_READ", "LM-401", day).Count == 1, TimeSpan.FromSeconds(20)));
                Assert.Equal(120.24m, entry.ServerRows("MTR_READ", "LM-401", day).Single()["FLW_LIQ_VOL"]);
                Assert.True(session.Host.WaitUntil(() => Status(session) == "Online", TimeSpan.FromSeconds(10)), Status(session));
                // The list is polled while still open, so it must refresh itself once the queue
                // empties; an empty queue shows a single placeholder row.
                Assert.True(session.Host.WaitUntil(() => entry.Rows(Resource.Id.pendingChangesList).Single().SequenceEqual(new[] { "No pending changes" }), TimeSpan.FromSeconds(10)));
            }
        }

        [Fact]
        public void AnUploadTheServerRefusesStaysPendingWithItsError()
        {
            // The server is seeded with MR-TODAY, so there is an existing record to edit while
            // offline.
            using (var session = new LicensedSession("FIELD2", "south-2", RecordEditJobTests.TodaysReading))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                session.Host.IsConnected = false;
                Assert.True(session.Host.WaitForIdle());
                entry.OpenScreen("Oil meter 401", "LIQUID METER READ");
                RecordEditJobTests.OpenTheRecord(session, entry);
                entry.Type("Ind liq vol", "120");
                entry.Save();

                // Meanwhile someone else changes the reading on the server.
                var theirs = session.App.Server.Store.SelectTransactions("MTR_READ", "LM-401", day.Date, day.Date.AddDays(1), "");
                theirs.Rows[0]["IND_LIQ_VOL"] = 90m;
                session.App.Server.Store.ApplyChanges("MTR_READ", "LM-401", theirs, "", "FIELD1");
                session.Host.IsConnected = true;
                // Online (1) means connected with one change still pending: the refused upload
                // stays counted.
                Assert.True(session.Host.WaitUntil(() => Status(session) == "Online (1)", TimeSpan.FromSeconds(20)), Status(session));
                // Conflict dialogs may follow one another; each is dismissed with OK, letting the
                // UI settle, until none remains.
                while (session.Host.CurrentDialog != null)
                {
                    session.Host.PressDialogButton("OK");
                    Assert.True(session.Host.WaitForIdle());
                }
                // The server keeps the other user's 90, not the device's 120.
                Assert.Equal(90m, entry.ServerRows("MTR_READ", "LM-401", day).Single()["IND_LIQ_VOL"]);

                OpenPendingChanges(session, entry);
                // The list's first child is the refused change, and its error icon must be
                // visible.
                var row = session.Host.RunOnUi(() => session.Host.FindView<RecyclerView>(Resource.Id.pendingChangesList).GetChildAt(0));
                Assert.Equal(ViewStates.Visible, session.Host.RunOnUi(() => row.FindViewById<ImageView>(Resource.Id.ivError).Visibility));
                Assert.True(session.Host.Click(row));
                Assert.True(session.Host.WaitForIdle());
                // Tapping the row shows the refusal message, which names the record's row id.
                Assert.Contains("MR-TODAY was changed by another user", session.Host.DescribeScreen());
            }
        }

        [Fact]
        public void DeleteAllDropsThePendingChanges()
        {
            using (var session = new LicensedSession("FIELD2", "south-2"))
            {
                var entry = new DataEntryDriver(session);
                var day = session.Settings.LastDateEntered;
                session.Host.IsConnected = false;
                Assert.True(session.Host.WaitForIdle());
                SaveAReading(entry);
                OpenPendingChanges(session, entry);

                // Delete All asks for confirmation, and the positive button confirms it.
                Assert.True(session.Host.Click(Resource.Id.buttonDelete));
                Assert.True(session.Host.WaitForIdle());
                session.Host.PressDialogButton(DialogButton.Positive);
                Assert.True(session.Host.WaitForIdle());

                Assert.Equal(new[] { "No pending changes" }, entry.Rows(Resource.Id.pendingChangesList).Single());
                // With the queue empty, the status drops to Offline with no count.
                Assert.True(session.Host.WaitUntil(() => Status(session) == "Offline", TimeSpan.FromSeconds(10)), Status(session));
                session.Host.IsConnected = true;
                Assert.True(session.Host.WaitUntil(() => Status(session) == "Online", TimeSpan.FromSeconds(10)), Status(session));
                // After reconnecting nothing is uploaded, because the deleted change is no longer
                // in the queue.
                Assert.Empty(entry.ServerRows("MTR_READ", "LM-401", day));
            }
        }
    }
}
