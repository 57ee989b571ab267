/*
 * Key names for extended properties. Their casing is mixed (camelCase and PascalCase), so each key
 * must be used exactly as written wherever keys are matched case-sensitively.
 */
namespace Velroren.AvocetVM.Enums.ItemCore
{
    public class ExtendedPropertiesEnum
    {
        public const string Label = "label";
        public const string PropName = "PropName";
        public const string ItemType = "ItemType";
        public const string ReadOnly = "readOnly";
        public const string SortBy = "sortBy";
        public const string GroupBy = "groupBy";
        public const string Visible = "visible";
        public const string SourceTableId = "sourceTableId";
        public const string TableId = "tableId";
        public const string OriginalColumnName = "OriginalColumnName";
    }
}
