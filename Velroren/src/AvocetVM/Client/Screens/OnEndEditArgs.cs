/*
 * Empty event arguments signalling the end of an edit, with no payload.
 */
using System;

namespace Velroren.AvocetVM.Client.Screens
{
	public class OnEndEditArgs : EventArgs
	{
		public OnEndEditArgs() { }
	}
}
