namespace Velroren.AvocetVM.Client.Controls
{
	/// <summary>
	/// An interface for a child tab stop control.
	/// </summary>
	public interface IChildTabStopControl
	{
		/// <summary>
		/// Whether the control is a tab stop inside its parent rather than at the top level.
		/// </summary>
		bool IsChildTabStop { get; set; }
	}
}
