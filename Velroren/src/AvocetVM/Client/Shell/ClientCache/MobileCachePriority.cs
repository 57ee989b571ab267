/*
 * Three cache priorities, with Default as the zero value.
 */
namespace Velroren.AvocetVM.Client.Shell.ClientCache
{
    public enum MobileCachePriority { Default, Local, Server}
}
