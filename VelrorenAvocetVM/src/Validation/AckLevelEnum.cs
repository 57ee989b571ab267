/*
 * String constants for three acknowledgement levels, usable wherever a level is stored as a plain
 * string.
 */
namespace Velroren.AvocetVM.Validation
{
    public class AckLevelEnum
    {
        public const string Open = "OPEN";
        public const string Ignored = "IGNORED";
        public const string Acknowledged = "ACKNOWLEDGED";
    }
}
