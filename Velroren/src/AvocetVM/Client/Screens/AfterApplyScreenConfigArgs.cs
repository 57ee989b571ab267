/*
 * Carries an integer data context to handlers after a screen configuration is applied; the value
 * is set once at construction and is read-only.
 */
using System;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
	public class AfterApplyScreenConfigArgs : EventArgs
	{
		private int _dataContext;

		private AfterApplyScreenConfigArgs() { }
		[DebuggerStepThrough]
		public AfterApplyScreenConfigArgs(int dataContext)
		{
			_dataContext = dataContext;
		}

		public int DataContext
		{
			[DebuggerStepThrough]
			get { return _dataContext; }
		}
	}
}
