/*
 * Whether resizing may both grow and shrink, or only grow.
 */
namespace Velroren.AvocetVM.Client.Utilities
{
    public enum ResizeOption
    {
        GrowAndShrink, GrowOnly
    }
}
