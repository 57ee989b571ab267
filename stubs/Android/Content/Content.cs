// Plain stand-in for the Android platform API (Android.Content, Android.Content.PM,
// Android.Content.Res), written from the app's calls; it renders nothing. Contexts share the one
// app configured by the stand-in host (resources, assets, preferences in its data folder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Net;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using AndroidStandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";

        internal Context() { }

        public virtual void StartActivity(Intent intent) => ActivityManager.StartActivity(this, intent);

        public Resources Resources => Resources.Shared;

        public string PackageName => AppConfig.PackageName;

        public PackageManager PackageManager => PackageManager.Shared;

        public Context ApplicationContext => Application.Context;

        public AssetManager Assets => AssetManager.Shared;

        public ApplicationInfo ApplicationInfo => ApplicationInfo.Shared;

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService: return GetLayoutInflaterInternal();
                case ConnectivityService: return new ConnectivityManager();
                case InputMethodService: return new InputMethodManager();
                case LocationService: return LocationManager.Shared;
                default: return null;
            }
        }

        internal virtual LayoutInflater GetLayoutInflaterInternal() => new StandInLayoutInflater(this, null, null);

        public Drawable GetDrawable(int id) => Resources.GetDrawable(id);

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray(set as XmlAttributeSet, attrs);
    }

    public class ContextWrapper : Context
    {
        internal ContextWrapper() { }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        internal readonly Type Component;
        internal readonly HashSet<string> Categories = new HashSet<string>();
        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
        internal ActivityFlags Flags;
        public Android.Net.Uri Data { get; private set; }

        public Intent(Context packageContext, Type type) { Component = type; }

        public Intent(string action) { Action = action; }

        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public string Action { get; set; }

        public Intent AddCategory(string category) { Categories.Add(category); return this; }

        public bool HasCategory(string category) => Categories.Contains(category);

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }

        public Intent PutExtra(string name, bool value) { Extras[name] = value; return this; }

        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }

        public bool GetBooleanExtra(string name, bool defaultValue)
            => Extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;

        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var v) ? v as string : null;

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Categories.Count > 0) parts.Add("cat=[" + string.Join(",", Categories) + "]");
            if (Data != null) parts.Add("dat=" + Data);
            if (Component != null) parts.Add("cmp=" + Component.FullName);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public interface IDialogInterface : IJavaObject { }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        internal DialogClickEventArgs(int which) { Which = which; }

        /// <summary>
        /// Which is internal here, while on Android it is public, so app code cannot read which
        /// button was pressed.
        /// </summary>
        internal int Which { get; }
    }

    public interface ISharedPreferences : IJavaObject
    {
        string GetString(string key, string defValue);

        bool GetBoolean(string key, bool defValue);

        ICollection<string> GetStringSet(string key, ICollection<string> defValues);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);

        ISharedPreferencesEditor Clear();

        bool Commit();
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 0x80,
    }

    public class PackageInfo : Java.Lang.Object
    {
        internal PackageInfo() { }

        public int VersionCode { get; set; }

        public string VersionName { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        internal static readonly ApplicationInfo Shared = new ApplicationInfo();

        ApplicationInfo() { }

        public Java.Lang.ICharSequence LoadLabel(PackageManager pm) => new Java.Lang.String(AppConfig.Label);
    }

    public abstract class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Shared = new StandInPackageManager();

        internal PackageManager() { }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Another package name gives an InvalidOperationException here, unlike Android, which
            // throws PackageManager.NameNotFoundException, so a catch of that exception type does
            // not fire.
            if (packageName != AppConfig.PackageName)
                throw new InvalidOperationException("Package not installed: " + packageName);
            return new PackageInfo { VersionCode = AppConfig.VersionCode, VersionName = AppConfig.VersionName };
        }

        public Java.Lang.ICharSequence GetApplicationLabel(ApplicationInfo info) => new Java.Lang.String(AppConfig.Label);

        sealed class StandInPackageManager : PackageManager { }
    }
}

namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Shared = new AssetManager();

        AssetManager() { }

        public Stream Open(string fileName)
        {
            string dir = AppConfig.AssetsDirectory;
            string path = dir == null ? null : Path.Combine(dir, fileName.Replace('/', Path.DirectorySeparatorChar));
            // A missing asset throws IOException here, while Android throws FileNotFoundException,
            // a subclass of it.
            if (path == null || !File.Exists(path)) throw new Java.IO.IOException(fileName);
            return File.OpenRead(path);
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        internal readonly int[][] States;
        internal readonly int[] Colors;

        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }
    }

    public class Configuration : Java.Lang.Object
    {
        internal Configuration() { }

        public Java.Util.Locale Locale { get; set; }
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Shared = new Resources();
        readonly Configuration _configuration = new Configuration();

        Resources() { }

        /// <summary>
        /// Resources.System gives the app's own resources in this stub; on Android it holds only
        /// the system's resources, not the app's.
        /// </summary>
        public static Resources System => Shared;

        public Configuration Configuration
        {
            get
            {
                if (_configuration.Locale == null) _configuration.Locale = new Java.Util.Locale(AppConfig.DeviceCulture);
                return _configuration;
            }
        }

        public Android.Graphics.Color GetColor(int id) => ResourceTable.GetColor(id);

        public string GetString(int id) => ResourceTable.GetString(id);

        public Drawable GetDrawable(int id) => ResourceDrawable.Get(id);

        /// <summary>
        /// defPackage is ignored and name is looked up as a plain entry name of defType; Android
        /// also accepts a qualified name of the form package:type/entry.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
            => string.IsNullOrEmpty(name) ? 0 : ResourceTable.GetId(defType, name);
    }

    public class TypedArray : Java.Lang.Object
    {
        readonly XmlAttributeSet _set;
        readonly int[] _attrs;

        internal TypedArray(XmlAttributeSet set, int[] attrs)
        {
            _set = set;
            _attrs = attrs ?? new int[0];
        }

        public int GetDimensionPixelSize(int index, int defValue)
        {
            if (_set == null || index < 0 || index >= _attrs.Length) return defValue;
            string name = ResourceTable.AttributeName(_attrs[index]);
            return name == null ? defValue : ResourceTable.ParseDimension(_set.Get(name), defValue);
        }
    }
}
