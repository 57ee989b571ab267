/*
 * Minimal contract for an overlay, whose only operation is Hide.
 */
namespace MobileClientObjectsShared.Utilities
{
    public interface IOverlay
    {
        void Hide();
    }
}
