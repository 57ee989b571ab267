/*
 * Wraps a ProgressChangedEventArgs together with a process name, copying its percentage and taking
 * a StatusMessageEventArgs from its UserState.
 */
using System;
using System.ComponentModel;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Utilities
{
	public class AfterProcessProgressChangedEventArgs : EventArgs
	{
		private string _processName;
		private int _progressPercentage;
		private StatusMessageEventArgs _statusArgs;

		private AfterProcessProgressChangedEventArgs()
		{
		}
		public AfterProcessProgressChangedEventArgs(string processName, ProgressChangedEventArgs innerArgs)
		{
			// A null UserState, or one of another type, becomes an empty-message
			// StatusMessageEventArgs, so StatusArgs is never null. innerArgs itself must be
			// non-null.
			StatusMessageEventArgs statusArgs = innerArgs.UserState as StatusMessageEventArgs;
			if (statusArgs == null)
			{
				statusArgs = new StatusMessageEventArgs(string.Empty);
			}
			_statusArgs = statusArgs;
			_progressPercentage = innerArgs.ProgressPercentage;
			_processName = processName;
		}

		public string ProcessName
		{
			get { return _processName; }
			set { _processName = value; }
		}

		public int ProgressPercentage
		{
			get { return _progressPercentage; }
		}

		public StatusMessageEventArgs StatusArgs
		{
			get { return _statusArgs; }
		}
	}
}
