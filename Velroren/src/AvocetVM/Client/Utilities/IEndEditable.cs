/*
 * Anything that can be told to finish its pending edit.
 */
namespace Velroren.AvocetVM.Client.Utilities
{
    public interface IEndEditable
    {
        void EndEdit();
    }
}
