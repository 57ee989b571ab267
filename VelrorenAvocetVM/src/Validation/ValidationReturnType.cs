/*
 * Values exposed by IValidationReturn.ReturnType to tell which kind of return it is.
 */
namespace Velroren.AvocetVM.Validation
{
	public enum ValidationReturnType
	{
		Row,

		Simple
	}
}
