// Small replacement of the PowerCollections library (Wintellect.PowerCollections), written from
// the callers in 003/002: the messages its collections throw with.
namespace Wintellect.PowerCollections
{
    public static class Strings
    {
        public const string BadComparandType = "The object to compare with is not of the right type.";
        public const string CannotModifyCollection = "The collection is read-only and cannot be changed.";
    }
}
