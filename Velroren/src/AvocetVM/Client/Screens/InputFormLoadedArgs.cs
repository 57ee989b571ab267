/*
 * Event arguments announcing that an input form has loaded; handlers can read or replace the form
 * reference.
 */
using System;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
	public class InputFormLoadedArgs : EventArgs
	{
		private IInputForm _inputForm;

		public InputFormLoadedArgs(IInputForm inputForm)
		{
			_inputForm = inputForm;
		}

		public IInputForm InputForm
		{
			[DebuggerStepThrough]
			get { return _inputForm; }
			[DebuggerStepThrough]
			set { _inputForm = value; }
		}
	}
}
