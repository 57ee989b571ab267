/*
 * Small event argument types for busy checks, input toggling, clearing and unloading, plus
 * FormBaseCore, which supplies default values for layout controls. GetDefaultValue maps each
 * default-value id to the current clock or to the selected date in LastNavigationParams.
 * LastNavigationParams must be assigned first for the service-date cases to return anything.
 */
using System;
using System.Diagnostics;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Screens
{
	public class OnGetIsBusyArgs : EventArgs
	{
		bool _isBusy;

		/// <summary>
		/// IsBusy starts at the passed value, and handlers may overwrite it.
		/// </summary>
		public OnGetIsBusyArgs(bool isBusy)
		{
			_isBusy = isBusy;
		}

		public bool IsBusy
		{
			[DebuggerStepThrough]
			get { return _isBusy; }
			[DebuggerStepThrough]
			set { _isBusy = value; }
		}
	}

	public class OnDisableInputArgs : EventArgs
	{
		public OnDisableInputArgs() { }
	}

	public class OnEnableInputArgs : EventArgs
	{
		public OnEnableInputArgs() { }
	}

	public class OnClearFormArgs : EventArgs
	{
		public OnClearFormArgs() { }
	}

	public class OnUnloadFormArgs : EventArgs
	{
		public OnUnloadFormArgs() { }
	}

	public class AfterUnloadFormArgs : EventArgs
	{
		public AfterUnloadFormArgs() { }
	}


	public class FormBaseCore : ILayoutControlDefaultValueProvider
	{
		public NavigationParams LastNavigationParams { get; set; }

		public object GetDefaultValue(LayoutControlDefaultValueEnumId defaultValueEnumId)
		{
			object result = null;

			switch (defaultValueEnumId)
			{
				case LayoutControlDefaultValueEnumId.None:
					{
						result = null;
					}
					break;
				case LayoutControlDefaultValueEnumId.Now:
					{
						result = DateTime.Now;
					}
					break;
				case LayoutControlDefaultValueEnumId.Today:
					{
						result = DateTime.Today;
					}
					break;
				case LayoutControlDefaultValueEnumId.ServiceDate:
					{
						// Without navigation parameters, both service-date cases return null
						// rather than throwing.
						if (LastNavigationParams != null)
						{
							result = LastNavigationParams.SelectedDate;
						}
					}
					break;
				case LayoutControlDefaultValueEnumId.ServiceDateDayOnly:
					{
						if (LastNavigationParams != null)
						{
							// Takes the Date part of SelectedDate, which drops its time of day.
							result = LastNavigationParams.SelectedDate.Date;
						}
					}
					break;
				default:
					// Any id value not listed above throws rather than falling back to null.
					throw new UnhandledCaseException(defaultValueEnumId, "LayoutControlDefaultValueIdentifier");
			}

			return result;
		}
	}
}
