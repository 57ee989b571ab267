/*
 * Runs the main screen's user jobs through the app's activities, driven by a host object, against
 * an in-process server store. The jobs are stops, equipment and record lists, navigation date,
 * route switching, refresh, proximity filter, search, map, settings, help, reports and sign-out.
 * The static helpers read views on the UI thread, and wait for idle after every tap, press or
 * back, so each following read sees the settled screen. Most tests change the server store before
 * or during a session, for example by removing a route link, adding a reading or replacing a
 * user's routes. They then check what the screens show and what the session settings remember. A
 * few tests call private members through reflection or DispatchProxy to reach rules the screens
 * depend on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AndroidStandIn;
using AvocetMobile.Server;
using AvocetMobile.Shell.Activities;
using Velroren.Avocet.Android.ClientObjects.Controls;
using Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager;
using Velroren.AvocetVM.Client.Mobile.Caching;
using Velroren.AvocetVM.Client.Mobile.Caching.CacheDataKeys;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.Offline;
using Velroren.AvocetVM.Utilities.Cache;
using Xunit;

namespace AvocetMobile.Tests.App
{
    /// <summary>
    /// The main screen's jobs, behind the licence gate, through the app's
    /// own screens against the server replacement.
    /// </summary>
    public class MainScreenJobTests
    {
        // ---- what the screen shows, and the user's taps ----

        static string Text(LicensedSession s, int id) => s.Host.RunOnUi(() => s.Host.FindView<TextView>(id).Text);

        /// <summary>The view shows the text (some screens fill their views after the app is idle).</summary>
        static void Shows(LicensedSession s, int id, string text)
        {
            // The wait result is ignored on purpose. The assertion that follows reports the actual
            // text when the wait timed out. The null-conditional treats a view that is not there
            // yet as not matching.
            s.Host.WaitUntil(() => s.Host.FindView<TextView>(id)?.Text == text, TimeSpan.FromSeconds(10));
            Assert.Equal(text, Text(s, id));
        }

        /// <summary>The view with this id that is on the screen (pages and stacked fragments hold others).</summary>
        static T Shown<T>(LicensedSession s, int id) where T : View => s.Host.RunOnUi(()
            => DataEntryDriver.All(s.Host.FindView(id).RootView).OfType<T>().FirstOrDefault(v => v.IsShown && v.FindViewById<View>(id) == v));

        /// <summary>The rows a list shows (for the search lists: the one on the selected tab's page).</summary>
        static List<View> Rows(LicensedSession s, int listId) => s.Host.RunOnUi(() =>
        {
            // The search screen keeps one list per tab page under the pager, all with the same id,
            // so the list is taken from the page at the selected tab's position. Other lists use
            // the one that is currently shown.
            var list = listId != Resource.Id.rv_searchList ? Shown<RecyclerView>(s, listId)
                : s.Host.FindView<ViewGroup>(Resource.Id.searchPager).GetChildAt(s.Host.FindView<Android.Support.Design.Widget.TabLayout>(Resource.Id.SearchTabs).SelectedTabPosition)?.FindViewById<RecyclerView>(listId);
            // A missing list yields no rows rather than an error. The rows are the list's current
            // child views, so only laid-out rows are counted.
            return list == null ? new List<View>() : Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).ToList();
        });

        /// <summary>Row i of a list, once the list shows it.</summary>
        static View Row(LicensedSession s, int listId, int i)
        {
            // Waits until at least i + 1 rows exist. On timeout the failure message includes the
            // screen description, to show what was there instead.
            Assert.True(s.Host.WaitUntil(() => Rows(s, listId).Count > i, TimeSpan.FromSeconds(10)), "No row " + i + " in " + s.Host.DescribeScreen());
            return Rows(s, listId)[i];
        }

        static List<string> RowTexts(LicensedSession s, int listId, int textId)
            => s.Host.RunOnUi(() => Rows(s, listId).Select(r => r.FindViewById<TextView>(textId).Text).ToList());

        /// <summary>The list shows these rows (lists are filled after the app is idle, too).</summary>
        static void ShowsRows(LicensedSession s, int listId, int textId, params string[] texts)
        {
            // The comparison is ordered, so the rows must appear in exactly the given order. As in
            // Shows, the final assertion reports what was seen on timeout.
            s.Host.WaitUntil(() => RowTexts(s, listId, textId).SequenceEqual(texts), TimeSpan.FromSeconds(10));
            Assert.Equal(texts, RowTexts(s, listId, textId));
        }

        static void Tap(LicensedSession s, View view)
        {
            // Each tap must land and be followed by idle, so the next read sees the screen the tap
            // led to.
            Assert.True(s.Host.Click(view));
            Assert.True(s.Host.WaitForIdle());
        }

        static void Tap(LicensedSession s, int id)
        {
            Assert.True(s.Host.Click(id));
            Assert.True(s.Host.WaitForIdle());
        }

        static void Press(LicensedSession s, string button)
        {
            // Any dialog button press goes through here, and the test waits for the app to settle
            // before the next step.
            s.Host.PressDialogButton(button);
            Assert.True(s.Host.WaitForIdle());
        }

        static void Back(LicensedSession s)
        {
            // Goes back with the toolbar's navigation icon rather than the device back key.
            Assert.True(s.Host.PressToolbarNavigation());
            Assert.True(s.Host.WaitForIdle());
        }

        /// <summary>Picks a date in the date picker a toolbar tap opened.</summary>
        static void PickDate(LicensedSession s, int toolbarId, DateTime date)
        {
            // The toolbar tap opens the date dialog. The date is set in it, and OK applies it.
            Tap(s, toolbarId);
            s.Host.SetDialogDate(date.Year, date.Month, date.Day);
            Press(s, "OK");
        }

        /// <summary>The text colour the app gave a view (the stand-in keeps it).</summary>
        static Color? TextColor(TextView view)
            => (Color?)typeof(TextView).GetField("TextColor", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);

        /// <summary>A date in the toolbar: the device's short date (en-US).</summary>
        static string Date(DateTime date) => date.ToString("d", System.Globalization.CultureInfo.GetCultureInfo("en-US"));

        /// <summary>The title of a day's reading (its time, en-US).</summary>
        static readonly string Midnight = DateTime.Today.ToString("T", System.Globalization.CultureInfo.GetCultureInfo("en-US"));

        /// <summary>A well reading of W-101 someone else stored on the server.</summary>
        static void ServerReading(DataStore store, DateTime start) => DataEntryDriver.StoreOnServer(store, "WELL_READ", "W-101", null, start);

        // ---- my stops ----

        [Fact]
        public void MyStopsListsTheRouteStopsInOrderEachWithItsDownloadState()
        {
            // With open: false the server can be changed before the main screen opens and
            // downloads the stops.
            using (var s = new LicensedSession(open: false))
            {
                // The second stop left the route on the server: its data can no longer be downloaded.
                s.App.Server.Store.Links.RemoveAll(l => l.Type == "route_item" && l.To == "S-N2");
                s.OpenMain();
                // The session opens on the first stop's equipment screen, so one Back leads to My
                // Stops.
                Back(s);

                Shows(s, Resource.Id.txt_toolbar_title_1, "My Stops");
                ShowsRows(s, Resource.Id.stops_recycler_view, Resource.Id.tvTitle, "North pad 1", "North pad 2");
                var rows = Rows(s, Resource.Id.stops_recycler_view);
                TextView Title(int i) => rows[i].FindViewById<TextView>(Resource.Id.tvTitle);
                // A failed download colours the stop title red after the list is first drawn, so
                // the test waits for the colour. The first stop stays black.
                Assert.True(s.Host.WaitUntil(() => TextColor(Title(1)) == Color.Red));
                Assert.Equal(Color.Black, s.Host.RunOnUi(() => TextColor(Title(0))));
                // No stop shows its download spinner once the downloads have ended, whether they
                // succeeded or failed.
                Assert.All(rows, r => Assert.Equal(ViewStates.Invisible, s.Host.RunOnUi(() => r.FindViewById<ProgressBar>(Resource.Id.downloadingDataSpinner).Visibility)));
            }
        }

        [Fact]
        public void ARouteWithoutStopsShowsNoStops()
        {
            // The FIELD3 login on west-3 has a route with no stops, so the list gives way to the
            // empty message.
            using (var s = new LicensedSession("FIELD3", "west-3"))
            {
                Shows(s, Resource.Id.txt_toolbar_title_1, "My Stops");
                Shows(s, Resource.Id.noTransactions, "No stops available");
            }
        }

        [Fact]
        public void AUserWithoutRoutesIsToldAndTheMainScreenCloses()
        {
            // AppHarness starts the app without a licensed session, so the login runs as part of
            // the test.
            using (var app = new AppHarness())
            {
                app.OpenLogin();
                // The online login of a user without routes ends at the route load (its message),
                // after the user's credentials were kept for offline use.
                Assert.Contains("No routes available", Assert.ThrowsAny<Exception>(() => app.AfterLicensedLogin("FIELD4", "east-4")).InnerException.Message);
                app.Restart();
                // The offline login uses the credentials kept before the route load failed.
                app.LogInOffline("FIELD4", "east-4");

                Assert.IsType<MainActivity>(app.Host.CurrentActivity);
                Assert.Contains("No routes defined", app.Host.DescribeScreen());
                app.Host.PressDialogButton("OK");
                Assert.True(app.Host.WaitForIdle());
                // Dismissing the dialog closes MainActivity, so another activity is now current.
                Assert.IsNotType<MainActivity>(app.Host.CurrentActivity);
            }
        }

        [Fact]
        public void ABackgroundProcessStoppedBeforeItRunsHasNothingToCancel()
        {
            // Neither process was started. Stop must return without throwing, and that is the
            // whole check of this test.
            new ValidationProcess(new Route("R-N", "North"), new Stop("S-N1", "North pad 1", 1), DateTime.Today).Stop();
            AvocetBackgroundProcess.Create(new SaveBackgroundProcess()).Stop();
        }

        /// <summary>Transaction data whose SQL cache holds nothing (the rest is unused).</summary>
        public class EmptySqlCache : DispatchProxy
        {
            /// <summary>
            /// Every call on the proxy, whatever the method, returns a fresh empty in-memory cache,
            /// so any SQL cache lookup finds nothing.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
                => new CacheManagerSlim<TransactionDataCacheKey, DataTable>(null, new MemoryCacheStorage<TransactionDataCacheKey, DataTable>());
        }

        [Fact]
        public void AScreenWithUnsavedRowsIsReadFromItsRawDataAfterAnEarlierScreenWarned()
        {
            var process = new ValidationProcess(new Route("R-N", "North"), new Stop("S-N1", "North pad 1", 1), DateTime.Today);
            // The method reads the private _cts field, so the test gives the process a new,
            // uncancelled source.
            typeof(ValidationProcess).GetField("_cts", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(process, new CancellationTokenSource());
            var table = new DataTable();
            table.Columns.Add("START_DATETIME", typeof(DateTime));
            // Adding a row through Rows.Add leaves it in the Added state, which is the new,
            // unsaved row the test relies on.
            table.Rows.Add(DateTime.Today);
            // The screen's row is new and clean; isCompleted, hasErrors and hasWarnings as an earlier screen left them.
            var args = new object[] { table, DispatchProxy.Create<ITransactionDataManager, EmptySqlCache>(), new TransactionDataCacheKey("WELL", "W-101"), "START_DATETIME", DateTime.Today, true, false, true };

            // The validation status check is a private instance method, reached by reflection.
            // With an empty SQL cache it falls back to the row data and returns false.
            Assert.False((bool)typeof(ValidationProcess).GetMethod("ConfirmValidationStatusUsingTransactionDataSqlCache", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(process, args));
        }

        [Fact]
        public void BlockingAScreenThatIsBlockedAlreadyShowsNoSecondDialog()
        {
            using (var app = new AppHarness())
            {
                // The progress dialog comes from the current activity and is created on the UI
                // thread.
                var dialog = app.Host.RunOnUi(() => app.Host.CurrentActivity.GetProgressBar());
                app.Host.RunOnUi(() =>
                {
                    dialog.BlockUI();
                    // Both blocks run in one UI callback, so the second call finds the screen
                    // already blocked.
                    app.Host.CurrentActivity.TryBlockUI(dialog);
                });
                Assert.True(app.Host.WaitForIdle());
                dialog.UnBlockUI();
                Assert.True(app.Host.WaitForIdle());
                // A single unblock leaves no dialog, which shows the second block added none.
                Assert.Null(app.Host.CurrentDialog);
            }
        }

        // ---- open a stop ----

        [Fact]
        public void AStopWhoseDownloadFailedIsDownloadedAndOpened()
        {
            using (var s = new LicensedSession(open: false))
            {
                var link = s.App.Server.Store.Links.Single(l => l.Type == "route_item" && l.To == "S-N2");
                // The link is removed only until the main screen has tried its downloads, so the
                // second stop starts in the failed state.
                s.App.Server.Store.Links.Remove(link);
                s.OpenMain();
                Back(s);
                // The other stop's download failed; it is on the route again.
                s.App.Server.Store.Links.Add(link);

                // Tapping the failed stop downloads it again now that the link is back, then opens
                // it.
                Tap(s, Row(s, Resource.Id.stops_recycler_view, 1));

                Shows(s, Resource.Id.toolbar_title, "North pad 2");
                // The first equipment row of North pad 2 is Well 102.
                Assert.Equal("Well 102", RowTexts(s, Resource.Id.equipment_list_recyclerView, Resource.Id.equipment_list_title)[0]);
            }
        }

        // ---- equipment list ----

        [Fact]
        public void TheEquipmentListShowsARowPerEquipmentAndScreenAndARowRefreshFetchesItsData()
        {
            using (var s = new LicensedSession())
            {
                // The default session opens on the first stop, North pad 1.
                Shows(s, Resource.Id.toolbar_title, "North pad 1");
                // The stop's equipment in order, a row per equipment and data-entry screen.
                Assert.True(s.Host.WaitUntil(() => RowTexts(s, Resource.Id.equipment_list_recyclerView, Resource.Id.equipment_list_sub_title).Count(t => t != "") >= 2));
                var rows = RowTexts(s, Resource.Id.equipment_list_recyclerView, Resource.Id.equipment_list_title)
                    .Zip(RowTexts(s, Resource.Id.equipment_list_recyclerView, Resource.Id.equipment_list_sub_title)).ToList();
                // Distinct keeps the first-seen order, so the equipment appear in the stop's order
                // even when one has several screen rows.
                Assert.Equal(new[] { "Well 101", "Compressor 201" }, rows.Select(r => r.First).Distinct());
                // No (equipment, screen) pair repeats, so each equipment-and-screen combination
                // has exactly one row.
                Assert.Equal(rows.Count, rows.Distinct().Count());
                Assert.Contains(("Well 101", "Well Read Default"), rows);
                Assert.Contains(("Compressor 201", "Compressor Read"), rows);
                // Today's well reading arrives on the server after the stop was downloaded.
                ServerReading(s.App.Server.Store, DateTime.Today);

                // The refresh button of the first row warns about unsaved changes before it
                // fetches.
                Tap(s, Row(s, Resource.Id.equipment_list_recyclerView, 0).FindViewById<View>(Resource.Id.equipment_list_refresh));
                Assert.Contains("If you refresh, you will lose your unsaved changes", s.Host.DescribeScreen());
                Press(s, "OK");
                Tap(s, Row(s, Resource.Id.equipment_list_recyclerView, 0));

                // After the refresh the record list for Well 101 shows today's reading, titled by
                // its midnight time.
                ShowsRows(s, Resource.Id.recyclerView, Resource.Id.Title, Midnight);
            }
        }

        // ---- record list ----

        [Fact]
        public void TheRecordListShowsTheDatesRecordWithTheAddButtonOnlyWithoutOneAndRefreshes()
        {
            var yesterday = DateTime.Today.AddDays(-1);
            // The server starts with a reading for yesterday only.
            using (var s = new LicensedSession(server: store => ServerReading(store, yesterday)))
            {
                Tap(s, Row(s, Resource.Id.equipment_list_recyclerView, 0));
                Shows(s, Resource.Id.toolbar_title, "Well 101");
                Shows(s, Resource.Id.toolbar_subtitle2, Date(DateTime.Today));
                Shows(s, Resource.Id.no_records_textview, "No Records available");
                // Today has no record, so the add button is enabled.
                Assert.True(s.Host.FindView(Resource.Id.fab1).Enabled);

                PickDate(s, Resource.Id.my_toolbar, yesterday);
                ShowsRows(s, Resource.Id.recyclerView, Resource.Id.Title, Midnight);
                // The chosen date now has a record, and the add button is disabled.
                Assert.False(s.Host.FindView(Resource.Id.fab1).Enabled);

                // Today's reading arrives on the server; the list shows it after a refresh.
                ServerReading(s.App.Server.Store, DateTime.Today);
                PickDate(s, Resource.Id.my_toolbar, DateTime.Today);
                // The reading added on the server is not on the device yet, so today's list stays
                // empty until a refresh.
                Assert.Empty(Rows(s, Resource.Id.recyclerView));
                Assert.True(s.Host.SelectOptionsMenuItem(Resource.Id.refreshMenu));
                Assert.True(s.Host.WaitForIdle());
                // The refresh asks for confirmation, and Yes lets it go ahead.
                Press(s, "Yes");

                ShowsRows(s, Resource.Id.recyclerView, Resource.Id.Title, Midnight);
                // Once the date has a record, the add button turns off again.
                Assert.False(s.Host.FindView(Resource.Id.fab1).Enabled);
            }
        }

        [Fact]
        public void WithoutCreatePermissionTheAddButtonStaysOff()
        {
            // Adds an entityType entry to the first sysRole for WELL_READ rows in RAW status, with
            // c set to 0 and r, u and d set to 1. The test expects this to keep the add button
            // off.
            using (var s = new LicensedSession(server: store => store.Security.Descendants("sysRole").First().Element("entityType")
                .Add(new System.Xml.Linq.XElement("type", new System.Xml.Linq.XAttribute("type", "WELL_READ"), new System.Xml.Linq.XAttribute("rowStatus", "RAW"), new System.Xml.Linq.XAttribute("c", "0"), new System.Xml.Linq.XAttribute("r", "1"), new System.Xml.Linq.XAttribute("u", "1"), new System.Xml.Linq.XAttribute("d", "1")))))
            {
                Tap(s, Row(s, Resource.Id.equipment_list_recyclerView, 0));
                Shows(s, Resource.Id.no_records_textview, "No Records available");
                Assert.False(s.Host.FindView(Resource.Id.fab1).Enabled);
            }
        }

        // ---- navigation date ----

        [Fact]
        public void TheNavigationDateStaysWithinTheChangeIntervalAndCarriesToTheStopsScreens()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                // Picks a date 30 days back. The app clamps it to the earliest allowed date, 14
                // days back, and shows that in the toolbar.
                PickDate(s, Resource.Id.support_toolbar, DateTime.Today.AddDays(-30));
                var earliest = DateTime.Today.AddDays(-14);
                Shows(s, Resource.Id.txt_toolbar_title_2, Date(earliest));

                Tap(s, Row(s, Resource.Id.stops_recycler_view, 0));
                // The clamped date carries over to the stop's screens.
                Shows(s, Resource.Id.toolbar_subtitle, Date(earliest));
                PickDate(s, Resource.Id.my_toolbar, DateTime.Today.AddDays(5));
                // Five days ahead is clamped to the latest allowed date, tomorrow (today + 1).
                Shows(s, Resource.Id.toolbar_subtitle, Date(DateTime.Today.AddDays(1)));
            }
        }

        // ---- switch route ----

        static void Drawer(LicensedSession s, int item)
        {
            // The navigation drawer must open before one of its items can be selected.
            Assert.True(s.Host.OpenDrawer());
            Assert.True(s.Host.SelectNavigationItem(item));
            Assert.True(s.Host.WaitForIdle());
        }

        [Fact]
        public void SwitchingRouteShowsTheOtherRoutesStopsAfterTheUnsavedChangesPrompt()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                Drawer(s, Resource.Id.nav_switch_route);
                Shows(s, Resource.Id.title1, "Switch Route");
                // The count excludes the current route, while the list below shows both routes.
                Shows(s, Resource.Id.txt_number_routes, "You have access to 1 other route");
                ShowsRows(s, Resource.Id.recyclerview_routes, Resource.Id.RouteName, "North route", "South route");

                Tap(s, Row(s, Resource.Id.recyclerview_routes, 1));
                Assert.Contains("The unsaved changes will be lost", s.Host.DescribeScreen());
                // Answering No to the unsaved-changes prompt lets the switch go ahead.
                Press(s, "No");

                Shows(s, Resource.Id.txt_toolbar_title_1, "My Stops");
                ShowsRows(s, Resource.Id.stops_recycler_view, Resource.Id.tvTitle, "South battery");
                // The newly chosen route is remembered in the settings.
                Assert.Equal("R-SOUTH", s.Settings.LastSelectedRouteId);

                // The new route's stops were downloaded as after a login: the stop opens with its equipment.
                Tap(s, Row(s, Resource.Id.stops_recycler_view, 0));
                Shows(s, Resource.Id.toolbar_title, "South battery");
                // Distinct collapses the several screen rows of each equipment before the order is
                // compared.
                Assert.True(s.Host.WaitUntil(() => RowTexts(s, Resource.Id.equipment_list_recyclerView, Resource.Id.equipment_list_title).Distinct().SequenceEqual(new[] { "Oil meter 401", "Tank 501" })));
            }
        }

        [Fact]
        public void ARoutePickedOfflineIsNotAppliedAndTheCurrentRouteKeepsWorking()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                Drawer(s, Resource.Id.nav_switch_route);
                // The route row is fetched while online, so the list is already drawn when the
                // connection drops.
                var south = Row(s, Resource.Id.recyclerview_routes, 1);
                s.Host.IsConnected = false;

                Tap(s, south);
                Press(s, "OK");
                Press(s, "No");
                // The prompts lead to the offline refusal instead of the switch.
                Assert.Contains("You are offline. Please be online and connect to network to Route Selection.", s.Host.DescribeScreen());
                Press(s, "OK");
                // The device back key leaves the route list.
                s.Host.PressBack();
                Assert.True(s.Host.WaitForIdle());

                // The route id is unchanged, and the North route's stops still list and open.
                Assert.Equal("R-NORTH", s.Settings.LastSelectedRouteId);
                ShowsRows(s, Resource.Id.stops_recycler_view, Resource.Id.tvTitle, "North pad 1", "North pad 2");
                Tap(s, Row(s, Resource.Id.stops_recycler_view, 0));
                Shows(s, Resource.Id.toolbar_title, "North pad 1");
                Assert.True(s.Host.WaitUntil(() => RowTexts(s, Resource.Id.equipment_list_recyclerView, Resource.Id.equipment_list_title).Distinct().SequenceEqual(new[] { "Well 101", "Compressor 201" })));
            }
        }

        // ---- refresh ----

        [Fact]
        public void RefreshReloadsTheRouteItsStopsAndTheirData()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                // The route gets a third stop on the server.
                s.App.Server.Store.Links.Add(new StoreLink { Type = "route_item", From = "R-NORTH", To = "S-S1", Order = 3 });

                Tap(s, Resource.Id.refresh);
                Assert.Contains("The unsaved changes will be lost", s.Host.DescribeScreen());
                Press(s, "No");

                // After the refresh the new stop appears last, and it opens with its equipment
                // already downloaded.
                ShowsRows(s, Resource.Id.stops_recycler_view, Resource.Id.tvTitle, "North pad 1", "North pad 2", "South battery");
                Tap(s, Row(s, Resource.Id.stops_recycler_view, 2));
                Shows(s, Resource.Id.toolbar_title, "South battery");
                Assert.True(s.Host.WaitUntil(() => RowTexts(s, Resource.Id.equipment_list_recyclerView, Resource.Id.equipment_list_title).Distinct().SequenceEqual(new[] { "Oil meter 401", "Tank 501" })));
            }
        }

        // ---- proximity filter ----

        [Fact]
        public void TheProximityFilterKeepsTheStopsCloserThanTheChosenDistance()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                s.Host.LocationEnabled = true;
                s.Host.SetLocation(31.9690, -102.0771); // beside North pad 1, about 3 km from North pad 2
                Assert.True(s.Host.SelectOptionsMenuItem(Resource.Id.filter));
                Assert.True(s.Host.WaitForIdle());
                // The first tap goes to the location permission request, and the second tap checks
                // the box.
                Tap(s, Resource.Id.chk_proximity); // the app asks for the location permission first
                Tap(s, Resource.Id.chk_proximity);
                // A seek bar progress of 1000 shows as 0.62mi. At that distance North pad 1 is
                // inside the range and North pad 2, about 3 km away, is outside it.
                s.Host.SetProgress(Resource.Id.seekBar, 1000);
                Shows(s, Resource.Id.valueLabel, "0.62mi");
                Tap(s, Resource.Id.filter_apply_btn);

                // The asterisk in the title marks an active filter.
                Shows(s, Resource.Id.txt_toolbar_title_1, "My Stops*");
                ShowsRows(s, Resource.Id.stops_recycler_view, Resource.Id.tvTitle, "North pad 1");

                Assert.True(s.Host.SelectOptionsMenuItem(Resource.Id.filter));
                Assert.True(s.Host.WaitForIdle());
                // Clearing the filter drops the asterisk and brings back every stop.
                Tap(s, Resource.Id.filter_clearall_jobs);
                Shows(s, Resource.Id.txt_toolbar_title_1, "My Stops");
                ShowsRows(s, Resource.Id.stops_recycler_view, Resource.Id.tvTitle, "North pad 1", "North pad 2");
            }
        }

        [Fact]
        public void AFilteredStopShowsItsOwnDownloadState()
        {
            using (var s = new LicensedSession(open: false))
            {
                // The second stop left the route on the server: its data can no longer be downloaded.
                s.App.Server.Store.Links.RemoveAll(l => l.Type == "route_item" && l.To == "S-N2");
                s.OpenMain();
                Back(s);
                s.Host.LocationEnabled = true;
                s.Host.SetLocation(31.9871, -102.0533); // at North pad 2, about 3 km from North pad 1
                Assert.True(s.Host.SelectOptionsMenuItem(Resource.Id.filter));
                Assert.True(s.Host.WaitForIdle());
                Tap(s, Resource.Id.chk_proximity);
                Tap(s, Resource.Id.chk_proximity);
                s.Host.SetProgress(Resource.Id.seekBar, 1000);
                Tap(s, Resource.Id.filter_apply_btn);

                // Only North pad 2 passes the filter from its own location.
                ShowsRows(s, Resource.Id.stops_recycler_view, Resource.Id.tvTitle, "North pad 2");
                var title = Rows(s, Resource.Id.stops_recycler_view)[0].FindViewById<TextView>(Resource.Id.tvTitle);
                s.Host.WaitUntil(() => TextColor(title) == Color.Red, TimeSpan.FromSeconds(10));
                // The filtered list keeps the stop's failed-download colour rather than redrawing
                // it as normal.
                Assert.Equal(Color.Red, s.Host.RunOnUi(() => TextColor(title)));
            }
        }

        // ---- search ----

        [Fact]
        public void SearchFindsStopsAndEquipmentAndOpensTheFoundOne()
        {
            using (var s = new LicensedSession())
            {
                Assert.True(s.Host.SelectOptionsMenuItem(Resource.Id.search_equipments_action));
                Assert.True(s.Host.WaitForIdle());
                Assert.IsType<SearchActivity>(s.Host.CurrentActivity);
                ShowsRows(s, Resource.Id.rv_searchList, Resource.Id.Title, "North pad 1", "North pad 2");
                // Matching ignores case, since "PAD 2" finds "North pad 2".
                s.Host.TypeText(Resource.Id.searchView, "PAD 2");
                Assert.True(s.Host.WaitForIdle());
                ShowsRows(s, Resource.Id.rv_searchList, Resource.Id.Title, "North pad 2");
                Tap(s, Row(s, Resource.Id.rv_searchList, 0));
                Assert.IsType<MainActivity>(s.Host.CurrentActivity);
                Shows(s, Resource.Id.toolbar_title, "North pad 2");

                // Back from the opened stop returns to the search screen.
                Back(s);
                Assert.IsType<SearchActivity>(s.Host.CurrentActivity);
                // Tab 1 searches equipment. Picking Compressor 201 opens its stop, North pad 1.
                s.Host.SelectTab(Resource.Id.SearchTabs, 1);
                s.Host.TypeText(Resource.Id.searchView, "comp");
                Assert.True(s.Host.WaitForIdle());
                ShowsRows(s, Resource.Id.rv_searchList, Resource.Id.Title, "Compressor 201");
                Tap(s, Row(s, Resource.Id.rv_searchList, 0));
                Shows(s, Resource.Id.toolbar_title, "North pad 1");
                Assert.True(s.Host.WaitUntil(() => RowTexts(s, Resource.Id.equipment_list_recyclerView, Resource.Id.equipment_list_title).Distinct().SequenceEqual(new[] { "Well 101", "Compressor 201" })));
            }
        }

        [Fact]
        public void ClearingTheSearchPutsEveryRowBackOnTheUiThread()
        {
            using (var s = new LicensedSession())
            {
                Assert.True(s.Host.SelectOptionsMenuItem(Resource.Id.search_equipments_action));
                Assert.True(s.Host.WaitForIdle());
                s.Host.TypeText(Resource.Id.searchView, "PAD 2");
                Assert.True(s.Host.WaitForIdle());
                ShowsRows(s, Resource.Id.rv_searchList, Resource.Id.Title, "North pad 2");

                // The filter runs on a worker thread; the list the view counts stays as it is
                // while the UI thread is busy.
                var counts = s.Host.RunOnUi(() =>
                {
                    // Reads the first page's list and its private _adapter field by reflection, so
                    // the count can be taken while the UI thread is held.
                    var list = s.Host.FindView<ViewGroup>(Resource.Id.searchPager).GetChildAt(0).FindViewById<RecyclerView>(Resource.Id.rv_searchList);
                    var adapter = (RecyclerView.Adapter)typeof(RecyclerView).GetField("_adapter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
                    s.Host.TypeText(Resource.Id.searchView, "");
                    var before = adapter.ItemCount;
                    var end = DateTime.UtcNow + TimeSpan.FromSeconds(2);
                    while (adapter.ItemCount == before && DateTime.UtcNow < end) System.Threading.Thread.Sleep(10);
                    return new[] { before, adapter.ItemCount };
                });
                // Both counts are 1: the one filtered row stayed while the UI thread was busy.
                Assert.Equal(new[] { 1, 1 }, counts);
                Assert.True(s.Host.WaitForIdle());
                // Once the UI thread is released the cleared filter applies, and both stops
                // return.
                ShowsRows(s, Resource.Id.rv_searchList, Resource.Id.Title, "North pad 1", "North pad 2");
            }
        }

        // ---- map ----

        [Fact]
        public void TheMapHasAMarkerPerLocatedStopAndAMarkersWindowOpensTheStop()
        {
            using (var s = new LicensedSession())
            {
                Assert.True(s.Host.SelectOptionsMenuItem(Resource.Id.mapview_action));
                Assert.True(s.Host.WaitForIdle());

                Shows(s, Resource.Id.title1, "North route");
                var markers = s.Host.MapMarkers;
                // There is one marker per located stop, in route order.
                Assert.Equal(new[] { "North pad 1", "North pad 2" }, markers.Select(m => m.Title));
                Assert.Equal(new[] { 31.9686, -102.0779 }, new[] { markers[0].Position.Latitude, markers[0].Position.Longitude });

                // The toolbar search suggests the stops by name; picking one centres the map on it.
                s.Host.TypeInMenuSearch(Resource.Id.action_search, "pad 2");
                Assert.True(s.Host.ClickMenuSearchSuggestion(Resource.Id.action_search, 0));
                // Picking the suggestion for pad 2 moves the camera to North pad 2's latitude.
                Assert.Contains("camera lat/lng: (31.9870", s.Host.MapState);

                s.Host.ClickMarkerInfoWindow(markers[1]);
                Assert.True(s.Host.WaitForIdle());
                Shows(s, Resource.Id.toolbar_title, "North pad 2");
                // Opening the stop from the marker's info window also records it as the last
                // selected stop.
                Assert.Equal("S-N2", s.Settings.LastSelectedStopId);
            }
        }

        // ---- settings ----

        [Fact]
        public void TheDefaultNavigationDateSettingDecidesTheDateOfTheNextLogin()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                Drawer(s, Resource.Id.nav_settings);
                Assert.IsType<SettingsActivity>(s.Host.CurrentActivity);
                // List item 1 of the default date setting is the choice that gives yesterday on
                // the next login.
                Assert.True(s.Host.ClickListItem(Resource.Id.settingsDefaultDateList, 1));
                Assert.True(s.Host.WaitForIdle());
                s.Host.PressBack();
                Assert.True(s.Host.WaitForIdle());

                // Sign out and log in again (offline): the navigation date is now yesterday.
                Drawer(s, Resource.Id.nav_signout);
                Press(s, "OK");
                // The offline login reuses the session's own user.
                s.App.LogInOffline();
                Assert.IsType<MainActivity>(s.Host.CurrentActivity);
                Shows(s, Resource.Id.toolbar_subtitle, Date(DateTime.Today.AddDays(-1)));
            }
        }

        // ---- help, FAQ and about ----

        [Fact]
        public void HelpShowsTheAppAndItsVersionAndOpensTheFaqPage()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                Drawer(s, Resource.Id.nav_aboutandhelp);
                Assert.IsType<HelpActivity>(s.Host.CurrentActivity);
                Shows(s, Resource.Id.txtVersionDetails, "Avocet Mobile (1)");

                Assert.True(s.Host.ClickListItem(Resource.Id.helpMenuList, 0));
                Assert.True(s.Host.WaitForIdle());
                Assert.IsType<FaqWebViewActivity>(s.Host.CurrentActivity);
                Shows(s, Resource.Id.title_1, "FAQ & Support");
                // The FAQ page's HTML escapes the ampersand in its title.
                Assert.Contains("<title>FAQ &amp; Support</title>", s.Host.WebViewHtml(Resource.Id.faqWebView));
            }
        }

        [Fact]
        public void AboutShowsTheAppNameVersionBuildAndCopyright()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                Drawer(s, Resource.Id.nav_aboutandhelp);
                Assert.True(s.Host.ClickListItem(Resource.Id.helpMenuList, 1));
                Assert.True(s.Host.WaitForIdle());

                Assert.IsType<AboutActivity>(s.Host.CurrentActivity);
                var html = s.Host.WebViewHtml(Resource.Id.webView1);
                Assert.Contains("<b>Avocet Mobile</b>", html);
                Assert.Contains("Version: 1.0", html);
                Assert.Contains("Build: 1", html);
                Assert.Contains("Copyright © " + DateTime.Now.Year, html);
            }
        }

        // ---- reports ----

        [Fact]
        public void ReportsOpensTheReportUrlOfTheConfigInTheBrowser()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                Drawer(s, Resource.Id.nav_reports);

                // The reports item launches exactly one outside ActionView intent, carrying the
                // report address from the configuration.
                var intent = s.Host.OutsideIntents.Single();
                Assert.Equal(Android.Content.Intent.ActionView, intent.Action);
                Assert.Equal("https://reports.example.com/ReportServer/Field/Daily", intent.Data.ToString());
            }
        }

        // ---- sign out ----

        [Fact]
        public void SignOutReturnsToLoginAndKeepsTheQueuedSaves()
        {
            var yesterday = DateTime.Today.AddDays(-1);
            using (var s = new LicensedSession(server: store => ServerReading(store, yesterday)))
            {
                // A reading saved without network waits in the queue.
                var entry = new DataEntryDriver(s);
                s.Host.IsConnected = false;
                // The record list moves to yesterday, where the server's reading is, so row 0
                // below is that record.
                PickDate(s, Resource.Id.my_toolbar, yesterday);
                Tap(s, Row(s, Resource.Id.equipment_list_recyclerView, 0));
                Tap(s, Row(s, Resource.Id.recyclerView, 0));
                entry.Type("Tubing press", "151");
                entry.Save();
                // The status indicator counts one queued save while offline.
                Shows(s, Resource.Id.network_status_indicator, "Offline (1)");

                Back(s);
                Back(s);
                // Three Backs leave the reading, the record list and the stop, returning to My
                // Stops where the drawer's sign-out is used.
                Back(s);
                Drawer(s, Resource.Id.nav_signout);
                Assert.Contains("Are you sure you want to Sign Out?", s.Host.DescribeScreen());
                Press(s, "OK");

                Assert.IsType<LoginActivity>(s.Host.CurrentActivity);
                s.App.LogInOffline();
                // The queued save is still counted after signing out and back in.
                Shows(s, Resource.Id.network_status_indicator, "Offline (1)");
            }
        }

        // ---- the rules and error paths these jobs rest on ----

        [Fact]
        public void OfflineAStopWhoseDataIsNotOnTheDeviceDoesNotOpen()
        {
            using (var s = new LicensedSession(open: false))
            {
                s.App.Server.Store.Links.RemoveAll(l => l.Type == "route_item" && l.To == "S-N2");
                s.OpenMain();
                Back(s);
                var stop2 = Row(s, Resource.Id.stops_recycler_view, 1);
                // The test waits for the stop to show its failed download before going offline.
                Assert.True(s.Host.WaitUntil(() => TextColor(stop2.FindViewById<TextView>(Resource.Id.tvTitle)) == Color.Red));
                s.Host.IsConnected = false;

                Tap(s, stop2);

                Assert.Contains("Not able to load data successfully for this equipment", s.Host.DescribeScreen());
                Press(s, "OK");
                Shows(s, Resource.Id.txt_toolbar_title_1, "My Stops");
                // The last selected stop remains the first one, since the failed stop never
                // opened.
                Assert.Equal("S-N1", s.Settings.LastSelectedStopId);
            }
        }

        [Fact]
        public void OfflineTheJobsThatNeedTheServerAreRefused()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                s.Host.IsConnected = false;

                Drawer(s, Resource.Id.nav_switch_route);
                Assert.Contains("You are offline. Please be online and connect to network to Route Selection.", s.Host.DescribeScreen());
                Press(s, "OK");
                Tap(s, Resource.Id.refresh);
                Assert.Contains("You are offline. Please be online and connect to network to Refresh.", s.Host.DescribeScreen());
                Press(s, "OK");
                Drawer(s, Resource.Id.nav_reports);
                Assert.Contains("You are offline. Please be online and connect to network to Launch Report.", s.Host.DescribeScreen());
                Press(s, "OK");

                ShowsRows(s, Resource.Id.stops_recycler_view, Resource.Id.tvTitle, "North pad 1", "North pad 2");
                // No report intent left the app, and the stop list is unchanged.
                Assert.Empty(s.Host.OutsideIntents);
            }
        }

        [Fact]
        public void ARouteGoneFromTheServerLeadsToRouteSelection()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                // FIELD1 now has only R-SOUTH, so the current R-NORTH is gone from the server.
                s.App.Server.Store.FindUser("FIELD1").Routes = new[] { "R-SOUTH" };

                Tap(s, Resource.Id.refresh);
                Press(s, "No");

                Assert.Contains("Current Route is either unavailable or removed from the server", s.Host.DescribeScreen());
                Press(s, "OK");
                // After the message, route selection lists only the routes the user still has.
                ShowsRows(s, Resource.Id.recyclerview_routes, Resource.Id.RouteName, "South route");
            }
        }

        [Fact]
        public void WithNoRoutesLeftRouteSelectionSaysSoAndForgetsTheRoute()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                s.App.Server.Store.FindUser("FIELD1").Routes = new string[0];

                Drawer(s, Resource.Id.nav_switch_route);

                Assert.Contains("No routes defined", s.Host.DescribeScreen());
                Press(s, "OK");
                Shows(s, Resource.Id.txt_no_routes, "No Routes Available");
                // With no routes left, the remembered route id is cleared.
                Assert.True(string.IsNullOrEmpty(s.Settings.LastSelectedRouteId));
            }
        }

        [Fact]
        public void WithoutALocationFixTheProximityFilterStaysOff()
        {
            using (var s = new LicensedSession())
            {
                Back(s);
                // Location is on but no position was set, so the device has no fix to filter by.
                s.Host.LocationEnabled = true;
                Assert.True(s.Host.SelectOptionsMenuItem(Resource.Id.filter));
                Assert.True(s.Host.WaitForIdle());
                Tap(s, Resource.Id.chk_proximity); // the app asks for the location permission first
                Tap(s, Resource.Id.chk_proximity);

                Assert.Contains("Error while fetching device location!", s.Host.DescribeScreen());
                Press(s, "OK");
                // The failed fetch leaves the proximity box unchecked.
                Assert.False(s.Host.FindView<CheckBox>(Resource.Id.chk_proximity).Checked);
            }
        }
    }
}
