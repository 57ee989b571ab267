/*
 * Whether a toolbar is built from toolbar set ids or from a config element.
 */
namespace Velroren.AvocetVM.Client.UI.Toolbar
{
    public enum ToolbarInitializationDataSource { ToolbarSetIds, ConfigElement }
}
