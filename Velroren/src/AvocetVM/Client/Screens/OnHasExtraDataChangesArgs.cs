/*
 * Lets handlers report changes beyond those already known. HasChanges is fixed at construction,
 * while HasExtraChanges starts false and only handlers set it.
 */
using System;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
	public class OnHasExtraDataChangesArgs : EventArgs
	{
		private bool _hasChanges;
		private bool _hasExtraChanges;

		private OnHasExtraDataChangesArgs() { }
		[DebuggerStepThrough]
		public OnHasExtraDataChangesArgs(bool hasChanges)
		{
			_hasChanges = hasChanges;
			_hasExtraChanges = false;
		}

		public bool HasChanges
		{
			[DebuggerStepThrough]
			get { return _hasChanges; }
		}

		public bool HasExtraChanges
		{
			[DebuggerStepThrough]
			get { return _hasExtraChanges; }
			[DebuggerStepThrough]
			set { _hasExtraChanges = value; }
		}

	}
}
