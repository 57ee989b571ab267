/*
 * Declares one factory that builds a screen's toolbar container from CreateToolbarParams.
 */
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.UI.Toolbar;

namespace Velroren.AvocetVM.Client.Screens
{
    public interface IInputToolbarHost
    {
        IDynamicToolContainer CreateScreenToolbar (CreateToolbarParams createToolbarParams);
    }
}
