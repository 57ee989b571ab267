/*
 * Resource key prefixes that each end with the delimiter, so a key is built by appending an
 * identifier, e.g. Action + "Save" gives "Action.Save".
 */
namespace Velroren.AvocetVM.Enums.Resources
{
    public class ResourceConsts
    {
        public const string Delimiter = ".";
    }

    public class ResourcePrefixEnum
    {
        public const string Treenode = "TreeNode" + ResourceConsts.Delimiter;
        public const string Action = "Action" + ResourceConsts.Delimiter;
        public const string Chart = "Chart" + ResourceConsts.Delimiter;
        public const string Type = "TYPE" + ResourceConsts.Delimiter;
    }
}
