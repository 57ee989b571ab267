/*
 * Empty event arguments that signal a data fetch has completed; they carry no payload.
 */
using System;
using System.Diagnostics;
using Velroren.AvocetVM.Client.UI;

namespace Velroren.AvocetVM.Client.Screens
{
	public class AfterGetDataCompletedArgs : EventArgs
	{
		[DebuggerStepThrough]
		public AfterGetDataCompletedArgs() { }
	}
}
