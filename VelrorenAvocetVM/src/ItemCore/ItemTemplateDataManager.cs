using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;
using Velroren.AvocetVM;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// provides Item template results
	/// </summary>
	public class ItemTemplateDataManager
	{

		//INSTANCE VARIABLES
		//***************************************
		private XElement _configNodeInternal;

		//PROPERTIES
		//***************************************
		private XElement _ConfigNode
		{
			// The constructor always sets the field, so this fallback only matters if something
			// clears it; it still keeps every XPath query working on an empty element instead of
			// null.
			get
			{
				if (_configNodeInternal == null)
				{
					_configNodeInternal = new XElement("itemTemplates");
				}
				return _configNodeInternal;
			}
		}

		//CONSTRUCTORS

		/// <summary>
		/// _configNode is set to the element matching: ./itemTemplates
		/// </summary>
		/// <param name="vmConfig">VM configuration file</param>
		public ItemTemplateDataManager(XElement vmConfig)
		{
			if (null == vmConfig)
			{
				throw new ArgumentNullException("vmConfig");
			}
			// A missing itemTemplates section is allowed and leaves an empty element, so every
			// lookup then finds no templates instead of failing.
			this._configNodeInternal = vmConfig.Element("itemTemplates");
			if (this._configNodeInternal == null)
			{
				this._configNodeInternal = new XElement("itemTemplates");
			}
		}

		//PUBLIC METHODS
		//***************************************
		/// <summary>
		/// Simple one-liner to determine if there are any templates defined for the supplied item.
		/// </summary>
		public bool DoTemplatesExistForType(string itemType)
		{
			bool retVal = false;
			// The itemType is placed inside quotes in the XPath text, so a type name containing a
			// single quote breaks the query.
			IEnumerable<XElement> nodes = _GetTemplateNodesCore(itemType);
			if (nodes.HasValues())
			{
				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// Get the total nr of templates defined.
		/// </summary>
		public int NumberOfTemplatesForType(string itemType)
		{
			IEnumerable<XElement> nodes = _GetTemplateNodesCore(itemType);
			return nodes.GetCount();
		}

		/// <summary>
		/// Turn the requested template into a List of FilterEntry items.
		/// </summary>
		public List<FilterEntry> GetFilterEntries(string itemType, string templateId)
		{
			return _GetFilterEntries(itemType, templateId);
		}

		/// <summary>
		/// Turn the Default template into a List of FilterEntry items.
		/// </summary>
		public List<FilterEntry> GetFilterEntries(string itemType)
		{
			return _GetFilterEntries(itemType, null);
		}

		/// <summary>
		/// This method allows using a default template which does not support ../@id.
		/// </summary>
		private List<FilterEntry> _GetFilterEntries(string itemType, string templateId)
		{
			// An unknown template or one with no property elements gives an empty list, never
			// null.
			List<FilterEntry> filterEntries = new List<FilterEntry>();
			XElement templateNode = this._GetTemplateNodeCore(itemType, templateId);
			if (templateNode != null)
			{
				foreach (XElement propertyNode in templateNode.XPathSelectElements("./property"))
				{
					string propName = propertyNode.SafeAttr("name", "");
					string propVal = propertyNode.SafeAttr("value", "");
					// Every entry is joined with And and uses Equal on the raw attribute text, so
					// the value is not converted by property type here.
					FilterEntry fe1 = new FilterEntry(SQLLogicalOperator.And, itemType, propName, SQLOperator.Equal, propVal);
					filterEntries.Add(fe1);
				}
			}
			return filterEntries;
		}

		/// <summary>
		/// Check if an item has properties which exactly match a supplied template (no more, no less).
		/// </summary>
		public bool DoesTemplateMatchExact(string templateId, DateTime referenceDate, Item item)
		{
			return this._DoesTemplateMatchExact(templateId, referenceDate, item, null);
		}

		/// <summary>
		/// Check if an item has properties which exactly match a supplied template (no more, no less).
		/// </summary>
		public bool DoesTemplateMatchExact(string templateId, DateTime referenceDate, Item item, HashSet<string> ignorePropertyNames)
		{
			return this._DoesTemplateMatchExact(templateId, referenceDate, item, ignorePropertyNames);
		}

		/// <summary>
		/// Check if an item has properties which exactly match a supplied template (no more, no less).
		/// </summary>
		private bool _DoesTemplateMatchExact(string templateId, DateTime referenceDate, Item item, HashSet<string> ignorePropertyNames)
		{
			// Starts as true, so a missing template or one with no properties counts as an exact
			// match.
			bool doMatch = true;

			XElement templateNode = this._GetTemplateNodeCore(item.ItemType, templateId);
			if (templateNode != null)
			{
				foreach (XElement propertyNode in templateNode.XPathSelectElements("./property"))
				{
					string propName = propertyNode.SafeAttr("name", "");
					// A null set means nothing is ignored; listed names are skipped entirely and
					// can never cause a mismatch.
					if (ignorePropertyNames == null || !ignorePropertyNames.Contains(propName))
					{
						string propVal = propertyNode.SafeAttr("value", "");
						if (!this._DoesPropertyValueMatch(referenceDate, item, propName, propVal))
						{
							doMatch = false;
							// One differing property is enough to reject, so the rest are not
							// checked.
							break;
						}
					}
				}
			}
			return doMatch;
		}

		/// <summary>
		/// Does the item have the same value for the properties specified in the template?
		/// </summary>
		public int MatchingPropertyValueCount(string templateId, DateTime referenceDate, Item item)
		{
			// A missing template gives 0, which GetBestFitTemplate treats the same as no match at
			// all.
			int count = 0;
			XElement templateNode = this._GetTemplateNodeCore(item.ItemType, templateId);
			if (templateNode != null)
			{
				foreach (XElement propertyNode in templateNode.XPathSelectElements("./property"))
				{
					string propName = propertyNode.SafeAttr("name", "");
					string propVal = propertyNode.SafeAttr("value", "");
					if (this._DoesPropertyValueMatch(referenceDate, item, propName, propVal))
					{
						count++;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Compare the supplied string with an items value for the specified proerty.
		/// </summary>
		private bool _DoesPropertyValueMatch(DateTime referenceDate, Item item, string propName, string propVal)
		{
			// Defaults to true so a property that cannot be compared never counts against the
			// template.
			bool match = true;
			try
			{
				string propType = ItemTypeDefCache.GetPropertyDef(item.ItemType, propName).Type;
				switch (propType)
				{
					case "BOOL":
						// The as cast gives null when the stored value is missing or of another
						// type, and null never equals the parsed value, so that counts as a
						// mismatch.
						bool? boolVal = item.GetPropertyValue(propName, referenceDate) as bool?;
						// A badly formed template value throws a FormatException here; only the
						// two missing-definition exceptions are caught.
						bool boolCompareVal = bool.Parse(propVal);
						if (boolVal != boolCompareVal)
						{
							match = false;
						}
						break;
					case "DATE":
					case "DATETIME":
						DateTime? dateVal = item.GetPropertyValue(propName, referenceDate) as DateTime?;
						// Parsed with the current culture, unlike the decimal cases which use the
						// invariant culture.
						DateTime dateCompareVal = DateTime.Parse(propVal);
						if (dateVal != dateCompareVal)
						{
							match = false;
						}
						break;
					case "INT":
						int? intVal = item.GetPropertyValue(propName, referenceDate) as int?;
						int intCompareVal = int.Parse(propVal);
						if (intVal != intCompareVal)
						{
							match = false;
						}
						break;
					case "NUMBER":
					case "CURRENCY":
					case "DURATION":
						decimal? decVal = item.GetPropertyValue(propName, referenceDate) as decimal?;
						decimal decCompareVal = decimal.Parse(propVal, NumberStyles.Float, CultureInfo.InvariantCulture);
						if (decVal != decCompareVal)
						{
							match = false;
						}
						break;
					case "CODE":
						string strVal = item.GetPropertyValue(propName, referenceDate) as string;
						if (strVal != propVal)
						{
							match = false;
						}
						break;
					case "PERCENT":
						// Percentages are stored as a fraction and show to the user as %.
						// Therefore 50.0% is stored as 0.5.
						decimal? percentVal = item.GetPropertyValue(propName, referenceDate) as decimal?;
						// The template holds the percent as shown to the user, so "50" becomes 0.5
						// to compare with the stored fraction.
						decimal percentCompareVal = decimal.Parse(propVal, NumberStyles.Float, CultureInfo.InvariantCulture) / 100.0M;
						if (percentVal != percentCompareVal)
						{
							match = false;
						}
						break;
					default:
						string stringdefaultVal = item.GetPropertyValue(propName, referenceDate) as string;
						if (stringdefaultVal != propVal)
						{
							match = false;
						}
						break;
				}
			}
			catch (ItemPropertyDefMissingException)
			{
				// without a property def the values cannot be compared, so the property is treated as matching.
				match = true;
			}
			catch (ItemDefMissingException)
			{
				// without an item def the values cannot be compared, so the property is treated as matching.
				match = true;
			}
			return match;
		}

		/// <summary>
		/// Simple method to retrieve a concrete ItemTemplateObject object for a supplied itemType/templateId combination.
		/// </summary>
		public ItemTemplate GetItemTemplate(string itemType, string templateId)
		{
			ItemTemplate itemTemplate = null;
			XElement templateNode = this._GetTemplateNodeCore(itemType, templateId);
			if (templateNode != null)
			{
				itemTemplate = new ItemTemplate(templateNode);
			}
			return itemTemplate;
		}

		/// <summary>
		/// Simple wrapper around _GetItemTemplates to get all templates defined for an itemType.
		/// </summary>
		public List<ItemTemplate> GetTemplates(string itemType)
		{
			return _GetItemTemplates(itemType, false);
		}

		/// <summary>
		/// Simple wrapper around _GetItemTemplates to get all subtype templates defined for an itemType.
		/// </summary>
		public List<ItemTemplate> GetSubTypeTemplates(string itemType)
		{
			return _GetItemTemplates(itemType, true);
		}

		/// <summary>
		/// Formal method to return all templates defined for an item.
		/// </summary>
		private List<ItemTemplate> _GetItemTemplates(string itemType, bool isSubTypesOnly)
		{
			List<ItemTemplate> itemTemplates = new List<ItemTemplate>();
			// A null or empty type returns an empty list without reading the configuration.
			if (!String.IsNullOrEmpty(itemType))
			{
				IEnumerable<XElement> templateNodes = this._GetTemplateNodesCore(itemType);
				// Filter out templates which do not match the app unit system.
				string appUnitSystem = ConfigCache.GetUnitSystem(DataConfig.AppId).ToString().ToUpper();
				foreach (XElement templateNode in templateNodes)
				{
					ItemTemplate itemTemplate = new ItemTemplate(templateNode);
					if (!isSubTypesOnly || itemTemplate.TemplateType == ItemTemplateType.SubType)
					{
						// A template with no unitSystem (empty string) passes both checks, so it
						// is listed under either unit system; only an explicit opposite system is
						// dropped.
						if (!((appUnitSystem == "METRIC") && (itemTemplate.UnitSystem.ToUpper() == "IMPERIAL")))
						{
							if (!((appUnitSystem == "IMPERIAL") && (itemTemplate.UnitSystem.ToUpper() == "METRIC")))
							{
								itemTemplates.Add(itemTemplate);
							}
						}
					}
				}
			}
			return itemTemplates;
		}

		/// <summary>
		/// Straight applying of template values to an Item
		/// </summary>
		public Item ApplyTemplateToItem(string templateId, Item item)
		{
			XElement templateNode = this._GetTemplateNodeCore(item.ItemType, templateId);
			if (templateNode != null)
			{
				item = this.ApplyTemplate(templateNode, item);
			}
			return item;
		}

		/// <summary>
		/// Get the template which matches the most property values on the item.
		/// </summary>
		public ItemTemplate GetBestFitTemplate(Item item, DateTime asOfDate)
		{
			ItemTemplate retVal = null;

			IEnumerable<XElement> nodes = this._GetTemplateNodesCore(item.ItemType);
			// Starting at 0 with a strict greater-than means a template must match at least one
			// property to win, and on a tie the first one in document order is kept.
			int maxMatches = 0;
			string bestFitTemplateId = null;
			foreach (var node in nodes)
			{
				string templateId = node.SafeAttr("id");
				int currCount = this.MatchingPropertyValueCount(templateId, asOfDate, item);
				if (currCount > maxMatches)
				{
					maxMatches = currCount;
					bestFitTemplateId = templateId;
				}
			}

			// No template matched any property, so null is returned.
			if (maxMatches > 0)
			{
				retVal = new ItemTemplate(this._GetTemplateNodeCore(item.ItemType, bestFitTemplateId));
			}
			return retVal;
		}

		/// <summary>
		/// Get the first SubType template which matches the supplied Item 100%.
		/// </summary>
		public ItemTemplate GetFirstMatchingTemplate(Item item, DateTime asOfDate)
		{
			return this._GetFirstMatchingTemplate(item, asOfDate, null);
		}

		/// <summary>
		/// Get the first SubType template which matches the supplied Item 100%.
		/// </summary>
		public ItemTemplate GetFirstMatchingTemplate(Item item, DateTime asOfDate, HashSet<string> ignorePropertyNames)
		{
			return this._GetFirstMatchingTemplate(item, asOfDate, ignorePropertyNames);
		}

		/// <summary>
		/// Get the first SubType template which matches the supplied Item 100%.
		/// </summary>
		private ItemTemplate _GetFirstMatchingTemplate(Item item, DateTime asOfDate, HashSet<string> ignorePropertyNames)
		{
			ItemTemplate retVal = null;

			IEnumerable<XElement> nodes = this._GetTemplateNodesCore(item.ItemType);
			foreach (var node in nodes)
			{
				string templateId = node.SafeAttr("id");
				// Exact matching runs on every template, but only a SubType one can be returned;
				// Default and other types that match are passed over.
				if (this._DoesTemplateMatchExact(templateId, asOfDate, item, ignorePropertyNames))
				{
					ItemTemplate match = new ItemTemplate(this._GetTemplateNodeCore(item.ItemType, templateId));
					if (match.TemplateType == ItemTemplateType.SubType)
					{
						retVal = match;
						break;
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Get all template nodes defined for the supplied itemType.
		/// </summary>
		private IEnumerable<XElement> _GetTemplateNodesCore(string itemType)
		{
			return this._ConfigNode.XPathSelectElements(string.Format("./itemTemplate[@typeName='{0}']", itemType));
		}

		/// <summary>
		/// Get the template node for the supplied itemType/templateId; the Default template when no templateId is given.
		/// </summary>
		private XElement _GetTemplateNodeCore(string itemType, string templateId)
		{
			XElement retVal = null;
			// A null or empty id selects the Default template; if several Default templates share
			// the type, XPathSelectElement returns the first in document order.
			if (string.IsNullOrEmpty(templateId))
			{
				retVal = this._ConfigNode.XPathSelectElement(string.Format("itemTemplate[@templateType='Default' and @typeName='{0}']", itemType));
			}
			else
			{
				retVal = this._ConfigNode.XPathSelectElement(string.Format("itemTemplate[@typeName='{0}' and @id='{1}']", itemType, templateId));
			}
			return retVal;
		}

		/// <summary>
		/// First attempts to find a Default template for the given item type.  If not present, return null.
		/// </summary>
		public string GetDefaultTemplateId(string itemType)
		{
			// An empty id routes to the Default template lookup.
			XElement templateNode = this._GetTemplateNodeCore(itemType, "");
			if (templateNode == null)
			{
				return null;
			}
			else
			{
				// A Default template without an id attribute gives an empty string, not null.
				return templateNode.SafeAttr("id", "");
			}
		}

		/// <summary>
		/// Get the node that configures the template with the given itemType and id.
		/// </summary>
		public XElement GetTemplateNode(string itemType, string templateId)
		{
			return _GetTemplateNodeCore(itemType, templateId);
		}

		/// <summary>
		/// Set the values supplied by a predefined template on an Item.
		/// </summary>
		private Item ApplyTemplate(XElement templateNode, Item item)
		{
			// Each value is set over the item's own Start to End range, overwriting what was
			// there; properties without a definition are skipped and the remaining ones still
			// applied.
			foreach (XElement propertyNode in templateNode.XPathSelectElements("./property"))
			{
				string propName = propertyNode.SafeAttr("name", "");
				string propVal = propertyNode.SafeAttr("value", "");
				try
				{
					
					string nativeType = ItemTypeDefCache.GetPropertyDef(item.ItemType, propName).Type;
					switch (nativeType)
					{
						case "BOOL":
							item.SetPropertyValue(propName, item.Start, item.End, bool.Parse(propVal));
							break;
						case "DATE":
						case "DATETIME":
							item.SetPropertyValue(propName, item.Start, item.End, DateTime.Parse(propVal));
							break;
						case "INT":
							item.SetPropertyValue(propName, item.Start, item.End, int.Parse(propVal));
							break;
						case "NUMBER":
						case "CURRENCY":
						case "DURATION":
							item.SetPropertyValue(propName, item.Start, item.End, decimal.Parse(propVal, NumberStyles.Float, CultureInfo.InvariantCulture));
							break;
						case "CODE":
							item.SetPropertyValue(propName, item.Start, item.End, propVal);
							break;
						case "PERCENT":
							// Converts the user-facing percent to the stored fraction, e.g. "12.5"
							// becomes 0.125.
							item.SetPropertyValue(propName, item.Start, item.End, decimal.Parse(propVal, NumberStyles.Float, CultureInfo.InvariantCulture) / 100);
							break;
						default:
							item.SetPropertyValue(propName, item.Start, item.End, propVal);
							break;
					}


				}
				catch (ItemPropertyDefMissingException)
				{
					// If we are unable to find the proper getter from the Item class
					// we cannot proceed so simply skip it.
				}
				catch (ItemDefMissingException)
				{
					// In case of this scenario, the only thing we won't have is the proper
					// getter so skipping would be best.
				} 

			}
			return item;
		}
	}
}
