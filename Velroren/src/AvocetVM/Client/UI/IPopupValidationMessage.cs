namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// Validation control should implement this interface. 
    /// This is TopSide only because on Mobile clients the control is shared between the input screen and the overlay and 
    /// it's impossible to make a decision which one shoud be used to display the popup
    /// </summary>
    public interface IPopupValidationMessage
    {
        /// <summary>
        /// Text shown in the validation popup.
        /// </summary>
        string Message { get; }
    }
}
