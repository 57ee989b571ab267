/*
 * Event arguments for setting navigation parameters, carrying the parameters and an IsFirst flag,
 * both fixed at construction and read-only for handlers.
 */
using System;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
	public class OnSetNavigationParameterArgs : EventArgs
	{
		NavigationParams _navigationParams;
		bool _isFirst;

		/// <summary>
		/// The private parameterless constructor forces callers to supply both values.
		/// </summary>
		private OnSetNavigationParameterArgs() { }
		[DebuggerStepThrough]
		public OnSetNavigationParameterArgs(NavigationParams navigationParams, bool isFirst)
		{
			_navigationParams = navigationParams;
			_isFirst = isFirst;
		}

		public NavigationParams NavigationParams
		{
			[DebuggerStepThrough]
			get { return _navigationParams; }
		}
		public bool IsFirst
		{
			[DebuggerStepThrough]
			get { return _isFirst; }
		}
	}
}
