/*
 * Lets unload handlers veto a form unload by setting Cancel, which starts as false on each new
 * instance.
 */
using System;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
	public class BeforeFormUnloadArgs : EventArgs
	{
		private bool _cancel;

		[DebuggerStepThrough]
		public BeforeFormUnloadArgs() { _cancel = false; }

		public bool Cancel
		{
			[DebuggerStepThrough]
			get { return _cancel; }
			[DebuggerStepThrough]
			set { _cancel = value; }
		}
	}
}
