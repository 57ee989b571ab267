using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AvocetMobile.Server;
using TinyIoC;
using Velroren.Avocet.Android.ClientObjects.Extentions;
using Velroren.AvocetVM.Client.Mobile.Network;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Client.Mobile.Routes;
using Velroren.AvocetVM.Utilities;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>
    /// The user's steps on the stops, equipment and record lists and on a data-entry screen (its
    /// controls found by their labels), and the rows the server replacement then stores.
    /// </summary>
    public sealed class DataEntryDriver
    {
        readonly LicensedSession _session;

        public DataEntryDriver(LicensedSession session)
        {
            _session = session;
        }

        AndroidStandIn.Host Host => _session.Host;

        internal static IEnumerable<View> All(View v) => new[] { v }.Concat(v is ViewGroup g ? Enumerable.Range(0, g.ChildCount).SelectMany(i => All(g.GetChildAt(i))) : Enumerable.Empty<View>());

        IEnumerable<View> Shown() => All(Host.FindView(Resource.Id.drawer_layout).RootView).Where(v => v.IsShown);

        void Tap(View view)
        {
            Assert.True(Host.Click(view), "Cannot tap: " + Host.DescribeScreen());
            Assert.True(Host.WaitForIdle());
        }

        /// <summary>The shown list with this id.</summary>
        RecyclerView List(int listId) => Shown().OfType<RecyclerView>().FirstOrDefault(l => l.FindViewById<View>(listId) == l);

        /// <summary>The texts of each row of a list.</summary>
        public List<string[]> Rows(int listId) => Host.RunOnUi(() =>
        {
            var list = List(listId);
            return list == null ? new List<string[]>()
                : Enumerable.Range(0, list.ChildCount).Select(i => All(list.GetChildAt(i)).OfType<TextView>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray()).ToList();
        });

        View Row(int listId, params string[] texts) => Host.RunOnUi(() =>
        {
            var list = List(listId);
            return list == null ? null : Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt)
                .FirstOrDefault(r => texts.All(t => All(r).OfType<TextView>().Any(v => v.Text == t)));
        });

        /// <summary>My Stops (back from the screens above it), then a tap on the stop once its data is downloaded.</summary>
        public void OpenStop(string stop)
        {
            for (int i = 0; i < 4 && Host.RunOnUi(() => List(Resource.Id.stops_recycler_view)) == null; i++)
            {
                Assert.True(Host.PressToolbarNavigation());
                Assert.True(Host.WaitForIdle());
            }
            Assert.True(Host.WaitUntil(() => Task.Run(async () => (await RoutesHelper.GetCurrentRoute()).Stops.Single(s => s.Name == stop).IsDataSynched == true).Result, TimeSpan.FromSeconds(30)),
                "The data of " + stop + " was not downloaded.");
            Assert.True(Host.WaitUntil(() => Row(Resource.Id.stops_recycler_view, stop) != null, TimeSpan.FromSeconds(10)), Host.DescribeScreen());
            Tap(Row(Resource.Id.stops_recycler_view, stop));
        }

        /// <summary>The record list of an equipment's screen, from the equipment list.</summary>
        public void OpenScreen(string equipment, string screen)
        {
            Assert.True(Host.WaitUntil(() => Row(Resource.Id.equipment_list_recyclerView, equipment, screen) != null, TimeSpan.FromSeconds(10)), Host.DescribeScreen());
            Tap(Row(Resource.Id.equipment_list_recyclerView, equipment, screen));
        }

        /// <summary>The record list's Refresh (confirmed): its data again from the server.</summary>
        public void RefreshRecords()
        {
            Assert.True(Host.SelectOptionsMenuItem(Resource.Id.refreshMenu));
            Assert.True(Host.WaitForIdle());
            Host.PressDialogButton("Yes");
            Assert.True(Host.WaitForIdle());
        }

        /// <summary>The record list's + button.</summary>
        public void AddRecord()
        {
            Assert.True(Host.Click(Resource.Id.fab1), "The add button is off: " + Host.DescribeScreen());
            Assert.True(Host.WaitForIdle());
        }

        /// <summary>The rows of the record list.</summary>
        public List<string[]> Records() => Rows(Resource.Id.recyclerView);

        EditText Field(string label)
            => Host.RunOnUi(() => Shown().OfType<EditText>().FirstOrDefault(t => t.ContentDescription == "#txt2" + label))
               ?? throw new InvalidOperationException("No field " + label + ": " + Host.DescribeScreen());

        /// <summary>Types into a field and leaves it, so its value goes to the record.</summary>
        public void Type(string label, string text)
        {
            var field = Field(label);
            Host.TypeText(field, text);
            Assert.True(Host.WaitForIdle());
            Host.RunOnUi(() => field.ClearFocus());
            Assert.True(Host.WaitForIdle());
        }

        /// <summary>The text a field shows.</summary>
        public string Text(string label)
        {
            var field = Field(label);
            return Host.RunOnUi(() => field.Text);
        }

        Spinner DropDown(string label) => Host.RunOnUi(() => Shown().OfType<Spinner>().First(s => s.ContentDescription == "#spnview_" + label));

        /// <summary>Chooses the drop-down entry with this text.</summary>
        public void Choose(string label, string entry)
        {
            var spinner = DropDown(label);
            Host.RunOnUi(() =>
            {
                var position = Enumerable.Range(0, spinner.Adapter.Count).First(i => spinner.GetItemAtPosition(i).ToNetObject<ListBoxEntry>().Text == entry);
                spinner.SetSelection(position);
            });
            Assert.True(Host.WaitForIdle());
        }

        /// <summary>The text of the drop-down's chosen entry.</summary>
        public string Chosen(string label)
        {
            var spinner = DropDown(label);
            return Host.RunOnUi(() => spinner.SelectedItem?.ToNetObject<ListBoxEntry>()?.Text);
        }

        /// <summary>Picks a date in a date-time control's date picker.</summary>
        public void PickDate(string label, DateTime date)
        {
            Tap(Host.RunOnUi(() => Shown().OfType<TextView>().First(t => t.ContentDescription == "#txtDate2" + label)));
            Host.SetDialogDate(date.Year, date.Month, date.Day);
            Host.PressDialogButton("OK");
            Assert.True(Host.WaitForIdle());
        }

        /// <summary>Picks the day in the date picker that a tap on the toolbar opens.</summary>
        public void OpenDay(DateTime day)
        {
            Assert.True(Host.Click(Resource.Id.my_toolbar));
            Assert.True(Host.WaitForIdle());
            Host.SetDialogDate(day.Year, day.Month, day.Day);
            Host.PressDialogButton("OK");
            Assert.True(Host.WaitForIdle());
        }

        /// <summary>Picks a time in a date-time control's time picker.</summary>
        public void PickTime(string label, int hour, int minute)
        {
            Tap(Host.RunOnUi(() => Shown().OfType<TextView>().First(t => t.ContentDescription == "#txtTime2" + label)));
            Host.SetDialogTime(hour, minute);
            Host.PressDialogButton("OK");
            Assert.True(Host.WaitForIdle());
        }

        /// <summary>Whether the control of a field shows the icon with this id (its error or warning).</summary>
        public bool ShowsIcon(string label, int iconId)
        {
            var field = Field(label);
            return Host.RunOnUi(() =>
            {
                View control = field;
                while (control.Parent is View parent && control.FindViewById<View>(iconId) == null) control = parent;
                return control.FindViewById<View>(iconId)?.Visibility == ViewStates.Visible;
            });
        }

        /// <summary>The message the error icon of a field's control shows when tapped (its dialog is then closed).</summary>
        public string ErrorMessage(string label)
        {
            Tap(Host.RunOnUi(() => Shown().First(v => v.ContentDescription == "#img_error_" + label)));
            var message = Host.DescribeScreen().Split('\n').Select(l => l.Trim()).First(l => l.StartsWith("message: ")).Substring("message: ".Length);
            Host.PressDialogButton("Ok");
            Assert.True(Host.WaitForIdle());
            return message;
        }

        /// <summary>Save; online, until the queued save has been uploaded.</summary>
        public void Save()
        {
            Assert.True(Host.Click(Resource.Id.SaveButton), "Save is off: " + Host.DescribeScreen());
            Assert.True(Host.WaitForIdle());
            var queue = TinyIoCContainer.Current.Resolve<IOfflineSavingService>();
            if (TinyIoCContainer.Current.Resolve<INetworkConnectionService>().IsOnline)
            {
                Host.WaitUntil(() => queue.NumPendingTransactions() == 0, TimeSpan.FromSeconds(30));
            }
            Assert.True(Host.WaitForIdle());
        }

        /// <summary>The toolbar's back arrow.</summary>
        public void Back()
        {
            Assert.True(Host.PressToolbarNavigation());
            Assert.True(Host.WaitForIdle());
        }

        /// <summary>The rows the server stores for the item on that day (columns by property name).</summary>
        public List<DataRow> ServerRows(string type, string itemId, DateTime day)
            => _session.App.Server.Store.SelectTransactions(type, itemId, day.Date, day.Date.AddDays(1), string.Empty).Rows.Cast<DataRow>().ToList();

        /// <summary>A row someone else stored on the server: its ROW_ID (null: a new one), start, ROW_STATUS RAW and the given values.</summary>
        public static void StoreOnServer(DataStore store, string type, string itemId, string rowId, DateTime start, params (string Column, object Value)[] values)
        {
            var row = new DataTable(type);
            row.Columns.Add("ROW_ID");
            row.Columns.Add("START_DATETIME", typeof(DateTime));
            row.Columns.Add("ROW_STATUS");
            foreach (var value in values) row.Columns.Add(value.Column, value.Value.GetType());
            row.Rows.Add(new object[] { rowId ?? Guid.NewGuid().ToString("N"), start, "RAW" }.Concat(values.Select(v => v.Value)).ToArray());
            store.ApplyChanges(type, itemId, row, "", "FIELD2");
        }
    }
}
