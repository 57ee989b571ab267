/*
 * Event arguments passed after a recalculation, holding the data context, the scope and the
 * calculation result, all read-only. Handlers can change only the auto-status flag.
 */
using System;
using System.Diagnostics;
using Velroren.AvocetVM.Calculation.Core;

namespace Velroren.AvocetVM.Client.Screens
{
	public class AfterRecalculateDataArgs : EventArgs
	{
		private int _dataContext;
		private OnRecalculateDataScope _scope;
		private CalcResultInfo _calcResultInfo;
		private bool _isAutoStatus;

		private AfterRecalculateDataArgs() { }
		[DebuggerStepThrough]
		public AfterRecalculateDataArgs(int dataContext, OnRecalculateDataScope scope, CalcResultInfo calcResultInfo)
		{
			_dataContext = dataContext;
			_scope = scope;
			_calcResultInfo = calcResultInfo;

			// IsAutoStatus always starts true. Its setter is the one writable member, so a handler
			// that wants it off must clear it explicitly.
			_isAutoStatus = true;
		}

		public int DataContext
		{
			[DebuggerStepThrough]
			get { return _dataContext; }
		}

		public OnRecalculateDataScope Scope
		{
			[DebuggerStepThrough]
			get { return _scope; }
		}

		public CalcResultInfo CalcResultInfo
		{
			[DebuggerStepThrough]
			get { return _calcResultInfo; }
		}

		public bool IsAutoStatus
		{
			[DebuggerStepThrough]
			get { return _isAutoStatus; }
			[DebuggerStepThrough]
			set { _isAutoStatus = value; }
		}
	}
}
