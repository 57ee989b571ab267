/*
 * Three upper-case codes naming a replication location: publisher, subscriber or generate.
 */
namespace Velroren.AvocetVM.Enums
{
    public class ReplicationLocationEnum
    {
        public const string Publisher = "PUBLISHER";
        public const string Subscriber = "SUBSCRIBER";
        public const string Generate = "GENERATE";
    }
}
