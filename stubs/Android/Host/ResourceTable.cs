// Plain stand-in for the Android platform: the resource table of the packaged app (ids from the
// app's generated Resource class, values, layout and menu XML read from the app's Resources
// folders). Renders nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace AndroidStandIn
{
    internal static class ResourceTable
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        static readonly object Gate = new object();
        // kind ("id", "layout", "string", ...) -> name -> id
        static readonly Dictionary<string, Dictionary<string, int>> Ids = new Dictionary<string, Dictionary<string, int>>();
        static readonly Dictionary<int, (string Kind, string Name)> Names = new Dictionary<int, (string, string)>();
        static readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
        static readonly Dictionary<string, string[]> Arrays = new Dictionary<string, string[]>();
        static readonly Dictionary<string, string> Colors = new Dictionary<string, string>();
        static readonly Dictionary<string, string> Dimens = new Dictionary<string, string>();
        static readonly Dictionary<string, XDocument> Xml = new Dictionary<string, XDocument>();
        static List<string> _directories = new List<string>();
        static int _nextDynamicId = 0x7e000001;

        internal static void Load(Type resourceType, IEnumerable<string> directories)
        {
            lock (Gate)
            {
                _directories = directories.Where(Directory.Exists).ToList();
                AddFrameworkIds();
                if (resourceType != null)
                {
                    foreach (var kind in resourceType.GetNestedTypes(BindingFlags.Public))
                    {
                        string k = KindOf(kind.Name);
                        foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
                        {
                            if (f.FieldType != typeof(int)) continue;
                            Register(k, f.Name, (int)f.GetValue(null));
                        }
                    }
                }
                foreach (var dir in _directories)
                {
                    // Only the unqualified values folder is read, while Android also chooses among
                    // qualified folders such as values-de or values-night for the device
                    // configuration.
                    var values = Path.Combine(dir, "values");
                    if (!Directory.Exists(values)) continue;
                    foreach (var file in Directory.GetFiles(values, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                        LoadValues(XDocument.Load(file));
                }
            }
        }

        static void AddFrameworkIds()
        {
            foreach (var kind in typeof(Android.Resource).GetNestedTypes())
            {
                string k = KindOf(kind.Name);
                foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
                    Register("android:" + k, f.Name, (int)f.GetValue(null));
            }
        }

        // Nested class names of a generated Resource class, as "@kind/" references write them.
        static string KindOf(string nestedClass)
        {
            switch (nestedClass)
            {
                case "Attribute": return "attr";
                case "Dimension": return "dimen";
                case "Boolean": return "bool";
                default: return nestedClass.ToLowerInvariant();
            }
        }

        static void Register(string kind, string name, int id)
        {
            if (kind == "styleable") return;
            if (!Ids.TryGetValue(kind, out var map)) Ids[kind] = map = new Dictionary<string, int>();
            if (!map.ContainsKey(name)) map[name] = id;
            if (!Names.ContainsKey(id)) Names[id] = (kind, name);
        }

        static void LoadValues(XDocument doc)
        {
            foreach (var e in doc.Root?.Elements() ?? Enumerable.Empty<XElement>())
            {
                string name = (string)e.Attribute("name");
                if (name == null) continue;
                switch (e.Name.LocalName)
                {
                    case "string": Strings[name] = Unescape(e.Value); break;
                    case "color": Colors[name] = e.Value.Trim(); break;
                    case "dimen": Dimens[name] = e.Value.Trim(); break;
                    case "string-array":
                    case "array":
                        Arrays[name] = e.Elements("item").Select(i => Unescape(i.Value)).ToArray(); break;
                }
            }
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\@", "@");
        }

        /// <summary>The id of a resource by kind and name; an "@+id" name unknown to the Resource class gets an id of its own.</summary>
        internal static int GetId(string kind, string name, bool create = false)
        {
            lock (Gate)
            {
                if (Ids.TryGetValue(kind, out var map))
                {
                    if (map.TryGetValue(name, out int id)) return id;
                    var match = map.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
                    if (match.Key != null) return match.Value;
                    // A resource name with dots (a style such as "Theme.Splash") is a field with underscores.
                    if (name.IndexOf('.') >= 0 && map.TryGetValue(name.Replace('.', '_'), out id)) return id;
                    if (kind.StartsWith("android:", StringComparison.Ordinal))
                    {
                        string pascal = string.Concat(name.Split('_').Select(p => p.Length == 0 ? p : char.ToUpperInvariant(p[0]) + p.Substring(1)));
                        if (map.TryGetValue(pascal, out id)) return id;
                    }
                }
                if (!create) return 0;
                int dynamicId = _nextDynamicId++;
                Register(kind, name, dynamicId);
                return dynamicId;
            }
        }

        internal static (string Kind, string Name) GetName(int id)
        {
            lock (Gate) return Names.TryGetValue(id, out var n) ? n : (null, null);
        }

        internal static string IdName(int id) => id == 0 || id == -1 ? null : GetName(id).Name;

        /// <summary>Resolves "@kind/name", "@+id/name" and "@android:kind/name" to an id (0 when it is not a reference).</summary>
        internal static int ResolveReference(string value, bool create = false)
        {
            if (string.IsNullOrEmpty(value) || value[0] != '@') return 0;
            string body = value.Substring(1).TrimStart('+');
            bool framework = body.StartsWith("android:", StringComparison.Ordinal);
            if (framework) body = body.Substring("android:".Length);
            int slash = body.IndexOf('/');
            if (slash < 0) return 0;
            string kind = body.Substring(0, slash), name = body.Substring(slash + 1);
            // A framework resource the stand-in does not list still exists on a device: it gets an id of its own.
            return GetId(framework ? "android:" + kind : kind, name, framework || create || value.StartsWith("@+", StringComparison.Ordinal));
        }

        /// <summary>A text attribute's value: a literal, or the string/array a reference points at.</summary>
        internal static string ResolveText(string value)
        {
            if (string.IsNullOrEmpty(value) || value[0] != '@') return value == null ? null : Unescape(value);
            int id = ResolveReference(value);
            var (kind, name) = GetName(id);
            if (kind == "string" && name != null) return GetString(id);
            return value;
        }

        internal static string GetString(int id)
        {
            var (kind, name) = GetName(id);
            lock (Gate)
            {
                if (name != null && Strings.TryGetValue(name, out var s)) return ResolveText(s);
            }
            // This throws InvalidOperationException, as do the array, color and XML lookups below,
            // where Android's Resources throws Resources.NotFoundException.
            throw new InvalidOperationException("String resource ID #0x" + id.ToString("x", CultureInfo.InvariantCulture));
        }

        internal static string[] GetStringArray(int id)
        {
            var (kind, name) = GetName(id);
            lock (Gate)
            {
                if (name != null && Arrays.TryGetValue(name, out var a)) return a.Select(ResolveText).ToArray();
            }
            throw new InvalidOperationException("Array resource ID #0x" + id.ToString("x", CultureInfo.InvariantCulture));
        }

        internal static Android.Graphics.Color GetColor(int id)
        {
            if (id == Android.Resource.Color.Transparent) return Android.Graphics.Color.Transparent;
            var (kind, name) = GetName(id);
            string raw;
            // Only <color> values are found, so a color state list from res/color throws here,
            // where Android's getColor returns that list's default color.
            lock (Gate) Colors.TryGetValue(name ?? string.Empty, out raw);
            if (raw == null)
                throw new InvalidOperationException("Color resource ID #0x" + id.ToString("x", CultureInfo.InvariantCulture));
            if (raw.StartsWith("@", StringComparison.Ordinal)) return GetColor(ResolveReference(raw));
            return ParseColor(raw);
        }

        internal static Android.Graphics.Color ParseColor(string raw)
        {
            string hex = raw.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            uint v = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length == 6) v |= 0xff000000;
            return new Android.Graphics.Color((int)((v >> 16) & 0xff), (int)((v >> 8) & 0xff), (int)(v & 0xff), (int)(v >> 24));
        }

        /// <summary>A dimension in pixels (one dp, sp or px is one pixel on the stand-in's screen).</summary>
        internal static int ParseDimension(string raw, int defValue)
        {
            if (string.IsNullOrEmpty(raw)) return defValue;
            if (raw.StartsWith("@", StringComparison.Ordinal))
            {
                var (kind, name) = GetName(ResolveReference(raw));
                lock (Gate) if (name == null || !Dimens.TryGetValue(name, out raw)) return defValue;
            }
            string number = new string(raw.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)Math.Round(d) : defValue;
        }

        /// <summary>The XML of a layout or menu resource, read from the first Resources folder that has it.</summary>
        internal static XDocument GetXml(int id, string expectedKind)
        {
            var (kind, name) = GetName(id);
            if (name == null || kind != expectedKind)
                throw new InvalidOperationException("Resource ID #0x" + id.ToString("x", CultureInfo.InvariantCulture) + " is not a " + expectedKind);
            string key = kind + "/" + name;
            lock (Gate)
            {
                if (Xml.TryGetValue(key, out var cached)) return cached;
                foreach (var dir in _directories)
                {
                    // Only the unqualified folder of the kind is searched, while Android picks
                    // among qualified folders such as layout-land for the device configuration.
                    var folder = Path.Combine(dir, kind);
                    if (!Directory.Exists(folder)) continue;
                    var file = Directory.GetFiles(folder, "*.xml")
                        .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
                    if (file == null) continue;
                    var doc = XDocument.Load(file);
                    Xml[key] = doc;
                    return doc;
                }
            }
            throw new InvalidOperationException("No " + kind + " XML named " + name + " in " + string.Join(", ", _directories));
        }

        /// <summary>The names of an int[] styleable field's attributes (for TypedArray).</summary>
        internal static string AttributeName(int attrId)
        {
            var (kind, name) = GetName(attrId);
            return kind == "attr" || kind == "android:attr" ? name : null;
        }
    }
}
