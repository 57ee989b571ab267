using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Data;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;

namespace Velroren.AvocetVM.Client.UI.Layout
{
	/// <summary>
	/// Static helpers that find layout maps and layout map links in a screen's XML configuration,
	/// and that apply a layout map to a form and a data row.
	/// </summary>
	public static class LayoutMapUtils
	{
		private static String _layoutMapXPathExpression;

		public static String LayoutMapXPathExpression
		{
			get
			{
				// Built once on first read and then cached, so supported layout types added to the
				// factory after that first read never appear in the expression.
				if (_layoutMapXPathExpression == null)
				{
					var layoutMapTagNames = new List<String>() { "layoutMap", "LayoutMap" };

					//Add the possible tags for each one of the supported layouts.
					//Data maps can also specify the layout... to handle programmatically constructed layouts.
					foreach (var currentSupportedLayout in LayoutMapFactoryXaml.Factory.CurrentSupportedLayoutTypes)
						layoutMapTagNames.Add(currentSupportedLayout);

					// The element names are joined with "|", which gives an XPath union that
					// matches any of the names as a child of the context element.
					_layoutMapXPathExpression = String.Join("|", layoutMapTagNames.ToArray());
				}

				return _layoutMapXPathExpression;
			}
		}

		/// <summary>
		/// Provides a list of layout maps for a given screen configuration.
		/// </summary>
		public static IEnumerable<XElement> GetLayoutMapNodeList(XElement screenConfig, String dataContextKey = null)
		{
			return _GetLayoutMapNodeList(screenConfig, dataContextKey);
		}

		private static IEnumerable<XElement> _GetLayoutMapNodeList(XElement screenConfig, String dataContextKey)
		{
			IEnumerable<XElement> result = null;

			if (screenConfig != null)
			{
				XElement layoutMaps = null;

				// If a data context key is given, get the layout maps for that context; otherwise do not filter on the data context key.
				// The callers responsibility is to call first with a key and second with null
				if (String.IsNullOrEmpty(dataContextKey))
				{
					layoutMaps = screenConfig.XPathSelectElement("LayoutMaps");
				}
				else
				{
					// The key is placed inside single quotes in the XPath text, so a key that
					// holds a quote character breaks the expression.
					layoutMaps = screenConfig.XPathSelectElement("LayoutMaps[@DataContextKey='" + dataContextKey + "']");
				}

				// With no LayoutMaps wrapper, layout map elements are searched for as direct
				// children of the screen config.
				if (layoutMaps != null)
					result = Velroren.AvocetVM.Utilities.XUtils.SelectNodesMultiPath(layoutMaps, LayoutMapXPathExpression);
				else
					result = screenConfig.XPathSelectElements(LayoutMapXPathExpression);
			}

			// Callers always get a sequence they can enumerate. It is empty when the config is
			// null or nothing matched.
			result = result ?? Enumerable.Empty<XElement>();
			return result;
		}

		/// <summary>
		/// Provides a single layout map for a given screen configuration.
		/// Note: The screen config can have just a single layout map, or multiple ones with a specific data context key.
		/// </summary>
		public static XElement GetLayoutMap(XElement screenConfig, String dataContextKey = null)
		{
			return _GetLayoutMap(screenConfig, dataContextKey);
		}

		/// <summary>
		/// Returns the LayoutMaps wrapper element rather than a single layout map inside it.
		/// Returns null when the config is null or no wrapper matches.
		/// </summary>
		private static XElement _GetLayoutMap(XElement screenConfig, String dataContextKey)
		{
			XElement result = null;

			if (screenConfig != null)
			{
				// If a data context key is given, get the layout maps for that context,
				// if not, use non-context bound layout maps
				if (String.IsNullOrEmpty(dataContextKey))
				{
					result = screenConfig.XPathSelectElement("LayoutMaps");
				}
				else
				{
					result = screenConfig.XPathSelectElement("LayoutMaps[@DataContextKey='" + dataContextKey + "']");
				}
			}

			return result;
		}

