using System.Data;

namespace Velroren.AvocetVM.Client.Screens
{
	/// <summary>
	/// An interface for error input form.
	/// </summary>
	public interface IInputFormError
	{
        /// <summary>
        /// To accommodate the migration from the
        /// grid being on a different window (frame)
        /// to the grid being a native control, the
        /// form has to fetch this control instead
        /// of having recieved one for itself. This
        /// is a temporary function to facilitate
        /// this migration.
        /// </summary>
        /// <returns>The grid control.</returns>
        object GetErrorGrid();

        /// <summary>
        /// Set the specified data table.
        /// </summary>
        /// <param name="transType">Transfer type.</param>
        /// <param name="errorTable">Error DataTable.</param>
        void SetErrorData(string transType, DataTable errorTable);

        /// <summary>
        /// Set the specified data the transaction type and data.
        /// </summary>
        /// <param name="transType">Trans type.</param>
        /// <param name="errorData">Error data.</param>
        void SetErrorData(string transType, DataSet errorData);

        /// <summary>
        /// Clears the error data in the grid.
        /// </summary>
        void ClearErrorData();
	}
}
