/*
 * Three value filter codes naming transaction-type and property-type filters.
 */
namespace Velroren.AvocetVM.CodeValueEnums
{
	public class ValueFilter
	{
		public const string AllTransactionTypes = "ALL_TRANS_TYPES";
		public const string ReferencedTransactionTypes = "REF_TRANS_TYPES";
		public const string SamePropertyType = "SAME_PROPERTY_TYPE";
	}
}
