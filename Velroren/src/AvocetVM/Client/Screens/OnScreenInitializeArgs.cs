/*
 * Event arguments for screen initialization. Navigation parameters are fixed at construction,
 * while handlers may change the toolbar set ids, the default title, the form-loaded notification
 * flag and the toolbar creation flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Screens
{
	public class OnScreenInitializeArgs : EventArgs
	{
		private NavigationParams _navigationParams;
		private IEnumerable<string> _toolbarSetIds;
		private string _defaultTitle;
		private bool _isAutoFormLoadedNotification;
		private bool _doCreateToolbars;

		/// <summary>
		/// The private parameterless constructor forces callers to supply every value.
		/// </summary>
		private OnScreenInitializeArgs() { }
		public OnScreenInitializeArgs(NavigationParams navigationParams, IEnumerable<string> toolbarSetIds, string defaultTitle, bool isAutoFormLoadedNotification, bool doCreateToolbars)
		{
			_navigationParams = navigationParams;
			// Ids go through ToSafeEnumerable here and in both setters, so every write to the
			// field uses the same conversion.
			_toolbarSetIds = toolbarSetIds.ToSafeEnumerable<string>();
			_defaultTitle = defaultTitle;
			_isAutoFormLoadedNotification = isAutoFormLoadedNotification;
			_doCreateToolbars = doCreateToolbars;
		}

		public NavigationParams NavigationParams
		{
			[DebuggerStepThrough]
			get { return _navigationParams; }
		}

		/// <summary>
		/// ToolbarSetNames and ToolbarSetIds share one field, so writing either changes what the
		/// other returns.
		/// </summary>
		[Obsolete]
		public IEnumerable<string> ToolbarSetNames
		{
			[DebuggerStepThrough]
			get { return _toolbarSetIds; }
			[DebuggerStepThrough]
			set { _toolbarSetIds = value.ToSafeEnumerable<string>(); }
		}

		public IEnumerable<string> ToolbarSetIds
		{
			[DebuggerStepThrough]
			get { return _toolbarSetIds; }
			[DebuggerStepThrough]
			set { _toolbarSetIds = value.ToSafeEnumerable<string>(); }
		}

		public string DefaultTitle
		{
			[DebuggerStepThrough]
			get { return _defaultTitle; }
			[DebuggerStepThrough]
			set { _defaultTitle = value; }
		}

		public bool IsAutoFormLoadedNotification
		{
			[DebuggerStepThrough]
			get { return _isAutoFormLoadedNotification; }
			[DebuggerStepThrough]
			set { _isAutoFormLoadedNotification = value; }
		}

		public bool DoCreateToolbars
		{
			[DebuggerStepThrough]
			get { return _doCreateToolbars; }
			[DebuggerStepThrough]
			set { _doCreateToolbars = value; }
		}
	}
}
