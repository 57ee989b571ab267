namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// These values match the Windows MessageBoxImage codes: Error is 16 (0x10), then 0x20, 0x30
    /// and 0x40.
    /// </summary>
    public enum MessageBoxWrapperImage
    {
        //
        // Summary:
        //     The message box contains no symbols.
        None = 0,
        //
        // Summary:
        //     The message box contains a symbol consisting of a white X in a circle with a
        //     red background.
        Error = 16,
        //
        // Summary:
        //     The message box contains a symbol consisting of a question mark in a circle.
        Question = 0x20,
        //
        // Summary:
        //     The message box contains a symbol consisting of an exclamation point in a triangle
        //     with a yellow background.
        Warning = 0x30,
        //
        // Summary:
        //     The message box contains a symbol consisting of a lowercase letter i in a circle.
        Information = 0x40
    }
    public interface IMessageBoxWrapper
    {
        /// <summary>
        /// Returns the button the user chose.
        /// </summary>
        DialogButtonAction Show(string text);

        /// <summary>
        /// A null defaultAction leaves the default button unset.
        /// </summary>
        DialogButtonAction Show(string text, string caption, DialogButtonActionList list, MessageBoxWrapperImage image, DialogButtonAction? defaultAction = null);

    }
}
