/*
 * Row status codes. Default is defined as Raw, so both hold "RAW", and changing Raw also changes
 * Default.
 */
namespace Velroren.AvocetVM.Enums
{
    public class RowStatusEnum
    {
        public const string Default = Raw;
        public const string Raw = "RAW";
        public const string Verified = "VERIFIED";
        public const string Published = "PUBLISHED";
        public const string Amended = "AMENDED";
    }
}