		/// <summary>
		/// Provides a list of layout map links for a given screen configuration.
		/// </summary>
		public static IEnumerable<XElement> GetLayoutMapLinkNodeList(XElement screenConfig, String dataContextKey = null)
		{
			return _GetLayoutMapLinkNodeList(screenConfig, dataContextKey);
		}

		private static IEnumerable<XElement> _GetLayoutMapLinkNodeList(XElement screenConfig, String dataContextKey)
		{
			IEnumerable<XElement> result = null;

			if (screenConfig != null)
			{
				if (String.IsNullOrEmpty(dataContextKey))
				{
					result = screenConfig.XPathSelectElements("LayoutMapLinks/LayoutMapLink");
				}
				else
				{
					// Only LayoutMapLink elements under a LayoutMapLinks wrapper are found. Links
					// placed straight under the screen config are not picked up.
					result = screenConfig.XPathSelectElements("LayoutMapLinks[@DataContextKey='" + dataContextKey + "']/LayoutMapLink");
				}
			}

			result = result ?? Enumerable.Empty<XElement>();
			return result;
		}

		/// <summary>
		/// The control map manager comes from the layout map's data context. Control maps whose Id
		/// has no layout control in that map get hidden. A null cmmContainer throws once the other
		/// two arguments are non-null.
		/// </summary>
		public static void HideUnlistedControls(ILayoutMap layoutMap, IControlMapManagerContainer cmmContainer, ILayoutForm layoutForm)
		{
			if (layoutMap != null && layoutForm != null)
			{
				//Get the control maps for the current data context
				var controlMapManager = cmmContainer.GetControlMapManager(layoutMap.DataContext);
				if (controlMapManager != null)
				{
					//Set IsVisible = false for any control that does not have a layout control
					foreach (var currentControlMap in controlMapManager.ControlMaps)
					{
						if (layoutMap.ContainsLayoutControl(currentControlMap.Id) == false)
						{
							// A hidden control also loses its mandatory flag. Otherwise a field
							// the user cannot see could still be required.
							currentControlMap.IsVisible = false;
							currentControlMap.ResetIsMandatory();
							layoutForm.ApplyVisibility(currentControlMap);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes each control's non-null default value into the row column with the same Id.
		/// Controls with no column of that name are skipped. The row must not be null.
		/// </summary>
		public static void PopulateDefaultValues(IControlMapManagerContainer cmmContainer, ILayoutMap layoutMap, ILayoutControlDefaultValueProvider defaultValueProvider, DataRow row)
		{
			if (layoutMap != null)
			{
				var currentLayoutControl = default(ILayoutControl);
				for (var i = 0; i < layoutMap.ControlCount; i++)
				{
					currentLayoutControl = layoutMap.Controls.ElementAt(i);

					var defaultValue = currentLayoutControl.GetDefaultValue(cmmContainer, defaultValueProvider);
					if (defaultValue != null)
					{
						// defect fix 1156: If the data context for the control doesn't match the data context for the row, don't try to set
						// the value.  This will happen when we are dealing with multiple, unrelated data contexts, and should never
						// happen when there are related data contexts.
						if (row.Table.Columns.Contains(currentLayoutControl.Id))
							row[currentLayoutControl.Id] = defaultValue;
					}
				}
			}
		}

		public static void ResolveLabelText(ILayoutMap layoutMap, ILayoutForm layoutForm)
		{
			foreach (var currentControl in layoutMap.Controls)
				_ResolveLabelText(currentControl, layoutForm);
		}

		public static void ResolveLabelText(ILayoutControl layoutControl, ILayoutForm layoutForm)
		{
			_ResolveLabelText(layoutControl, layoutForm);
		}

		/// <summary>
		/// Empty body. Both public ResolveLabelText overloads currently leave the labels unchanged.
		/// </summary>
		private static void _ResolveLabelText(ILayoutControl layoutControl, ILayoutForm layoutForm)
		{
		}
	}
}
