/*
 * Pane display modes: shown, auto-hidden or hidden, with Show as zero.
 */
namespace Velroren.AvocetVM.Client.UI
{
    public enum PaneStyle
    {
        Show,
        AutoHide,
        Hide
    }

}
