namespace Velroren.AvocetVM.Client.Controls
{
	/// <summary>
	/// Provides constants related to the common visual states in Silverlight.
	/// </summary>
	public static class CommonVisualStates
	{
		/// <summary>
		/// Normal state.
		/// </summary>
		public const string Normal = "Normal";

		/// <summary>
		/// Mouse over state.
		/// </summary>
		public const string MouseOver = "MouseOver";

		/// <summary>
		/// Pressed state.
		/// </summary>
		public const string Pressed = "Pressed";

		/// <summary>
		/// Read only state.
		/// </summary>
		public const string ReadOnly = "ReadOnly";

		/// <summary>
		/// Disabled state.
		/// </summary>
		public const string Disabled = "Disabled";
	}
}
