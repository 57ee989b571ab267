/*
 * Two plain data holders: a dictionary of lightweight control maps keyed by string, and the map
 * type itself, which pairs a resolved UI style with an item property definition.
 */
using System.Collections.Generic;

using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Utilities
{
    public class ControlMapManagerLite
    {
        public Dictionary<string, ControlMapLite> ControlMaps { get; set; }
    }

    public class ControlMapLite
    {
        public UIStyle UiStyleResolved { get; set; }

        public ItemPropertyDef PropertyDef { get; set; }
    }
}
