/*
 * Walks through the three answers of the unsaved-changes dialog in one session. EditWithoutSaving
 * opens well 101 at North pad 1, adds a reading with a tubing pressure and backs out twice without
 * saving. Opening another stop then raises the dialog. The order matters: Cancel comes first and
 * keeps the edit, Discard then drops it, and a fresh edit is made for Save.
 */
using System;
using System.Linq;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>Leaving a stop with unsaved changes asks Save, Discard or Cancel.</summary>
    public class UnsavedChangesJobTests
    {
        static void EditWithoutSaving(DataEntryDriver entry, string tubingPressure)
        {
            entry.OpenStop("North pad 1");
            entry.OpenScreen("Well 101", "Well Read Default");
            entry.AddRecord();
            entry.Type("Tubing press", tubingPressure);
            // Backing out of the screen and then the equipment list does not save; the edit is
            // still pending when another stop is opened.
            entry.Back();
            entry.Back();
        }

        [Fact]
        public void LeavingAStopWithUnsavedChangesOffersSaveDiscardAndCancel()
        {
            using (var session = new LicensedSession())
            {
                var entry = new DataEntryDriver(session);
                var host = session.Host;
                var day = session.Settings.LastDateEntered;
                EditWithoutSaving(entry, "150");

                // Cancel: the stop stays, the edit is kept and not sent.
                entry.OpenStop("North pad 2");
                Assert.Contains("message: The unsaved changes will be lost. Would you like to save it?", host.DescribeScreen());
                host.PressDialogButton("Cancel");
                Assert.True(host.WaitForIdle());
                // The stops list is still on screen, showing both stops in its first column.
                Assert.Equal(new[] { "North pad 1", "North pad 2" }, entry.Rows(Resource.Id.stops_recycler_view).Select(r => r[0]));
                Assert.Empty(entry.ServerRows("WELL_READ", "W-101", day));

                // Discard: the next stop opens and the new reading is gone.
                entry.OpenStop("North pad 2");
                host.PressDialogButton("Discard");
                Assert.True(host.WaitForIdle());
                // Pad 2's equipment list is showing, so the stop changed.
                Assert.Contains(entry.Rows(Resource.Id.equipment_list_recyclerView), r => r.Contains("Pad 2 separator"));
                entry.OpenStop("North pad 1");
                entry.OpenScreen("Well 101", "Well Read Default");
                // Reopening well 101 shows no record, because Discard dropped the unsaved reading.
                Assert.Empty(entry.Records());
                entry.Back();

                // Save: the edit goes to the server before the next stop opens.
                EditWithoutSaving(entry, "160");
                entry.OpenStop("North pad 2");
                host.PressDialogButton("Save");
                Assert.True(host.WaitForIdle());
                // The upload is polled for up to 30 s before the stored pressure is checked.
                Assert.True(host.WaitUntil(() => entry.ServerRows("WELL_READ", "W-101", day).Count == 1, TimeSpan.FromSeconds(30)));
                Assert.Equal(160m, entry.ServerRows("WELL_READ", "W-101", day).Single()["TUBING_PRESS"]);
            }
        }
    }
}
