// Plain stand-in for the Android platform API (Android.OS, Android.Preferences), written from the
// app's calls; it renders nothing. Handlers post to the stand-in's UI thread; shared preferences
// are kept in a file in the app's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using AndroidStandIn;

namespace Android.OS
{
    public interface IBinder : IJavaObject { }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        P = 28,
    }

    public class Build
    {
        Build() { }

        public class VERSION
        {
            VERSION() { }

            /// <summary>The stand-in device runs API level 28.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle() { }

        public bool ContainsKey(string key) => key != null && _values.ContainsKey(key);

        public void PutString(string key, string value) => _values[key] = value;

        public string GetString(string key) => key != null && _values.TryGetValue(key, out var v) ? v as string : null;
    }

    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper Main = new Looper();

        Looper() { }

        public static Looper MainLooper => Main;
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { }

        public bool Post(Action action)
        {
            UiThread.Post(action);
            return true;
        }
    }
}

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        PreferenceManager() { }

        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
            => SharedPreferencesFile.Get(AppConfig.PackageName + "_preferences");
    }
}

namespace AndroidStandIn
{
    using Android.Content;

    /// <summary>One preferences file (shared_prefs/NAME.xml in the data folder), written on Commit.</summary>
    internal sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferencesFile> Files = new Dictionary<string, SharedPreferencesFile>();
        readonly object _gate = new object();
        readonly string _path;
        Dictionary<string, object> _values;

        SharedPreferencesFile(string path)
        {
            _path = path;
        }

        internal static SharedPreferencesFile Get(string name)
        {
            string path = Path.Combine(AppConfig.DataDirectory, "shared_prefs", name + ".xml");
            lock (Files)
            {
                if (!Files.TryGetValue(path, out var file)) Files[path] = file = new SharedPreferencesFile(path);
                return file;
            }
        }

        internal static void ForgetAll()
        {
            lock (Files) Files.Clear();
        }

        Dictionary<string, object> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (File.Exists(_path))
                {
                    foreach (var e in XDocument.Load(_path).Root.Elements())
                    {
                        string key = (string)e.Attribute("name");
                        if (key == null) continue;
                        switch (e.Name.LocalName)
                        {
                            // Only string, boolean and set entries are read; other kinds that
                            // Android writes, such as int, long and float, are skipped here and
                            // are dropped from the file at the next Commit, since Apply writes
                            // back only what Values holds.
                            case "string": _values[key] = e.Value; break;
                            case "boolean": _values[key] = (bool)e.Attribute("value"); break;
                            case "set": _values[key] = e.Elements("string").Select(s => s.Value).ToList(); break;
                        }
                    }
                }
                return _values;
            }
        }

        public string GetString(string key, string defValue)
        {
            // A stored value of another type gives defValue here, whereas Android throws
            // ClassCastException.
            lock (_gate) return Values.TryGetValue(key, out var v) && v is string s ? s : defValue;
        }

        public bool GetBoolean(string key, bool defValue)
        {
            lock (_gate) return Values.TryGetValue(key, out var v) && v is bool b ? b : defValue;
        }

        public ICollection<string> GetStringSet(string key, ICollection<string> defValues)
        {
            lock (_gate) return Values.TryGetValue(key, out var v) && v is List<string> l ? l.ToList() : defValues;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        bool Apply(Dictionary<string, object> changes, bool clear)
        {
            lock (_gate)
            {
                if (clear) Values.Clear();
                foreach (var c in changes)
                {
                    if (c.Value == null) Values.Remove(c.Key); else Values[c.Key] = c.Value;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                var root = new XElement("map");
                foreach (var v in Values.OrderBy(p => p.Key, StringComparer.Ordinal))
                {
                    if (v.Value is string s) root.Add(new XElement("string", new XAttribute("name", v.Key), s));
                    else if (v.Value is bool b) root.Add(new XElement("boolean", new XAttribute("name", v.Key), new XAttribute("value", b)));
                    else if (v.Value is List<string> l) root.Add(new XElement("set", new XAttribute("name", v.Key), l.Select(x => new XElement("string", x))));
                }
                string temp = _path + ".tmp";
                new XDocument(root).Save(temp);
                File.Move(temp, _path, true);
                return true;
            }
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferencesFile _file;
            readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
            bool _clear;

            internal Editor(SharedPreferencesFile file) { _file = file; }

            public ISharedPreferencesEditor PutString(string key, string value) { _changes[key] = value; return this; }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) { _changes[key] = value; return this; }

            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values)
            {
                _changes[key] = values?.ToList();
                return this;
            }

            public ISharedPreferencesEditor Clear()
            {
                _clear = true;
                return this;
            }

            public bool Commit()
            {
                // Apply either returns true or lets a write error escape as an exception, whereas
                // Android's commit returns false when the write fails.
                bool ok = _file.Apply(new Dictionary<string, object>(_changes), _clear);
                _changes.Clear();
                _clear = false;
                return ok;
            }
        }
    }
}
