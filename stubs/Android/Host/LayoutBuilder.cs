// Plain stand-in for the Android platform: the layout inflater's work. It builds view trees from the
// app's layout XML (framework views by simple name, support, map and app views by their Java or
// lower-cased C# names, <include>, <merge>, <fragment>) and applies the attributes the app's code
// reads. Renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidStandIn
{
    /// <summary>The attributes of one layout element.</summary>
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        readonly XElement _element;

        internal XmlAttributeSet(XElement element) { _element = element; }

        /// <summary>An attribute by name: android: first, then app: (or any other namespace), then none.</summary>
        internal string Get(string name)
        {
            var a = _element.Attribute(ResourceTable.AndroidNs + name)
                ?? _element.Attributes().FirstOrDefault(x => x.Name.LocalName == name && x.Name.Namespace != ResourceTable.AndroidNs);
            return a?.Value;
        }
    }

    internal static class LayoutBuilder
    {
        static readonly object Gate = new object();
        static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();
        static Dictionary<string, Type> _index;
        static int _indexedAssemblies;
        internal static readonly List<string> Warnings = new List<string>();

        internal static View Inflate(LayoutInflater inflater, int resource, ViewGroup root, bool attachToRoot)
        {
            View view;
            // The framework item layouts come back as a bare TextView or CheckedTextView with no
            // id, padding or text style, while Android's layouts of these names give that view the
            // id android:id/text1.
            var framework = FrameworkLayout(inflater.Context, resource);
            if (framework != null)
            {
                view = framework;
            }
            else
            {
                var doc = ResourceTable.GetXml(resource, "layout");
                var element = doc.Root;
                if (element.Name.LocalName == "merge")
                {
                    // A misused <merge> throws InvalidOperationException here, where Android's
                    // inflater throws InflateException.
                    if (root == null || !attachToRoot)
                        throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                    InflateChildren(element, root, inflater);
                    return root;
                }
                view = Create(element, inflater, root);
            }
            // No layout parameters are ever made from root or from layout_* attributes, while
            // Android's inflater gives the view layout parameters generated by root whenever root
            // is not null, attached or not.
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        // The framework's own item layouts: a single text row.
        static View FrameworkLayout(Context context, int resource)
        {
            switch (resource)
            {
                case Android.Resource.Layout.SimpleListItem1:
                case Android.Resource.Layout.SimpleSpinnerItem:
                case Android.Resource.Layout.SimpleSpinnerDropDownItem:
                    return new TextView(context);
                case Android.Resource.Layout.SimpleListItemChecked:
                    return new CheckedTextView(context);
                default:
                    return null;
            }
        }

        static View Create(XElement e, LayoutInflater inflater, ViewGroup parent)
        {
            string name = e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName;
            var attrs = new XmlAttributeSet(e);
            var view = CreateView(name, inflater.Context, attrs, e.HasElements);
            Apply(view, attrs, inflater);
            if (view is ViewGroup group) InflateChildren(e, group, inflater);
            AfterChildren(view, attrs, inflater);
            return view;
        }

        static void InflateChildren(XElement parentElement, ViewGroup parent, LayoutInflater inflater)
        {
            foreach (var e in parentElement.Elements())
            {
                switch (e.Name.LocalName)
                {
                    // <requestFocus> is skipped here, while Android's inflater gives focus to the
                    // enclosing view.
                    case "requestFocus":
                        continue;
                    case "include":
                        Include(e, parent, inflater);
                        continue;
                    case "fragment":
                        parent.AddView(FragmentTag(e, parent, inflater));
                        continue;
                    default:
                        parent.AddView(Create(e, inflater, parent));
                        continue;
                }
            }
        }

        static void Include(XElement e, ViewGroup parent, LayoutInflater inflater)
        {
            int layout = ResourceTable.ResolveReference((string)e.Attribute("layout"));
            if (layout == 0) throw new InvalidOperationException("You must specify a valid layout reference in <include>: " + e.Attribute("layout"));
            var root = ResourceTable.GetXml(layout, "layout").Root;
            if (root.Name.LocalName == "merge")
            {
                InflateChildren(root, parent, inflater);
                return;
            }
            var view = Create(root, inflater, parent);
            // Only id and visibility carry over from the <include> tag, while Android also applies
            // the tag's layout_* attributes to the included view.
            var attrs = new XmlAttributeSet(e);
            string id = attrs.Get("id");
            if (id != null) view.ViewId = ResourceTable.ResolveReference(id, create: true);
            string visibility = attrs.Get("visibility");
            if (visibility != null) view.Visibility = ParseVisibility(visibility);
            parent.AddView(view);
        }

        static View FragmentTag(XElement e, ViewGroup parent, LayoutInflater inflater)
        {
            var attrs = new XmlAttributeSet(e);
            string className = attrs.Get("name") ?? (string)e.Attribute("class");
            var type = ResolveType(className);
            if (type == null) throw new InvalidOperationException("Unable to instantiate fragment " + className);
            int id = ResourceTable.ResolveReference(attrs.Get("id"), create: true);
            string tag = attrs.Get("tag");
            bool support = typeof(Android.Support.V4.App.Fragment).IsAssignableFrom(type);
            var engine = support ? inflater.TagSupportFragments : inflater.TagFragments;
            if (engine == null) throw new InvalidOperationException("No fragment manager to add <fragment> " + className + " to");
            var existing = engine.Added.FirstOrDefault(f => f.Record.FromLayout && f.Record.FragmentId == id && f.GetType() == type);
            var fragment = existing ?? (IFragmentNode)Activator.CreateInstance(type);
            return engine.AddFromLayout(fragment, id, tag, parent);
        }

        /// <summary>A view by element name, made with its (Context, IAttributeSet) or (Context) constructor.</summary>
        internal static View CreateView(string name, Context context, XmlAttributeSet attrs, bool hasChildren = false)
        {
            var type = ResolveType(name);
            // An unknown or abstract class becomes a plain LinearLayout (when the element has
            // children) or View plus a warning, where Android's inflater throws InflateException.
            if (type == null || !typeof(View).IsAssignableFrom(type) || type.IsAbstract)
            {
                lock (Warnings) Warnings.Add("Unknown view class " + name + "; a plain " + (hasChildren ? "LinearLayout" : "View") + " stands in.");
                type = hasChildren ? typeof(LinearLayout) : typeof(View);
            }
            // Android's inflater uses only the (Context, AttributeSet) constructor, while this
            // stub falls back to a (Context) one when that is missing.
            var withAttrs = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
            try
            {
                if (withAttrs != null) return (View)withAttrs.Invoke(new object[] { context, attrs });
                var plain = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Context) }, null);
                if (plain == null) throw new InvalidOperationException("Binary XML: no (Context[, IAttributeSet]) constructor on " + type.FullName);
                return (View)plain.Invoke(new object[] { context });
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                // The view's own exception is rethrown unwrapped, while Android's inflater wraps
                // it in an InflateException.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// A class by layout name: simple names under Android.Widget, Android.Views, Android.Webkit;
        /// Java names of support and map classes; app classes by their (lower-cased) C# full name.
        /// </summary>
        internal static Type ResolveType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (Gate)
            {
                if (Types.TryGetValue(name, out var cached)) return cached;
                var candidates = new List<string>();
                if (name.IndexOf('.') < 0)
                {
                    candidates.Add("Android.Widget." + name);
                    candidates.Add("Android.Views." + name);
                    candidates.Add("Android.Webkit." + name);
                }
                else
                {
                    candidates.Add(name);
                    if (name.StartsWith("com.google.android.gms.", StringComparison.Ordinal)) candidates.Add("Android.Gms." + name.Substring("com.google.android.gms.".Length));
                    if (name.StartsWith("android.support.constraint.", StringComparison.Ordinal)) candidates.Add("Android.Support.Constraints." + name.Substring("android.support.constraint.".Length));
                }
                Type found = null;
                foreach (var c in candidates)
                {
                    found = Lookup(c);
                    if (found != null) break;
                }
                Types[name] = found;
                return found;
            }
        }

        static Type Lookup(string fullName)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (_index == null || assemblies.Length != _indexedAssemblies)
            {
                _indexedAssemblies = assemblies.Length;
                _index = new Dictionary<string, Type>();
                foreach (var asm in assemblies)
                {
                    if (asm.IsDynamic) continue;
                    Type[] types;
                    try { types = asm.GetExportedTypes(); }
                    catch (Exception) { continue; }
                    foreach (var t in types)
                        if (t.FullName != null && !t.IsNested && !_index.ContainsKey(t.FullName.ToLowerInvariant()))
                            _index[t.FullName.ToLowerInvariant()] = t;
                }
            }
            return _index.TryGetValue(fullName.ToLowerInvariant(), out var type) ? type : null;
        }

        static ViewStates ParseVisibility(string value)
        {
            switch (value)
            {
                case "gone": return ViewStates.Gone;
                case "invisible": return ViewStates.Invisible;
                default: return ViewStates.Visible;
            }
        }

        static bool? Bool(string value) => value == null ? (bool?)null : value == "true";

        /// <summary>
        /// Only the attributes read below take effect, and others such as padding, background,
        /// textSize and every layout_* attribute are ignored, while on Android each view's
        /// constructor reads its own attributes from the set.
        /// </summary>
        static void Apply(View view, XmlAttributeSet attrs, LayoutInflater inflater)
        {
            string id = attrs.Get("id");
            if (id != null) view.ViewId = ResourceTable.ResolveReference(id, create: true);
            string visibility = attrs.Get("visibility");
            if (visibility != null) view.Visibility = ParseVisibility(visibility);
            if (Bool(attrs.Get("enabled")) is bool enabled) view.Enabled = enabled;
            if (Bool(attrs.Get("clickable")) is bool clickable) view.Clickable = clickable;
            if (Bool(attrs.Get("focusable")) is bool focusable) view.Focusable = focusable;
            if (Bool(attrs.Get("focusableInTouchMode")) is bool touchFocus) view.FocusableInTouchMode = touchFocus;
            string description = attrs.Get("contentDescription");
            if (description != null) view.ContentDescription = ResourceTable.ResolveText(description);
            string tag = attrs.Get("tag");
            if (tag != null) view.Tag = ResourceTable.ResolveText(tag);

            if (view is TextView text)
            {
                string maxLength = attrs.Get("maxLength");
                if (maxLength != null) text.SetFilters(new Android.Text.IInputFilter[] { new Android.Text.InputFilterLengthFilter(ResourceTable.ParseDimension(maxLength, int.MaxValue)) });
                string value = attrs.Get("text");
                if (value != null) text.Text = ResourceTable.ResolveText(value);
                string hint = attrs.Get("hint");
                if (hint != null) text.Hint = ResourceTable.ResolveText(hint);
                if (Bool(attrs.Get("singleLine")) is bool single) text.SetSingleLine(single);
            }
            if (view is CompoundButton compound && Bool(attrs.Get("checked")) is bool isChecked) compound.Checked = isChecked;
            if (view is ImageView image)
            {
                int src = ResourceTable.ResolveReference(attrs.Get("src") ?? attrs.Get("srcCompat"));
                if (src != 0) image.SetImageResource(src);
            }
            if (view is LinearLayout linear)
            {
                string orientation = attrs.Get("orientation");
                if (orientation != null) linear.Orientation = orientation == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            }
            if (view is ProgressBar progress)
            {
                string max = attrs.Get("max"), value = attrs.Get("progress");
                if (max != null) progress.Max = ResourceTable.ParseDimension(max, progress.Max);
                if (value != null) progress.Progress = ResourceTable.ParseDimension(value, 0);
            }
            if (view is Android.Support.V7.Widget.SearchView search)
            {
                string hint = attrs.Get("queryHint");
                if (hint != null) search.QueryHint = ResourceTable.ResolveText(hint);
            }
            if (view is Android.Support.V7.Widget.Toolbar toolbar)
            {
                string subtitle = attrs.Get("subtitle");
                if (subtitle != null) toolbar.Subtitle = ResourceTable.ResolveText(subtitle);
                int menu = ResourceTable.ResolveReference(attrs.Get("menu"));
                if (menu != 0) MenuBuilder.Inflate(inflater.Context, menu, toolbar.MenuInternal);
            }
        }

        static void AfterChildren(View view, XmlAttributeSet attrs, LayoutInflater inflater)
        {
            if (view is RadioGroup group)
            {
                int checkedButton = ResourceTable.ResolveReference(attrs.Get("checkedButton"));
                if (checkedButton != 0 && group.FindViewById<View>(checkedButton) is RadioButton rb) rb.Checked = true;
            }
            int entries = ResourceTable.ResolveReference(attrs.Get("entries"));
            if (entries != 0)
            {
                var items = ResourceTable.GetStringArray(entries).ToList();
                if (view is Spinner spinner)
                    spinner.Adapter = new ArrayAdapter<string>(inflater.Context, Android.Resource.Layout.SimpleSpinnerItem, items);
                else if (view is ListView list)
                    list.Adapter = new ArrayAdapter<string>(inflater.Context, Android.Resource.Layout.SimpleListItem1, items);
            }
            if (view is Android.Support.Design.Widget.NavigationView nav)
            {
                int header = ResourceTable.ResolveReference(attrs.Get("headerLayout"));
                if (header != 0)
                {
                    var headerView = LayoutInflater.From(inflater.Context).Inflate(header, nav, false);
                    nav.AddViewInternal(headerView, 0);
                }
                int menu = ResourceTable.ResolveReference(attrs.Get("menu"));
                if (menu != 0) MenuBuilder.Inflate(inflater.Context, menu, nav.MenuInternal);
            }
        }
    }
}
