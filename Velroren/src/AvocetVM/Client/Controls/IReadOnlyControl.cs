namespace Velroren.AvocetVM.Client.Controls
{
	/// <summary>
	/// An interface for controls with the read only property.
	/// </summary>
	public interface IReadOnlyControl
	{
        /// <summary>
        /// Gets or sets a value indicating whether the control is read only.
        /// </summary>
        /// <value>
        /// <c>true</c> if the control is read only; otherwise, <c>false</c>.
        /// </value>
        bool IsReadOnly { get; set; }
	}
}
