namespace Velroren.AvocetVM.Enums
{
	/// <summary>
	/// States of ProcessEntities during or before a process execution
	/// </summary>
	public enum ProcessExecutionState
	{
		/// <summary>
		/// Don't know
		/// </summary>
		Indeterminate = 0,

		/// <summary>
		/// Ready to execute, but not currently executing
		/// </summary>
		Pending = 1,

		/// <summary>
		/// Currently executing
		/// </summary>
		Executing = 2,

		/// <summary>
		/// Have not executed (maybe cannot, will not)
		/// </summary>
		NotExecuted = 3,

		/// <summary>
		/// Completed successfully
		/// </summary>
		Completed = 4,

		/// <summary>
		/// Was excluded execution altogether, maybe due to exeecution criteria being not valid
		/// </summary>
		ExcludedFromExecution = 5,
	}
}
