using System.Collections.Generic;
using System.Data;

namespace Velroren.AvocetVM.Validation
{
	/// <summary>
	/// A IRowValidation validates individual rows of data in a table. When loading
	/// data for a particular item found by a Finder in the IAvocetDatabase, after a
	/// row is loaded and marked as fresh, the IAvocetDatabase will apply the validation.
	/// 
	/// To create instances of IValidation objects, use the ValidationFactory class.
	/// </summary>
	public interface IRowValidation : IValidation
	{
		/// <summary>
		/// Validates the specified row, returning a IValidationReturn object that describes
		/// the result of the validation.
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		IValidationReturn Validate(DataRow row);

		/// <summary>
		/// Validate the entire table, attempting to locate any rows which match the target
		/// item type(s) in the current instance of the IValidation.
		/// </summary>
		/// <param name="table"></param>
		/// <returns></returns>
		List<IValidationReturn> Validate(DataTable table);
	}
}
