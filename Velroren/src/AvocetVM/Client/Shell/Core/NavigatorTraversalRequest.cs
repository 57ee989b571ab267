/*
 * Direction of a navigator traversal, forward or backward.
 */
namespace Velroren.AvocetVM.Client.Shell.Core
{
    public enum NavigatorTraversalRequest { Forward, Backward}
}
