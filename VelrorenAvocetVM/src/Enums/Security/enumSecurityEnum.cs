/*
 * Security codes: one-letter CRUD permission flags, "1"/"0" booleans, and entity type names. Each
 * entity type name equals the matching element name in SecurityConfigNodesEnum.
 */
namespace Velroren.AvocetVM.Enums.Security
{
    public class CrudStringsEnum
    {
        public const string Create = "c";
        public const string Read = "r";
        public const string Update = "u";
        public const string Delete = "d";
    }

    public class SecurityBooleanEnum
    {
        public const string True = "1";
        public const string False = "0";
    }

    public class SecurityEntityTypes
    {
        public const string TreeNode = "treeNode";
        public const string Type = "type";
        public const string Property = "property";
        public const string ToolbarItem = "toolbarItem";
        public const string WebApiRoute = "webApiRoute";
    }
}
