/*
 * Event arguments that carry no data of their own beyond EventArgs.
 */
using System;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// EditEnded Arguments
	/// </summary>
	public class EditEndedArgs : EventArgs
	{
		[DebuggerStepThrough]
		public EditEndedArgs()
		{
		}
	}
}
