using System.Collections.Generic;
using System.Data;

namespace Velroren.AvocetVM.Validation
{
	/// <summary>
	/// A ITableValidation validates a set of data in a similar way to a IRowValidation except when an entire
	/// table is loaded for a particular item and marked as fresh in the IAvocetDatabase, the database will
	/// locate the rows pertaining to the item the table is validating, optionally identify the set of rows passed to the 
	/// validation rule and call 'Validate' exactly once.
	/// 
	/// To create instances of a IValidation object, use the ValidationFactory object.
	/// </summary>
	public interface ITableValidation : IValidation
	{
		/// <summary>
		/// Validates the set of rows of a specified table. The specified table must have the
		/// same columns as the table used to find data before this method
		/// is called.
		/// </summary>
		/// <param name="table"></param>
		/// <param name="rows"></param>
		/// <returns></returns>
		List<IValidationReturn> Validate(DataTable table, List<int> rows);
	}
}
