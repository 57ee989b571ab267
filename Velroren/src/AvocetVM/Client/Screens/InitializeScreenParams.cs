/*
 * Wraps the navigation parameters used to initialize a screen; the private constructor makes
 * callers supply them, though the setter allows later replacement.
 */
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
	public class InitializeScreenParams
	{
		private NavigationParams _navigationParams;

		private InitializeScreenParams() { }
		public InitializeScreenParams(NavigationParams navigationParams)
		{
			_navigationParams = navigationParams;
		}

		public NavigationParams NavigationParams { [DebuggerStepThrough] get { return _navigationParams; } [DebuggerStepThrough] set { _navigationParams = value; } }
	}
}
