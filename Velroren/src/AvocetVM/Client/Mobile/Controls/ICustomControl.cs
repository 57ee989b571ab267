namespace Velroren.AvocetVM.Client.Mobile.Controls
{
    /// <summary>
    /// Defines an interface for a custom user control.
    /// </summary>
    public interface ICustomControl
    {
        /// <summary>
        /// Gets the control identifier.
        /// </summary>
        string Identifier { get; }

    }
}
