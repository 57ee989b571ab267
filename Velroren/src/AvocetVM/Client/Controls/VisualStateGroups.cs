namespace Velroren.AvocetVM.Client.Controls
{
	/// <summary>
	/// Provides constants related to the visual state groups in Silverlight.
	/// </summary>
	public static class VisualStateGroups
	{
		/// <summary>
		/// Common states.
		/// </summary>
		public const string CommonStates = "CommonStates";

		/// <summary>
		/// Focus states.
		/// </summary>
		public const string FocusStates = "FocusStates";

		/// <summary>
		/// Validation states.
		/// </summary>
		public const string ValidationStates = "ValidationStates";
	}
}
