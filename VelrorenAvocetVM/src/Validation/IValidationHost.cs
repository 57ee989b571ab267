using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.Validation
{
	/// <summary>
	/// Validation Host. All interesting events are raised by a class which conforms to IValidationHostInternal, since
	/// this interface as defined here is intended to support programmer-only configuration activities.
	/// </summary>
	public interface IValidationHost 
	{
		/// <summary>
		/// Given a set of arguments, getordinals for one or more properties of an item enabled for load-by-avocet
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		DbColRef GetOrdinal(GetOrdinalArgs args);

		/// <summary>
		/// Name of the validator attribute this IValidationHost is configured to look for
		/// in a .csdl file.
		/// </summary>
		string ValidatorName { get; }
	}
}
