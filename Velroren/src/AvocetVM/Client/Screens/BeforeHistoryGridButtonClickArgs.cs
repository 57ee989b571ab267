/*
 * Event arguments for a history grid button click, carrying the source data row and a Handled flag
 * that handlers may set.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
	public class BeforeHistoryGridButtonClickArgs : EventArgs
	{
		private DataRow _sourceRow;
		private bool _handled;

		private BeforeHistoryGridButtonClickArgs() { }
		[DebuggerStepThrough]
		public BeforeHistoryGridButtonClickArgs(DataRow sourceRow, bool cancel)
		{
			_sourceRow = sourceRow;
			// The constructor's cancel argument seeds Handled, which handlers may overwrite.
			_handled = cancel;
		}

		public DataRow SourceRow
		{
			[DebuggerStepThrough]
			get { return _sourceRow; }
		}

		public bool Handled
		{
			get { return _handled; }
			set { _handled = value; }
		}
	}
}
