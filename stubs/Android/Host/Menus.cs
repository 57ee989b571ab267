// Plain stand-in for the Android platform: menus (options menu, toolbar and navigation menus) built
// from the app's menu XML. Renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace AndroidStandIn
{
    internal sealed class StandInMenu : Java.Lang.Object, IMenu
    {
        internal readonly Context Context;
        internal readonly List<StandInMenuItem> Items = new List<StandInMenuItem>();

        internal StandInMenu(Context context) { Context = context; }

        public IMenuItem FindItem(int id) => FindItemInternal(id);

        internal StandInMenuItem FindItemInternal(int id)
        {
            foreach (var item in Items)
            {
                if (item.ItemId == id) return item;
                var sub = item.SubMenu?.FindItemInternal(id);
                if (sub != null) return sub;
            }
            return null;
        }

        internal IEnumerable<StandInMenuItem> AllItems()
            => Items.SelectMany(i => new[] { i }.Concat(i.SubMenu?.AllItems() ?? Enumerable.Empty<StandInMenuItem>()));

        internal void Clear() => Items.Clear();

        /// <summary>Checks one item and unchecks the others (a navigation view's current item).</summary>
        internal void CheckOnly(int id)
        {
            if (FindItemInternal(id) == null) return;
            foreach (var item in AllItems()) item.IsChecked = item.ItemId == id;
        }
    }

    internal sealed class StandInMenuItem : Java.Lang.Object, IMenuItem
    {
        readonly Context _context;
        View _actionView;
        Drawable _icon;
        internal string Title;
        internal bool IsVisible = true;
        internal bool IsEnabled = true;
        internal bool IsCheckable;
        internal bool IsChecked;
        internal int IconId;
        internal string ActionViewClass;
        internal int ActionLayout;
        internal StandInMenu SubMenu;

        internal StandInMenuItem(Context context, int id)
        {
            _context = context;
            ItemId = id;
        }

        public int ItemId { get; }

        public Drawable Icon => _icon ?? (IconId == 0 ? null : (_icon = ResourceDrawable.Get(IconId)));

        public View ActionView
        {
            get
            {
                if (_actionView != null) return _actionView;
                if (ActionLayout != 0) _actionView = LayoutInflater.From(_context).Inflate(ActionLayout, null, false);
                else if (ActionViewClass != null) _actionView = LayoutBuilder.CreateView(ActionViewClass, _context, null);
                return _actionView;
            }
        }

        public IMenuItem SetTitle(string title) { Title = title; return this; }

        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }

        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }

        public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }

        /// <summary>
        /// Nothing is collapsed: this reports only whether an action view is set, while Android
        /// collapses an expanded action view and returns whether it did.
        /// </summary>
        public bool CollapseActionView() => ActionViewClass != null || ActionLayout != 0;
    }

    internal static class MenuBuilder
    {
        static readonly XNamespace Android = ResourceTable.AndroidNs;

        internal static void Inflate(Context context, int menuRes, StandInMenu menu)
        {
            var doc = ResourceTable.GetXml(menuRes, "menu");
            Fill(context, doc.Root, menu, false);
        }

        static void Fill(Context context, XElement parent, StandInMenu menu, bool groupCheckable)
        {
            foreach (var e in parent.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "group":
                        string behaviour = Attr(e, "checkableBehavior");
                        // "single" and "all" both just make the items checkable, and nothing keeps
                        // a single group exclusive, unlike Android, where checking one item of a
                        // single group unchecks the others.
                        Fill(context, e, menu, behaviour == "single" || behaviour == "all");
                        break;
                    case "item":
                        int id = ResourceTable.ResolveReference(Attr(e, "id"), create: true);
                        var item = new StandInMenuItem(context, id)
                        {
                            Title = ResourceTable.ResolveText(Attr(e, "title")),
                            IsVisible = Attr(e, "visible") != "false",
                            IsEnabled = Attr(e, "enabled") != "false",
                            IsCheckable = groupCheckable || Attr(e, "checkable") == "true",
                            IsChecked = Attr(e, "checked") == "true",
                            IconId = ResourceTable.ResolveReference(Attr(e, "icon")),
                            ActionViewClass = Attr(e, "actionViewClass"),
                            ActionLayout = ResourceTable.ResolveReference(Attr(e, "actionLayout")),
                        };
                        var sub = e.Element(e.Name.Namespace + "menu") ?? e.Elements().FirstOrDefault(x => x.Name.LocalName == "menu");
                        if (sub != null)
                        {
                            item.SubMenu = new StandInMenu(context);
                            Fill(context, sub, item.SubMenu, false);
                        }
                        // Items stay in document order, while Android orders them by category and
                        // orderInCategory.
                        menu.Items.Add(item);
                        break;
                }
            }
        }

        // Menu attributes come in the android: namespace, or app: for the support library's.
        static string Attr(XElement e, string name)
            => (string)e.Attribute(Android + name) ?? e.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;
    }
}
