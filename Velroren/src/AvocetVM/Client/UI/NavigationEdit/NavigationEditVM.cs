/*
 * Holds bindable state for a navigation-editing view: three lists, each paired with its current
 * selection (navigators, item definitions, property definitions), plus an untyped NavDef
 * collection. Every setter goes through the inherited SetValue with the property's name, and no
 * member reacts to another, so changing a selection does not refill any list; any such wiring must
 * come from outside.
 */
using System.Collections.ObjectModel;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.UI.NavigationEdit
{
    public class NavigationEditVM : NotifyAndErrorsBase
    {
        private ObservableCollection<ListBoxEntry> navigators;
        private ListBoxEntry selectedNavigator;
        private ObservableCollection<ItemDef> itemDefs;
        private ItemDef selectedItemDef;
        private ObservableCollection<ItemPropertyDef> propertyDefs;
        private ItemPropertyDef selectedPropertyDef;
        private ObservableCollection<object> navDef;

        /// <summary>
        /// The constructor assigns nothing, so every collection and selection starts as null until
        /// a caller sets it, and bindings must tolerate null lists.
        /// </summary>
        public NavigationEditVM()
        {
        }

        public ObservableCollection<ListBoxEntry> Navigators
        {
            get { return navigators; }
            // The property name is passed to SetValue as a literal string here and in each setter
            // below, so renaming a property means updating its string too.
            set { SetValue<ObservableCollection<ListBoxEntry>>(ref navigators, value, propertyName: "Navigators"); }
        }

        public ListBoxEntry SelectedNavigator
        {
            get { return selectedNavigator; }
            set { SetValue<ListBoxEntry>(ref selectedNavigator, value, propertyName: "SelectedNavigator"); }
        }

        public ObservableCollection<ItemDef> ItemDefs
        {
            get { return itemDefs; }
            set { SetValue<ObservableCollection<ItemDef>>(ref itemDefs, value, propertyName: "ItemDefs"); }
        }

        public ItemDef SelectedItemDef
        {
            get { return selectedItemDef; }
            set { SetValue<ItemDef>(ref selectedItemDef, value, propertyName: "SelectedItemDef"); }
        }

        public ObservableCollection<ItemPropertyDef> PropertyDefs
        {
            get { return propertyDefs; }
            set { SetValue<ObservableCollection<ItemPropertyDef>>(ref propertyDefs, value, propertyName: "PropertyDefs"); }
        }

        public ItemPropertyDef SelectedPropertyDef
        {
            get { return selectedPropertyDef; }
            set { SetValue<ItemPropertyDef>(ref selectedPropertyDef, value, propertyName: "SelectedPropertyDef"); }
        }

        /// <summary>
        /// Elements are plain objects, so nothing here enforces what kind of item goes into this
        /// collection.
        /// </summary>
        public ObservableCollection<object> NavDef
        {
            get { return navDef; }
            set { SetValue<ObservableCollection<object>>(ref navDef, value, propertyName: "NavDef"); }
        }
    }
}
