/*
 * Defines concrete key kinds on top of SecurityKey. Each kind fixes its entity type string and the
 * order of its key values, so two kinds built from the same strings still differ. For example,
 * TypeKey("T","P") and PropertyKey("T","P") differ because their entity types are "type" and
 * "property", while two PropertyKey("T","P") objects are equal.
 */
using System;

namespace Velroren.AvocetVM.Security
{
    [Serializable]
    public class TreeNodeKey : SecurityKey
    {
        public TreeNodeKey(string id)
            : base("treeNode", id)
        {
        }
    }

    [Serializable]
    public class WebApiRouteKey : SecurityKey
    {
        public WebApiRouteKey(string route, string httpMethod)
            : base("webApiRoute", route, httpMethod)
        {
        }
    }

    [Serializable]
    public class TypeKey : SecurityKey
    {
        public TypeKey(string type, string rowStatus)
            : base("type", type, rowStatus)
        {
        }
    }

    [Serializable]
    public class PropertyKey : SecurityKey
    {
        public PropertyKey(string type, string propertyName)
            : base("property", type, propertyName)
        {
        }
    }

    [Serializable]
    public class ToolbarItemKey : SecurityKey
    {
        /// <summary>
        /// Nulls are replaced with empty strings, so hashing and comparison do not meet nulls, and
        /// null and "" give the same key.
        /// </summary>
        public ToolbarItemKey(string screenConfigId, string screenId, string toolbarItemId)
            : base("toolbarItem", screenConfigId ?? string.Empty, screenId ?? string.Empty, toolbarItemId ?? string.Empty)
        {
        }

        /// <summary>
        /// The three accessors read Keys by position, in the order the constructor passes them.
        /// </summary>
        public string ScreenConfigId
        {
            get { return this.Keys[0]; }
        }

        public string ScreenId
        {
            get { return this.Keys[1]; }
        }

        public string ToolbarItemId
        {
            get { return this.Keys[2]; }
        }
    }
}
