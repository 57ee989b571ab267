/*
 * Has the same toolbar factory as IInputToolbarHost but is a separate type, so a host can
 * implement either one alone.
 */
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.UI.Toolbar;

namespace Velroren.AvocetVM.Client.Screens
{
    public interface IInputToolbarHostXAML
    {
        IDynamicToolContainer CreateScreenToolbar (CreateToolbarParams createToolbarParams);
    }
}
