/*
 * Event arguments for a reference editor selection request. The control map and an optional
 * desired date go in, and a handler answers by assigning ItemSelection.
 */
using System;
using System.Diagnostics;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Screens
{
	public class OnReferenceEditorSelectionRequestedArgs : EventArgs
	{
		ControlMap _map;
		DateTime? _desiredDate;
		/// <summary>
		/// Stays null until a handler sets it, because no constructor fills it.
		/// </summary>
		ItemSelection _itemSelection;

		[DebuggerStepThrough]
		public OnReferenceEditorSelectionRequestedArgs(
			ControlMap map,
			DateTime? desiredDate)
		{
			_map = map;
			_desiredDate = desiredDate;
		}

		public ControlMap Map
		{
			[DebuggerStepThrough]
			get { return _map; }
		}

		public DateTime? DesiredDate
		{
			[DebuggerStepThrough]
			get { return _desiredDate; }
		}

		public ItemSelection ItemSelection
		{
			[DebuggerStepThrough]
			get { return _itemSelection; }
			[DebuggerStepThrough]
			set { _itemSelection = value; }
		}
	}

}
