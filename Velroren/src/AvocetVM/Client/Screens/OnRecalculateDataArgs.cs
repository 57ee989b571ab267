/*
 * Event arguments for a recalculation request, carrying the data context, the current and previous
 * rows and the scope, all read-only.
 */
using System;
using System.Data;
using System.Diagnostics;
using Velroren.AvocetVM.Calculation.Core;

namespace Velroren.AvocetVM.Client.Screens
{
	public class OnRecalculateDataArgs : EventArgs
	{
		private int _dataContext;
		private DataRow _row;
		private DataRow _previousRow;
		private OnRecalculateDataScope _scope;
		private CalcResultInfo _calcResultInfo;

		private OnRecalculateDataArgs() { }
		[DebuggerStepThrough]
		public OnRecalculateDataArgs(int dataContext, DataRow row, DataRow previousRow, OnRecalculateDataScope scope)
		{
			_dataContext = dataContext;
			_row = row;
			_previousRow = previousRow;
			_scope = scope;
			// Starts null. CalcResultInfo is the only settable member, so a handler passes back
			// its calculation result by assigning it.
			_calcResultInfo = null;
		}

		public int DataContext
		{
			[DebuggerStepThrough]
			get { return _dataContext; }
		}

		public DataRow Row
		{
			[DebuggerStepThrough]
			get { return _row; }
		}

		public DataRow PreviousRow
		{
			[DebuggerStepThrough]
			get { return _previousRow; }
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
			[DebuggerStepThrough]
			set { _calcResultInfo = value; }
		}
	}
}
