/*
 * Awaitable form of IMessageBoxWrapper that returns the chosen button as the result of a Task.
 */
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// Async version of message box wrapper.
    /// </summary>
    public interface IMessageBoxWrapperAsync
    {
        Task<DialogButtonAction> ShowAsync (string text);

        /// <summary>
        /// Takes the same parameters as the synchronous Show overload, including the optional
        /// nullable defaultAction.
        /// </summary>
        Task<DialogButtonAction> ShowAsync (string text, string caption, DialogButtonActionList list, MessageBoxWrapperImage image, DialogButtonAction? defaultAction = null);
    }
}
