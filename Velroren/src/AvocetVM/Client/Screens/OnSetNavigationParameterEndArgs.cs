/*
 * Arguments raised after navigation parameters are set. AfterSetNavigationParameterArgs adds a
 * handler-settable status message to BubbleArgs, while the obsolete
 * OnSetNavigationParameterEndArgs carries only the parameters.
 */
using System;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
	public class AfterSetNavigationParameterArgs : Utilities.BubbleArgs
	{
		NavigationParams _navigationParams;
		/// <summary>
		/// Each instance starts with the string ResMgr returns for the two Ready arguments. The
		/// field initializer fetches it before the constructor body runs, and handlers may replace
		/// it.
		/// </summary>
		string _statusMessage = Velroren.AvocetVM.Resources.ResMgr.GetString("Ready", "Ready");

		private AfterSetNavigationParameterArgs() { }
		public AfterSetNavigationParameterArgs(NavigationParams navigationParams)
		{
			_navigationParams = navigationParams;
		}

		public NavigationParams NavigationParams
		{
			[DebuggerStepThrough]
			get { return _navigationParams; }
		}

		public string StatusMessage
		{
			get { return _statusMessage; }
			set { _statusMessage = value; }
		}
	}

	[Obsolete]
	public class OnSetNavigationParameterEndArgs : EventArgs
	{
		private NavigationParams _navigationParams;

		private OnSetNavigationParameterEndArgs() { }
		public OnSetNavigationParameterEndArgs(NavigationParams navigationParams)
		{
			_navigationParams = navigationParams;
		}

		public NavigationParams NavigationParams
		{
			[DebuggerStepThrough]
			get { return _navigationParams; }
		}
	}
}
