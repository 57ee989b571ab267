namespace Velroren.AvocetVM.Enums
{
	/// <summary>
	/// SaveBehavior enum for data saving
	/// </summary>
	public enum BehaviorOnError
	{
		/// <summary>
		/// Enables data entry clients to allow partial saving of provided data.
		/// The remaining data which could not be saved is discarded
		/// </summary>
		SaveAllWritableData,

		/// <summary>
		/// Unlike SaveAllWritableData, keeps no partial data and signals the error by throwing.
		/// </summary>
		SaveNothingAndThrow,
	}
}
