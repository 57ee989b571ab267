/*
 * Names the client, server, mobile client and mobile server tiers, plus Unknown.
 */
namespace Velroren.AvocetVM
{
    public enum TierEnum { Client, Server, MobileClient, MobileServer, Unknown}
}
