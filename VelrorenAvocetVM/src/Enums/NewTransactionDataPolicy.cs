namespace Velroren.AvocetVM.Enums
{
	/// <summary>
	/// Policy for data entry
	/// </summary>
	public enum NewTransactionDataPolicy
	{
		/// <summary>
		/// All entries can be changed, including those in the future
		/// </summary>
		AllowAll,

		/// <summary>
		/// Every column can be changed, but only up to the current datetime
		/// consistent with the time zone specified
		/// </summary>
		UpToCurrentDay,

		/// <summary>
		/// Same as AllowAll
		/// </summary>
		Default = AllowAll,
	}
}
