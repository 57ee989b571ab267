using System.Linq;

namespace Velroren.AvocetVM.Client.Shell
{
	/// <summary>
	/// A message object for when the user has navigated from the grid screen
	/// to the detail screen via list selection in the grid screen.
	/// </summary>
	public class DetailNavigationEvent : StandardShellEvent
	{
		public ScreenLoadParameters Parameters { get; private set; }

		/// <summary>
		/// The constructor is private, so instances can only be made through From.
		/// </summary>
		DetailNavigationEvent() : base() { }

		public static DetailNavigationEvent From(ScreenLoadParameters parameters)
		{
			return new DetailNavigationEvent
			{
				Parameters = parameters,
			};
		}
	}
}
