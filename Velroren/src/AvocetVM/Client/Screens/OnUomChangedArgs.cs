/*
 * Event arguments for a unit-of-measure change on a control, with the control map and a
 * refresh-parent flag both fixed at construction.
 */
using System;
using System.Diagnostics;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Screens
{
	public class OnUomChangedArgs : EventArgs
	{
		readonly bool _refreshParent;
		private ControlMap _controlMap;

		private OnUomChangedArgs() { }

		[DebuggerStepThrough]
		public OnUomChangedArgs(
			ControlMap controlMap)
		{
			// This overload leaves the readonly RefreshParent at its default of false.
			_controlMap = controlMap;
		}

		[DebuggerStepThrough]
		public OnUomChangedArgs(
			ControlMap controlMap,
			bool refreshParent)
		{
			_controlMap = controlMap;
			_refreshParent = refreshParent;
		}

		public bool RefreshParent
		{
			[DebuggerStepThrough]
			get { return _refreshParent; }
		}

		public ControlMap ControlMap
		{
			[DebuggerStepThrough]
			get { return _controlMap; }
		}

	}
}
