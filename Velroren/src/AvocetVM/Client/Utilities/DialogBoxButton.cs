/*
 * Dialog buttons, with None as the zero value for no choice.
 */
namespace Velroren.AvocetVM.Client.Utilities
{
    public enum DialogBoxButton
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
