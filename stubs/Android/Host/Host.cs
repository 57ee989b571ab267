// Plain stand-in for the Android host: it does the device's part of starting an app. Configured with
// the app assembly, its generated Resource class, its Resources folders, its Assets folder and a data
// folder, it starts the launcher activity on the stand-in's UI thread and lets a caller (the start
// example, tests) see the screen and act as the user would. Renders nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;

namespace AndroidStandIn
{
    /// <summary>Which button of a dialog to press.</summary>
    public enum DialogButton
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3,
    }

    /// <summary>Raised by <see cref="Host.WaitForIdle"/> when the app threw on the UI thread (a crash on a device).</summary>
    public sealed class AppCrashException : AggregateException
    {
        internal AppCrashException(IEnumerable<Exception> errors) : base("The app threw on the UI thread.", errors) { }
    }

    public sealed class Host : IDisposable
    {
        static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(60);

        /// <param name="appAssembly">The app assembly (holds the activities and the launcher).</param>
        /// <param name="resourceType">The app's generated Resource class (null: the class named Resource in the app assembly).</param>
        /// <param name="resourceDirectories">The Resources folders (layout, menu, values), the app's first.</param>
        /// <param name="assetsDirectory">The Assets folder.</param>
        /// <param name="dataDirectory">The app's private data folder (preferences, files); made when missing.</param>
        public Host(Assembly appAssembly, Type resourceType, IEnumerable<string> resourceDirectories, string assetsDirectory, string dataDirectory)
        {
            AppAssembly = appAssembly ?? throw new ArgumentNullException(nameof(appAssembly));
            ResourceType = resourceType ?? appAssembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            ResourceDirectories = (resourceDirectories ?? Enumerable.Empty<string>()).ToList();
            AssetsDirectory = assetsDirectory;
            DataDirectory = Path.GetFullPath(dataDirectory ?? throw new ArgumentNullException(nameof(dataDirectory)));
        }

        public static Host Current { get; private set; }

        public Assembly AppAssembly { get; }

        public Type ResourceType { get; }

        public IReadOnlyList<string> ResourceDirectories { get; }

        public string AssetsDirectory { get; }

        public string DataDirectory { get; }

        /// <summary>AndroidManifest.xml of the app: package name, version and label (optional).</summary>
        public string ManifestPath { get; set; }

        /// <summary>The device's language and country (default en-US).</summary>
        public string DeviceLocale { get; set; } = "en-US";

        /// <summary>
        /// As on the device, the app's own folders are inside its data folder: HOME, XDG_CONFIG_HOME and
        /// XDG_DATA_HOME point at DATA/files, so ApplicationData is DATA/files and Personal DATA/files/Documents.
        /// </summary>
        public bool MapUserFoldersToDataDirectory { get; set; } = true;

        /// <summary>Sets up the device for the app and starts its launcher activity (MainLauncher = true).</summary>
        public void Start()
        {
            if (Current != null) throw new InvalidOperationException("A stand-in host already runs in this process.");
            Current = this;
            Directory.CreateDirectory(DataDirectory);
            AppConfig.AppAssembly = AppAssembly;
            AppConfig.DataDirectory = DataDirectory;
            AppConfig.AssetsDirectory = AssetsDirectory;
            AppConfig.DeviceCulture = new CultureInfo(DeviceLocale);
            Android.Content.Res.Resources.System.Configuration.Locale = new Java.Util.Locale(AppConfig.DeviceCulture);
            AppConfig.PackageName = AppAssembly.GetName().Name.ToLowerInvariant();
            AppConfig.Label = AppAssembly.GetName().Name;
            ResourceTable.Load(ResourceType, ResourceDirectories);
            if (ManifestPath != null && File.Exists(ManifestPath)) ReadManifest(ManifestPath);
            if (MapUserFoldersToDataDirectory)
            {
                string files = Path.Combine(DataDirectory, "files");
                Directory.CreateDirectory(Path.Combine(files, "Documents"));
                Environment.SetEnvironmentVariable("HOME", files);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", files);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", files);
            }
            UiThread.EnsureStarted();
            var launcher = AppAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No activity with [Activity(MainLauncher = true)] in " + AppAssembly.GetName().Name);
            var intent = new Intent(Application.Context, launcher) { Action = Intent.ActionMain };
            intent.AddCategory(Intent.CategoryLauncher);
            ActivityManager.StartActivity(Application.Context, intent);
        }

        /// <summary>
        /// Ends the app as the device does when its task is removed: every activity is paused, stopped
        /// and destroyed; dialogs, maps, listeners and the device state are reset, so another host can
        /// start (a test's fresh app). Files in the data folder stay.
        /// </summary>
        public void Stop()
        {
            if (Current != this) return;
            try
            {
                WaitForIdle(TimeSpan.FromSeconds(5));
            }
            finally
            {
                UiThread.Send(ActivityManager.Reset);
                UiThread.WaitForIdle(TimeSpan.FromSeconds(5), () => true);
                UiThread.ForgetOperations();
                UiThread.TakeCrashes();
                DialogRegistry.Clear();
                MapRegistry.Clear();
                DeviceState.Reset();
                SharedPreferencesFile.ForgetAll();
                lock (LayoutBuilder.Warnings) LayoutBuilder.Warnings.Clear();
                Current = null;
            }
        }

        public void Dispose() => Stop();

        static void ReadManifest(string path)
        {
            var root = XDocument.Load(path).Root;
            var android = ResourceTable.AndroidNs;
            AppConfig.PackageName = (string)root.Attribute("package") ?? AppConfig.PackageName;
            if (int.TryParse((string)root.Attribute(android + "versionCode"), out int code)) AppConfig.VersionCode = code;
            AppConfig.VersionName = (string)root.Attribute(android + "versionName") ?? AppConfig.VersionName;
            string label = (string)root.Element("application")?.Attribute(android + "label");
            if (label != null) AppConfig.Label = ResourceTable.ResolveText(label);
        }

        // ---------------- what is on the screen ----------------

        /// <summary>The activity in front (null before the first one started).</summary>
        public Activity CurrentActivity => ActivityManager.Top;

        /// <summary>The activity stack, bottom first.</summary>
        public IReadOnlyList<Activity> Activities => ActivityManager.Activities;

        /// <summary>True after the app sent itself to the home screen.</summary>
        public bool IsInBackground => ActivityManager.InBackground;

        /// <summary>Intents for things outside the app (home screen, browser, store), oldest first.</summary>
        public IReadOnlyList<Intent> OutsideIntents => ActivityManager.OutsideIntents;

        /// <summary>Dialogs showing over the current activity, oldest first.</summary>
        public IReadOnlyList<Dialog> Dialogs
        {
            get
            {
                var top = ActivityManager.Top;
                return DialogRegistry.All.Where(d => d.OwnerActivity == null || d.OwnerActivity == top).ToList();
            }
        }

        /// <summary>The dialog in front, if any.</summary>
        public Dialog CurrentDialog => Dialogs.LastOrDefault();

        /// <summary>Layout problems met while inflating (unknown view classes stood in for by plain views).</summary>
        public IReadOnlyList<string> Warnings
        {
            get { lock (LayoutBuilder.Warnings) return LayoutBuilder.Warnings.Distinct().ToList(); }
        }

        /// <summary>The resource name of an id (e.g. "server_config_url").</summary>
        public string IdName(int id) => ResourceTable.IdName(id);

        /// <summary>A view by id: in the dialog in front first, then in the current activity.</summary>
        public T FindView<T>(int id) where T : View => RunOnUi(() =>
        {
            foreach (var d in Enumerable.Reverse(Dialogs))
            {
                var v = d.Decor.FindViewById<T>(id);
                if (v != null) return v;
            }
            return CurrentActivity?.FindViewById<T>(id);
        });

        public View FindView(int id) => FindView<View>(id);

        View Require(int id)
            => FindView<View>(id) ?? throw new InvalidOperationException("No view " + (IdName(id) ?? id.ToString()) + " on the screen.");

        // ---------------- acting as the user ----------------

        /// <summary>Taps a view. False when the tap does nothing (view not shown or disabled).</summary>
        public bool Click(int id) => Click(Require(id));

        public bool Click(View view) => RunOnUi(() => view.IsShown && view.PerformTap());

        /// <summary>Types into a text field (it takes the focus; its text becomes <paramref name="text"/>), or into a search view.</summary>
        public void TypeText(int id, string text) => TypeText(Require(id), text);

        public void TypeText(View view, string text) => RunOnUi(() =>
        {
            if (!view.IsShown) throw new InvalidOperationException("The field is not on the screen.");
            if (view is SearchView search)
            {
                search.SetQuery(text, false);
                return;
            }
            if (!(view is TextView field)) throw new InvalidOperationException("Not a text field: " + view.GetType().Name);
            if (!field.Enabled) throw new InvalidOperationException("The field is disabled.");
            field.RequestFocusInternal();
            field.Text = text;
        });

        /// <summary>Presses the keyboard's action key (Done, Next...) in a text field; true when the app handled it.</summary>
        public bool PressImeAction(int id, ImeAction action) => RunOnUi(() => ((TextView)Require(id)).PerformEditorAction(action));

        /// <summary>Submits the query typed into a search view.</summary>
        public void SubmitQuery(int id) => RunOnUi(() =>
        {
            var search = (SearchView)Require(id);
            search.SetQuery(search.Query, true);
        });

        /// <summary>Picks a row of a spinner.</summary>
        public void SelectSpinnerItem(int id, int position) => RunOnUi(() => ((Spinner)Require(id)).SetSelection(position));

        /// <summary>Taps a row of a list view.</summary>
        public bool ClickListItem(int id, int position) => RunOnUi(() => ((AdapterView)Require(id)).PerformItemClick(position));

        /// <summary>Drags a seek bar to a value.</summary>
        public void SetProgress(int id, int progress) => RunOnUi(() => ((ProgressBar)Require(id)).SetProgressInternal(progress, true));

        /// <summary>Taps a tab of a tab layout.</summary>
        public void SelectTab(int id, int index) => RunOnUi(() => ((TabLayout)Require(id)).SelectInternal(index));

        /// <summary>Presses a button of the dialog in front, by its text (case-insensitive).</summary>
        public void PressDialogButton(string text) => RunOnUi(() =>
        {
            var dialog = FrontAlert();
            var button = dialog.Buttons.FirstOrDefault(b => string.Equals(b.Value.Text, text, StringComparison.OrdinalIgnoreCase));
            if (button.Value.Text == null)
                throw new InvalidOperationException("No button \"" + text + "\"; the dialog has " + string.Join(", ", dialog.Buttons.Values.Select(b => "\"" + b.Text + "\"")));
            dialog.PressButton(button.Key);
        });

        public void PressDialogButton(DialogButton which) => RunOnUi(() => FrontAlert().PressButton((int)which));

        /// <summary>Picks an item of the list in the dialog in front.</summary>
        public void ChooseDialogItem(int index) => RunOnUi(() => FrontAlert().ChooseItem(index));

        /// <summary>Sets the date of the date picker dialog in front (month 1-12); press its OK button next.</summary>
        public void SetDialogDate(int year, int month, int day) => RunOnUi(() =>
        {
            var picker = FrontAlert() as DatePickerDialog ?? throw new InvalidOperationException("No date picker in front.");
            picker.DatePicker.SetDateInternal(year, month - 1, day);
        });

        /// <summary>Sets the time of the time picker dialog in front; press its OK button next.</summary>
        public void SetDialogTime(int hour, int minute) => RunOnUi(() =>
        {
            var picker = FrontAlert() as TimePickerDialog ?? throw new InvalidOperationException("No time picker in front.");
            picker.Picker.Hour = hour;
            picker.Picker.Minute = minute;
        });

        AlertDialog FrontAlert()
            => Dialogs.OfType<AlertDialog>().LastOrDefault(d => !(d is ProgressDialog) || d.Buttons.Count > 0)
               ?? throw new InvalidOperationException("No dialog with buttons is showing.");

        /// <summary>Picks an item of the current activity's options menu (toolbar). False when it is hidden or disabled.</summary>
        public bool SelectOptionsMenuItem(int id) => RunOnUi(() =>
        {
            var item = OptionsMenuItem(id);
            if (!item.IsVisible || !item.IsEnabled) return false;
            CurrentActivity.SelectOptionsItem(item);
            return true;
        });

        /// <summary>An item of the current activity's options menu (built first if it has not been).</summary>
        StandInMenuItem OptionsMenuItem(int id)
        {
            var activity = CurrentActivity ?? throw new InvalidOperationException("No activity.");
            if (activity.OptionsMenu == null) activity.BuildOptionsMenu();
            return activity.OptionsMenu.FindItemInternal(id)
                ?? throw new InvalidOperationException("No options menu item " + (IdName(id) ?? id.ToString()));
        }

        /// <summary>Expands the search view of an options menu item and types into it (the query changes as the user types).</summary>
        public void TypeInMenuSearch(int id, string text) => RunOnUi(() => MenuSearch(id).SetQuery(text, false));

        /// <summary>Taps a suggestion row under the search view of an options menu item.</summary>
        public bool ClickMenuSearchSuggestion(int id, int position) => RunOnUi(() => MenuSearch(id).SuggestionList.PerformItemClick(position));

        SearchView MenuSearch(int id)
        {
            var item = OptionsMenuItem(id);
            if (!item.IsVisible) throw new InvalidOperationException("The options menu item " + (IdName(id) ?? id.ToString()) + " is not shown.");
            return (SearchView)item.ActionView;
        }

        /// <summary>Taps an item of the navigation drawer. False when it is hidden or disabled.</summary>
        public bool SelectNavigationItem(int id) => RunOnUi(() =>
        {
            var nav = AllViews(CurrentActivity?.Decor).OfType<NavigationView>().FirstOrDefault(n => n.MenuInternal.FindItemInternal(id) != null)
                ?? throw new InvalidOperationException("No navigation view with item " + (IdName(id) ?? id.ToString()));
            return nav.SelectItem(id);
        });

        /// <summary>Opens the navigation drawer (swipe). False when it is locked closed or absent.</summary>
        public bool OpenDrawer() => RunOnUi(() =>
        {
            var drawer = AllViews(CurrentActivity?.Decor).OfType<DrawerLayout>().FirstOrDefault();
            return drawer != null && drawer.OpenDrawerInternal();
        });

        /// <summary>Taps the toolbar's navigation button (drawer button or back arrow).</summary>
        public bool PressToolbarNavigation() => RunOnUi(() =>
        {
            var activity = CurrentActivity as AppCompatActivity;
            if (activity == null) return false;
            var toggle = activity.DrawerToggle;
            if (toggle != null && toggle.DrawerIndicatorEnabled)
            {
                if (toggle.Drawer.Open) { toggle.Drawer.CloseDrawers(); return true; }
                return toggle.Drawer.OpenDrawerInternal();
            }
            if (toggle?.ToolbarNavigationClickListener != null)
            {
                toggle.ToolbarNavigationClickListener.OnClick(null);
                return true;
            }
            if (activity.SupportActionBar is ActionBar bar && bar.HomeAsUp)
            {
                activity.SelectOptionsItem(new StandInMenuItem(activity, Android.Resource.Id.Home));
                return true;
            }
            return false;
        });

        /// <summary>The back key: closes the dialog in front, else goes to the activity.</summary>
        public void PressBack() => RunOnUi(() =>
        {
            var dialog = CurrentDialog;
            if (dialog != null) dialog.OnBackPressed();
            else CurrentActivity?.OnBackPressed();
        });

        // ---------------- the device ----------------

        /// <summary>Whether the device has a network connection. Switching it raises the connectivity change.</summary>
        public bool IsConnected
        {
            get => DeviceState.Connected;
            set => DeviceState.SetConnected(value);
        }

        /// <summary>Whether the device's location (GPS) is switched on.</summary>
        public bool LocationEnabled
        {
            get => DeviceState.LocationEnabled;
            set => DeviceState.LocationEnabled = value;
        }

        /// <summary>What the user answers when the app asks for a permission (default: grant). A fresh install has none.</summary>
        public bool GrantPermissions
        {
            get => DeviceState.GrantPermissions;
            set => DeviceState.GrantPermissions = value;
        }

        /// <summary>A GPS fix: the last known location, given to the app's location listeners.</summary>
        public void SetLocation(double latitude, double longitude) => DeviceState.SetLocation(latitude, longitude);

        // ---------------- map and web view ----------------

        /// <summary>The markers on the map last handed to the app.</summary>
        public IReadOnlyList<Marker> MapMarkers => RunOnUi(() => MapRegistry.Latest?.Markers.ToList() ?? new List<Marker>());

        /// <summary>The map's type (GoogleMap.MapType...) and camera, as text.</summary>
        public string MapState => RunOnUi(() =>
        {
            var map = MapRegistry.Latest;
            return map == null ? null : string.Format(CultureInfo.InvariantCulture, "type {0}, camera {1} zoom {2:0.##}", map.MapType, map.Center, map.Zoom);
        });

        /// <summary>Taps the info window of a marker.</summary>
        public void ClickMarkerInfoWindow(Marker marker) => RunOnUi(() => MapRegistry.Latest.ClickInfoWindow(marker));

        /// <summary>The HTML a web view was given to show.</summary>
        public string WebViewHtml(int id) => RunOnUi(() => ((WebView)Require(id)).Html);

        // ---------------- UI thread ----------------

        /// <summary>Runs code on the UI thread and waits for it.</summary>
        public void RunOnUi(Action action) => UiThread.Send(action);

        public T RunOnUi<T>(Func<T> func) => UiThread.Send(func);

        /// <summary>
        /// Waits until the UI queue is empty and the app's pending work on it (async handlers, filters)
        /// has finished or waits for the user in a dialog. Throws <see cref="AppCrashException"/> when
        /// the app threw on the UI thread. False on timeout.
        /// </summary>
        public bool WaitForIdle(TimeSpan? timeout = null)
        {
            bool idle = UiThread.WaitForIdle(timeout ?? DefaultTimeout, () => DialogRegistry.WaitsForUser);
            var crashes = UiThread.TakeCrashes();
            if (crashes.Count > 0) throw new AppCrashException(crashes);
            return idle;
        }

        /// <summary>Waits (checking on the UI thread) until the condition holds. False on timeout.</summary>
        public bool WaitUntil(Func<bool> condition, TimeSpan? timeout = null)
        {
            var end = DateTime.UtcNow + (timeout ?? DefaultTimeout);
            while (true)
            {
                if (RunOnUi(condition)) return true;
                var crashes = UiThread.TakeCrashes();
                if (crashes.Count > 0) throw new AppCrashException(crashes);
                if (DateTime.UtcNow > end) return false;
                System.Threading.Thread.Sleep(20);
            }
        }

        // ---------------- description ----------------

        /// <summary>The current screen as text: the activity, its shown views with their text, hints and state, menus and dialogs.</summary>
        public string DescribeScreen() => RunOnUi(() =>
        {
            var sb = new StringBuilder();
            var activity = CurrentActivity;
            if (activity == null)
            {
                sb.AppendLine("No activity.");
                return sb.ToString();
            }
            if (IsInBackground) sb.AppendLine("(home screen; the app is in the background)");
            string label = activity.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
            sb.AppendLine("Activity: " + activity.GetType().FullName + (string.IsNullOrEmpty(label) ? "" : " \"" + label + "\""));
            foreach (var child in activity.Decor.ShownChildren) Describe(child, sb, 1);
            var menu = activity.OptionsMenu?.Items.Where(i => i.IsVisible).ToList();
            if (menu != null && menu.Count > 0)
                sb.AppendLine("  Options menu: " + string.Join(" | ", menu.Select(MenuText)));
            foreach (var dialog in Dialogs)
            {
                sb.AppendLine("Dialog: " + dialog.GetType().Name + (string.IsNullOrEmpty(dialog.Title) ? "" : " \"" + dialog.Title + "\""));
                foreach (var line in dialog.DescribeLines()) sb.AppendLine("  " + line);
                foreach (var child in dialog.Decor.ShownChildren) Describe(child, sb, 1);
            }
            return sb.ToString();
        });

        static string MenuText(StandInMenuItem i)
            => (i.Title ?? ResourceTable.IdName(i.ItemId) ?? "?") + (i.IsEnabled ? "" : " (disabled)") + (i.IsChecked ? " (checked)" : "");

        static void Describe(View v, StringBuilder sb, int depth)
        {
            if (v.Visibility != ViewStates.Visible) return;
            var (line, children) = Line(v);
            if (line != null) sb.Append(' ', depth * 2).AppendLine(line);
            if (v is NavigationView nav)
                foreach (var item in nav.MenuInternal.AllItems().Where(i => i.IsVisible))
                    sb.Append(' ', (depth + 1) * 2).AppendLine("item " + (ResourceTable.IdName(item.ItemId) ?? "") + ": " + MenuText(item));
            if (children && v is ViewGroup g)
                foreach (var c in g.ShownChildren.ToList()) Describe(c, sb, line != null ? depth + 1 : depth);
        }

        static (string Line, bool Children) Line(View v)
        {
            string id = ResourceTable.IdName(v.ViewId);
            string name = v.GetType().Name + (id == null ? "" : " " + id);
            string state = v.Enabled ? "" : " (disabled)";
            switch (v)
            {
                case CompoundButton b:
                    return (name + ": " + Quote(b.Text) + (b.Checked ? " [x]" : " [ ]") + state, false);
                case EditText e:
                    return (name + ": " + Quote(e.Text) + (string.IsNullOrEmpty(e.Hint) ? "" : " hint " + Quote(e.Hint)) + state, false);
                case TextView t:
                    if (string.IsNullOrEmpty(t.Text) && string.IsNullOrEmpty(t.Hint) && !(t is Button)) return (null, false);
                    return (name + ": " + Quote(t.Text) + (string.IsNullOrEmpty(t.Hint) ? "" : " hint " + Quote(t.Hint)) + state, false);
                case ImageView i when i.HasClickHandler || i.Clickable:
                    return (name + state, false);
                case Spinner s:
                    string selected = (s.GetChildAt(0) as TextView)?.Text ?? (s.GetChildAt(0) as ViewGroup)?.Children.OfType<TextView>().FirstOrDefault()?.Text;
                    return (name + ": " + Quote(selected) + " (" + (s.AdapterInternal?.Count ?? 0) + " items)" + state, false);
                case SearchView q:
                    return (name + ": query " + Quote(q.Query) + (string.IsNullOrEmpty(q.QueryHint) ? "" : " hint " + Quote(q.QueryHint)), q.SuggestionsAdapter != null);
                case WebView w:
                    return (name + ": " + (w.Html == null ? "(empty)" : w.Html.Length + " characters of HTML" + HtmlTitle(w.Html)), false);
                case ProgressBar p when p is SeekBar:
                    return (name + ": " + p.Progress + " of " + p.Min + ".." + p.Max + state, false);
                case TabLayout tabs:
                    return ("Tabs" + (id == null ? "" : " " + id) + ": " + string.Join(" ", Enumerable.Range(0, tabs.TabCount)
                        .Select(i => i == tabs.SelectedTabPosition ? "[" + tabs.GetTabAt(i).Text + "]" : tabs.GetTabAt(i).Text)), false);
                case Toolbar bar when !string.IsNullOrEmpty(bar.Subtitle):
                    return (name + ": subtitle " + Quote(bar.Subtitle), true);
                case AdapterView list when list.AdapterInternal != null:
                    return (name + " (" + list.AdapterInternal.Count + " rows)", true);
                default:
                    return (null, true);
            }
        }

        static string HtmlTitle(string html)
        {
            var m = Regex.Match(html, "<(title|h1)[^>]*>(.*?)</\\1>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return m.Success ? ", " + Quote(Regex.Replace(m.Groups[2].Value, "<[^>]+>", "").Trim()) : "";
        }

        static string Quote(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

        static IEnumerable<View> AllViews(View root)
        {
            if (root == null) yield break;
            yield return root;
            if (root is ViewGroup g)
                foreach (var c in g.Children.ToList())
                    foreach (var d in AllViews(c)) yield return d;
        }
    }
}
