/*
 * Four edit levels, from FullEdit, the zero value, down to ReadOnly.
 */
namespace Velroren.AvocetVM.Client.UI
{
    public enum EditLevel
    {
        FullEdit, AddOnly, RemoveOnly, ReadOnly
    }
}
