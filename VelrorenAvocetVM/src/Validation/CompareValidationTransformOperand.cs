/*
 * Delegate signature: takes a data row and nullable decimal, returns nullable decimal.
 */
using System;
using System.Data;

namespace Velroren.AvocetVM.Validation
{
	public delegate Nullable<decimal> CompareValidationTransformOperand(DataRow row, Nullable<decimal> a);
}
