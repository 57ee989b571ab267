/*
 * Delegate signature that maps a CompareOperator value to a string.
 */
using Velroren.AvocetVM.Enums;

namespace Velroren.AvocetVM.Validation
{
	public delegate string ResolveCompareExpression(CompareOperator op);
}
