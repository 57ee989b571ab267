namespace Velroren.AvocetVM.Client.Controls
{
	/// <summary>
	/// Provides constants related to the validation visual states in Silverlight.
	/// </summary>
	public static class ValidationVisualStates
	{
		/// <summary>
		/// Invalid focused state.
		/// </summary>
		public const string InvalidFocused = "InvalidFocused";

		/// <summary>
		/// Invalid unfocused state.
		/// </summary>
		public const string InvalidUnfocused = "InvalidUnfocused";

		/// <summary>
		/// Valid state.
		/// </summary>
		public const string Valid = "Valid";
	}
}
