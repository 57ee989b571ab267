/*
 * Key strings for things that cannot be written; each value is the constant's name prefixed with
 * "UnWritable".
 */
namespace Velroren.AvocetVM.Enums
{
    public class UnWritableEnum
    {
        public const string Rows = "UnWritableRows";
        public const string Columns = "UnWritableColumns";
        public const string Items = "UnWritableItems";
        public const string ItemLinks = "UnWritableItemLinks";
        public const string Type = "UnWritableType";
        public const string Properties = "UnWritableProperties";
    }
}
