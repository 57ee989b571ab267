/*
 * Three string codes for the direction of a downtime link: parent, child or unknown.
 */
namespace Velroren.AvocetVM.Enums.Downtime
{
    public class DowntimeLinkDirection
    {
        public const string Parent = "PARENT";
        public const string Child = "CHILD";
        public const string Unknown = "UNKNOWN";
    }
}
