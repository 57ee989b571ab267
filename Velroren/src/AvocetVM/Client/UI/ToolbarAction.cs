/*
 * Holds the description of one toolbar action: the item type and action it belongs to, the
 * assembly, type and method names to invoke, and a resource id and text. It can be built from
 * explicit arguments or from the attributes of an XML node.
 */
using System;
using System.Xml.Linq;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.UI
{
    public class ToolbarAction
    {

        private string _itemType;
        private string _action;
        private string _assembly;
        private string _invokeType;
        private string _invokeMethod;
        private string _id;
        private string _resourceId;
        private string _text;

        public ToolbarAction(string itemType, string action, string assembly, string invokeType,
            string invokeMethod, string resourceId, string text)
        {
            _itemType = itemType;
            _action = action;
            // Id joins item type and action with a dot; for example, item type "Gauge" and action
            // "Save" give "Gauge.Save".
            _id = itemType + "." + _action;
            _assembly = assembly;
            _invokeType = invokeType;
            _invokeMethod = invokeMethod;
            _resourceId = resourceId;
            _text = text;
        }

        public ToolbarAction(string itemType, XElement node)
        {
            _itemType = itemType;
            // Each attribute read passes string.Empty as its fallback value.
            _action = node.SafeAttr("action", string.Empty);
            _id = itemType + "." + _action;

            _assembly = node.SafeAttr("assembly", string.Empty);
            _invokeType = node.SafeAttr("invokeType", string.Empty);
            _invokeMethod = node.SafeAttr("invokeMethod", string.Empty);

            _resourceId = node.SafeAttr("resourceId", string.Empty);
            // Unlike the other constructor, this one derives a resource id from Id when the
            // attribute is empty, giving for example "Action.Gauge.Save".
            if (string.IsNullOrEmpty(_resourceId))
                _resourceId = "Action." + _id;

            _text = node.SafeAttr("text", string.Empty);

        }

        public string Id { get { return _id; } }

        public string ResourceId { get { return _resourceId; } }

        public string Text { get { return _text; } }

        public string ItemType { get { return _itemType; } }

        public string Action { get { return _action; } }

        public string Assembly { get { return _assembly; } }

        public string TypeToInvoke { get { return _invokeType; } }

        public string MethodToInvoke { get { return _invokeMethod; } }

        public override string ToString()
        {
            // The action comes first and the item type second, as in "Save Gauge"; Id uses the
            // opposite order with a dot.
            return Action + " " + ItemType;
        }
    }
}
