namespace Velroren.AvocetVM.Client.Controls
{
	/// <summary>
	/// Provides constants related to the focus visual states in Silverlight.
	/// </summary>
	public static class FocusVisualStates
	{
		/// <summary>
		/// Focused state.
		/// </summary>
		public const string Focused = "Focused";

		/// <summary>
		/// Unfocused state.
		/// </summary>
		public const string Unfocused = "Unfocused";
	}
}
