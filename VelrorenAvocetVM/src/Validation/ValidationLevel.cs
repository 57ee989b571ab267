namespace Velroren.AvocetVM.Validation
{
	/// <summary>
	/// Severity of a rule, ordered from most to least severe; the numeric values follow declaration
	/// order.
	/// </summary>
	public enum ValidationLevel
	{
		Error,

		Warning,

		Info,

		// No finding: the level reported for data that passed every rule.
		Valid
	}
}
