/*
 * Event arguments around form-data retrieval. The before and after-local-save variants carry
 * name-value entries, and the after variant carries nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Screens
{
	public class BeforeGetFormDataArgs : EventArgs
	{
		List<NameValuePair> _entries;
		private BeforeGetFormDataArgs() { }
		/// <summary>
		/// Stores the caller's list itself, so a handler that adds or removes Entries changes the
		/// list the caller holds.
		/// </summary>
		[DebuggerStepThrough]
		public BeforeGetFormDataArgs(List<NameValuePair> entries) { _entries = entries; }

		public List<NameValuePair> Entries
		{
			[DebuggerStepThrough]
			get { return _entries; }
		}
	}

	public class WhileGetFormDataAfterLocalSaveArgs : EventArgs
	{
		List<NameValuePair> _entries;

		[DebuggerStepThrough]
		public WhileGetFormDataAfterLocalSaveArgs(List<NameValuePair> entries) { _entries = entries.ToList<NameValuePair>(); }

		public List<NameValuePair> Entries
		{
			[DebuggerStepThrough]
			get { return _entries; }
		}
	}

	public class AfterGetFormDataArgs : EventArgs
	{
		[DebuggerStepThrough]
		public AfterGetFormDataArgs() { }
	}
}
