/*
 * Event arguments for toolbar setup and for navigation-parameter exceptions.
 * BeforeToolbarInitializeArgs gathers three sequences of toolbar set ids, an extended toolbar id,
 * a create flag, an XML config and a data source, and handlers may replace any of them.
 * GetResolvedToolbarSetIds merges the id sequences into one ordered list. OnToolbarInitializeArgs
 * hands over a toolbar container, and OnSetNavigationParameterExceptionArgs carries an exception;
 * both are fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.UI.Toolbar;
using Velroren.AvocetVM.Utilities;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Client.Screens
{
	public class BeforeToolbarInitializeArgs : EventArgs
	{
		IEnumerable<string> _embeddedToolbarSetIds;
		IEnumerable<string> _configToolbarSetIds;
		IEnumerable<string> _additionalToolbarSetIds;
		string _extendedToolbarId;
		bool _doCreate;

		XElement _toolbarConfig;
		ToolbarInitializationDataSource _initializationDataSource;

		private BeforeToolbarInitializeArgs() { }

		/// <summary>
		/// Stores the XML config and data source as given; only the three id sequences are wrapped.
		/// </summary>
		public BeforeToolbarInitializeArgs(
			bool doCreate,
			IEnumerable<string> embeddedToolbarSetIds,
			IEnumerable<string> configToolbarSetIds,
			IEnumerable<string> additionalToolbarSetIds,
			string extendedToolbarId,
			XElement toolbarConfig,
			ToolbarInitializationDataSource initializationDataSource)
		{
			_doCreate = doCreate;
			// Each id sequence passes through ToSafeEnumerable here and in each setter, so every
			// write to these three fields goes through the same conversion.
			_embeddedToolbarSetIds = embeddedToolbarSetIds.ToSafeEnumerable<string>();
			_configToolbarSetIds = configToolbarSetIds.ToSafeEnumerable<string>();
			_additionalToolbarSetIds = additionalToolbarSetIds.ToSafeEnumerable<string>();
			_extendedToolbarId = extendedToolbarId;
			_toolbarConfig = toolbarConfig;
			_initializationDataSource = initializationDataSource;
		}

		public IEnumerable<string> EmbeddedToolbarSetIds
		{
			[DebuggerStepThrough]
			get { return _embeddedToolbarSetIds; }
			[DebuggerStepThrough]
			set { _embeddedToolbarSetIds = value.ToSafeEnumerable<string>(); }
		}

		public IEnumerable<string> ConfigToolbarSetIds
		{
			[DebuggerStepThrough]
			get { return _configToolbarSetIds; }
			[DebuggerStepThrough]
			set { _configToolbarSetIds = value.ToSafeEnumerable<string>(); }
		}

		public IEnumerable<string> AdditionalToolbarSetIds
		{
			[DebuggerStepThrough]
			get { return _additionalToolbarSetIds; }
			[DebuggerStepThrough]
			set { _additionalToolbarSetIds = value.ToSafeEnumerable<string>(); }
		}

		/// <summary>
		/// Returns all required toolbarset ids in the following order:
		///   - ConfigToolbarSetIds if not empty ELSE EmbeddedToolbarSetIds    (because our configured ids have priority over the embedded ones)
		///   - AdditionalToolbarSetIds
		/// </summary>
		public IEnumerable<string> GetResolvedToolbarSetIds()
		{
			// Builds a new list on each call, so callers may modify the result without touching
			// the stored ids. Example: config {A}, embedded {E1,E2} and additional {X} give {A,X};
			// with config empty the result is {E1,E2,X}.
			List<string> ids = new List<string>();
			ids.AddRange(_configToolbarSetIds);
			// The check runs on the list after the config ids are added, so embedded ids are used
			// only when config contributes nothing. Duplicates across the sequences are kept.
			if (ids.Count == 0)
			{
				ids.AddRange(_embeddedToolbarSetIds);
			}
			ids.AddRange(_additionalToolbarSetIds);
			return ids;
		}

		public string ExtendedToolbarId
		{
			[DebuggerStepThrough]
			get { return _extendedToolbarId; }
			[DebuggerStepThrough]
			set { _extendedToolbarId = value; }
		}
		public bool DoCreate
		{
			[DebuggerStepThrough]
			get { return _doCreate; }
			[DebuggerStepThrough]
			set { _doCreate = value; }
		}

		public XElement ToolbarConfig
		{
			[DebuggerStepThrough]
			get { return _toolbarConfig; }
			[DebuggerStepThrough]
			set { _toolbarConfig = value; }
		}
		public ToolbarInitializationDataSource InitializationDataSource
		{
			[DebuggerStepThrough]
			get { return _initializationDataSource; }
			[DebuggerStepThrough]
			set { _initializationDataSource = value; }
		}
	}

	public class OnToolbarInitializeArgs : EventArgs
	{
		IDynamicToolContainer _toolbar;

		/// <summary>
		/// The private parameterless constructor forces callers to pass the toolbar container.
		/// </summary>
		private OnToolbarInitializeArgs() { }
		[DebuggerStepThrough]
		public OnToolbarInitializeArgs(IDynamicToolContainer toolbar) { _toolbar = toolbar; }

		public IDynamicToolContainer Toolbar
		{
			[DebuggerStepThrough]
			get { return _toolbar; }
		}
	}

	public class OnSetNavigationParameterExceptionArgs : EventArgs
	{
		private Exception _exception;

		private OnSetNavigationParameterExceptionArgs() { }
		[DebuggerStepThrough]
		public OnSetNavigationParameterExceptionArgs(Exception exception) { _exception = exception; }

		public Exception Exception
		{
			[DebuggerStepThrough]
			get { return _exception; }
		}
	}
}
