namespace Velroren.AvocetVM.Client.Controls
{
	/// <summary>
	/// Exposes methods for external navigation in a grid.
	/// </summary>
	public interface IExternalEdit
	{
		/// <summary>
		/// Navigates the grid to the specified row.
		/// </summary>
		/// <param name="rowIndex">Index of the row to navigate to.</param>
		void NavigateToRow(int rowIndex);

		/// <summary>
		/// Navigates the grid to the specified row.
		/// </summary>
		/// <param name="row">The row to navigate to.</param>
		void NavigateToRow(System.Data.DataRow row);
	}
}
