/*
 * Element and attribute names for the security configuration XML. SecurityConfigNodesEnum lists
 * the element names, and each *AttributesEnum class lists the attribute names for one kind of
 * entry. The names are case-sensitive, matching XML's rules.
 */
namespace Velroren.AvocetVM.Enums.Security
{
    public class SysRoleAttributesEnum
    {
        public const string Name = "name";
    }

    public class SecurityRootAttributesEnum
    {
        public const string Id = "id";
        public const string DefaultPolicy = "defaultPolicy";
    }

    public class SecurityRoleAttributesEnum
    {
        public const string DesignMode = "designMode";
        public const string ConfigTools = "configTools";
        public const string ReadOnly = "readOnly";
    }

    public class EntityTypeAttributesEnum
    {
        public const string Name = "name";
    }

    /// <summary>
    /// The permission attributes c, r, u and d repeat on tree nodes, web API routes, toolbar items,
    /// types and properties. They use the same letters as CrudStringsEnum, so a CRUD code can be
    /// used directly as an attribute name.
    /// </summary>
    public class TreeNodeAttributesEnum
    {
        public const string Id = "id";
        public const string Create = "c";
        public const string Read = "r";
        public const string Update = "u";
        public const string Delete = "d";
    }

    /// <summary>
    /// A route entry is identified by method, route and httpMethod, and then carries its permission
    /// flags.
    /// </summary>
    public class WebApiRouteAttributesEnum
    {
        public const string Method = "method";
        public const string Route = "route";
        public const string HttpMethod = "httpMethod";
        public const string Create = "c";
        public const string Read = "r";
        public const string Update = "u";
        public const string Delete = "d";

    }

    /// <summary>
    /// A toolbar item is located by three ids: screen config, screen and toolbar item.
    /// </summary>
    public class ToolbarItemAttributesEnum
    {
        public const string ScreenConfigId = "screenConfigId";
        public const string ScreenId = "screenId";
        public const string ToolbarItemId = "toolbarItemId";
        public const string Create = "c";
        public const string Read = "r";
        public const string Update = "u";
        public const string Delete = "d";
    }

    /// <summary>
    /// Type entries carry a rowStatus attribute next to the type name.
    /// </summary>
    public class TypeAttributesEnum
    {
        public const string Type = "type";
        public const string RowStatus = "rowStatus";
        public const string Create = "c";
        public const string Read = "r";
        public const string Update = "u";
        public const string Delete = "d";
    }

    /// <summary>
    /// Property entries name both the owning type and the property.
    /// </summary>
    public class PropertyAttributesEnum
    {
        public const string Type = "type";
        public const string PropertyName = "propertyName";
        public const string Create = "c";
        public const string Read = "r";
        public const string Update = "u";
        public const string Delete = "d";
    }

    public class SecurityConfigNodesEnum
    {
        public const string Root = "securityConfig";
        public const string EntityType = "entityType";
        public const string SecurityRoot = "securityRoot";
        public const string SysRole = "sysRole";
        public const string TreeNode = "treeNode";
        public const string Type = "type";
        public const string Property = "property";
        public const string ToolbarItem = "toolbarItem";
        public const string WebApiRoute = "webApiRoute";
    }
}
