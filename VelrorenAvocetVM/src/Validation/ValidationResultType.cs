namespace Velroren.AvocetVM.Validation
{
	/// <summary>
	/// Indeterminate covers the case where the rule could not reach a pass or fail decision.
	/// </summary>
	public enum ValidationResultType
	{
		Passed,
		Failed,
		Indeterminate,
		// Not validated yet: the starting state of a row result.
		Invalid
	}
}
