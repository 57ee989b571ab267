/*
 * Carries one favorites tree node's identifiers, text, type, order and app name as plain settable
 * properties without any logic.
 */
namespace SharedInterfaces.UI
{
    public class FavoriteTreeNode
    {
        public string ItemId { get; set; }
        public string ParentId { get; set; }
        public string Text { get; set; }
        public bool IsCustomFolder { get; set; }
        public string Type { get; set; }
        public int OrderId{get;set;}
        public string AppName { get; set; }
    }
}
