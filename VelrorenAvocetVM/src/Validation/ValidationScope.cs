namespace Velroren.AvocetVM.Validation
{
	/// <summary>
	/// Level of DataTable-based validation checking
	/// </summary>
	public enum ValidationScope
	{
		/// <summary>
		/// Validation checking occur at the row-level. A IValidation that specifies it
		/// operates at this level will be called by a IAvocetDatabase for specific rows in a DataTable
		/// as they reach a 'fresh' state while filling a DataTable.
		/// </summary>
		Row,

		/// <summary>
		/// Validation checking occurs at the table/set level. A IValidation that specifies it operates at this
		/// level will be only once when the entire contents of a DataTable are marked as Fresh. The IValidation
		/// is called only once for a given DataTable. All interactions with the validator occur with the Table object
		/// specified in the ValidationArgs.
		/// </summary>
		Table,

		/// <summary>
		/// Multi table
		/// </summary>
		MultiTable,
	}
}
