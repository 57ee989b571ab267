/*
 * Gives a container access to the manager that ends its controls' edits.
 */
namespace Velroren.AvocetVM.Client.Utilities
{
    public interface IEndEditableContainer
    {
        IEndEditableManager EndEditableManager { get; }
    }
}
