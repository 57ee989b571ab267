/*
 * Holds what a screen load needs: the item selections, the sub-type ids of the first item, a
 * navigation date, the screen configuration XML, pass-through pairs and context data. Every
 * constructor funnels into one of two _Initialize overloads. Those overloads send selections,
 * sub-type ids, screen id and screen config through private setters, so the derived fields stay in
 * step with the values. The derived fields are the first-item flags, the screen-found flag, the
 * config id and the resolved sub-type set. The public property setters reuse the same private
 * setters, so the derived fields also stay correct after construction. Clone rebuilds through the
 * widest constructor and then copies ForceNavigationDate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Shell
{
	public class ScreenLoadParameters
	{
		List<ItemSelection> _itemSelections = null;
		List<Dictionary<string, object>> _selectedContextData = null;

		/// <summary>
		/// Uses today's date and leaves everything else null. The null sub-type ids become empty
		/// sets, and ForceNavigationDate stays false.
		/// </summary>
		public ScreenLoadParameters()
		{
			this._Initialize(null, null, DateTime.Today, null, null, null, null, null, null);
		}

		public DateTime NavigationDate { get; set; }

		public bool ForceNavigationDate { get; set; }

		public XElement SubstituteConfigNode
		{
			get; set;
		}

		/// <summary>
		/// Builds a single-selection load for item. The first item's sub-type ids are taken from
		/// the item's sub-types at navigationDate. Screen id, substitute node, pass-through pairs
		/// and context data are left null.
		/// </summary>
		public ScreenLoadParameters(Item item, DateTime navigationDate, XElement screenConfig)
		{
			if (item == null) throw new ArgumentNullException("item");

			var itemSelection = new ItemSelection(item, navigationDate, string.Empty);
			var subTypes = item.GetSubTypes(navigationDate);

			this._Initialize(
				new List<ItemSelection> { itemSelection }
				, SubTypeDefinition.ToIds(subTypes)
				, navigationDate
				, screenConfig
				, null
				, null
				, passThruParams: null
				, currentDateMethod: null,
			   selectedContextData: null);
		}

		/// <summary>
		/// Same as the constructor above, but routes through the ten-argument _Initialize so
		/// ForceNavigationDate is also set.
		/// </summary>
		public ScreenLoadParameters(Item item, DateTime navigationDate, bool forceNavigationDate, XElement screenConfig)
		{
			if (item == null) throw new ArgumentNullException("item");

			var itemSelection = new ItemSelection(item, navigationDate, string.Empty);
			var subTypes = item.GetSubTypes(navigationDate);

			this._Initialize(
				new List<ItemSelection> { itemSelection }
				, SubTypeDefinition.ToIds(subTypes)
				, navigationDate
				, forceNavigationDate
				, screenConfig
				, null
				, null
				, passThruParams: null
				, currentDateMethod: null,
			   selectedContextData: null);
		}

		/// <summary>
		/// The forced-date variant, additionally carrying currentDateMethod.
		/// </summary>
		public ScreenLoadParameters(Item item, DateTime navigationDate, bool forceNavigationDate, string currentDateMethod, XElement screenConfig)
		{
			if (item == null) throw new ArgumentNullException("item");

			var itemSelection = new ItemSelection(item, navigationDate, string.Empty);
			var subTypes = item.GetSubTypes(navigationDate);

			this._Initialize(
				new List<ItemSelection> { itemSelection }
				, SubTypeDefinition.ToIds(subTypes)
				, navigationDate
				, forceNavigationDate
				, screenConfig
				, null
				, null
				, passThruParams: null
				, currentDateMethod
				, selectedContextData: null);
		}

		/// <summary>
		/// Single-item load that also carries pass-through pairs and a current-date method. It uses
		/// the nine-argument _Initialize, so ForceNavigationDate stays false.
		/// </summary>
		public ScreenLoadParameters(Item item, DateTime navigationDate, XElement screenConfig, List<NameValuePair> passThruParams, string currentDateMethod)
		{
			if (item == null) throw new ArgumentNullException("item");

			var itemSelection = new ItemSelection(item, navigationDate, string.Empty);
			var subTypes = item.GetSubTypes(navigationDate);

			this._Initialize(
				new List<ItemSelection> { itemSelection }
				, SubTypeDefinition.ToIds(subTypes)
				, navigationDate
				, screenConfig
				, null
				, null
				, passThruParams
				, currentDateMethod
				, selectedContextData: null);
		}

		/// <summary>
		/// Widest constructor, and the one Clone uses. It takes the selections and sub-type ids
		/// directly instead of deriving them from an item.
		/// </summary>
		public ScreenLoadParameters(
			List<ItemSelection> itemSelections
			, IEnumerable<string> firstItemSubTypeIds
			, DateTime navigationDate
			, XElement screenConfig
			, XElement substituteConfigNode
			, string screenId
			, List<NameValuePair> passThruParams
			, string currentDateMethod
			, List<Dictionary<string, object>> selectedContextData = null)
		{
			this._Initialize(
				itemSelections
				, firstItemSubTypeIds
				, navigationDate
				, screenConfig
				, substituteConfigNode
				, screenId
				, passThruParams
				, currentDateMethod
				, selectedContextData);
		}

		void _Initialize(List<ItemSelection> itemSelections
			, IEnumerable<string> firstItemSubTypeIds
			, DateTime navigationDate
			, XElement screenConfig
			, XElement substituteConfigNode
			, string screenId
			, List<NameValuePair> passThruParams
			, string currentDateMethod
			, List<Dictionary<string, object>> selectedContextData)
		{
			// Private setters are used here instead of plain field writes so the derived
			// first-item, screen-found and config-id fields get filled in.
			this._SetItemSelections(itemSelections);
			this._SetFirstItemSubTypeIds(firstItemSubTypeIds);
			this.NavigationDate = navigationDate;
			this._SetScreenConfig(screenConfig);
			this.SubstituteConfigNode = substituteConfigNode;
			this._SetScreenId(screenId);

			this._passThru = passThruParams;
			this._currentDateMethod = currentDateMethod;

			this._selectedContextData = selectedContextData;
		}

		/// <summary>
		/// Identical to the overload above, except that it also assigns ForceNavigationDate.
		/// </summary>
		void _Initialize(List<ItemSelection> itemSelections
		   , IEnumerable<string> firstItemSubTypeIds
		   , DateTime navigationDate
		   , bool forceNagivationDate
		   , XElement screenConfig
		   , XElement substituteConfigNode
		   , string screenId
		   , List<NameValuePair> passThruParams
		   , string currentDateMethod
		   , List<Dictionary<string, object>> selectedContextData)
		{
			this._SetItemSelections(itemSelections);
			this._SetFirstItemSubTypeIds(firstItemSubTypeIds);
			this.NavigationDate = navigationDate;
			this.ForceNavigationDate = forceNagivationDate;
			this._SetScreenConfig(screenConfig);
			this.SubstituteConfigNode = substituteConfigNode;
			this._SetScreenId(screenId);

			this._passThru = passThruParams;
			this._currentDateMethod = currentDateMethod;

			this._selectedContextData = selectedContextData;
		}

		// Note that this cannot be currently relied on to deep clone everything.
		public ScreenLoadParameters Clone(bool deep)
		{
			// The nine-argument constructor never sets ForceNavigationDate, so the initializer
			// copies it; without that step the clone would report false. The selection list passes
			// through _SetItemSelections again, and the sub-type ids are copied into a new
			// HashSet. The XML nodes, PassThru and SelectedContextData are shared by reference
			// with the original.
			return new ScreenLoadParameters(
				ItemSelections
				, FirstItemSubTypeIds
				, NavigationDate
				, ScreenConfig
				, SubstituteConfigNode
				, ScreenId
				, PassThru
				, CurrentDateMethod
				, SelectedContextData) { ForceNavigationDate = this.ForceNavigationDate };
		}

		public void Reset()
		{
			// Clearing ScreenId through its setter also makes IsScreenFound false. Clearing
			// SubstituteConfigNode makes ResolvedConfigNode fall back to ScreenConfig.
			this.ScreenId = null;
			this.SubstituteConfigNode = null;
		}

		public List<Dictionary<string, object>> SelectedContextData
		{
			get { return this._selectedContextData; }
			set { this._selectedContextData = value; }
		}

		List<NameValuePair> _passThru = null;
		public List<NameValuePair> PassThru
		{
			get { return this._passThru; }
			set { this._passThru = value; }
		}

		string _currentDateMethod = null;
		public string CurrentDateMethod
		{
			get { return this._currentDateMethod; }
			set { this._currentDateMethod = value; }
		}

		public List<ItemSelection> ItemSelections
		{
			get { return this._itemSelections; }
			set { this._SetItemSelections(value); }
		}

		void _SetItemSelections(List<ItemSelection> value)
		{
			// The first-item fields are recomputed on every assignment. A list with no first
			// element gives HasFirstItem false and FirstItemSelection null.
			this._itemSelections = MiscUtils.ToList(value);

			if (this._itemSelections.TryGetFirst(out ItemSelection itemSelection))
			{
				this._hasFirstItem = true;
				this._firstItemSelection = itemSelection;
			}
			else
			{
				this._hasFirstItem = false;
				this._firstItemSelection = null;
			}
		}

		public int SelectionCount
		{
			get
			{
				var result = 0;
				// A null selection list counts as zero selections.
				if (this._itemSelections != null) result = this._itemSelections.Count;
				return result;
			}
		}

		ItemSelection _firstItemSelection = null;
		public ItemSelection FirstItemSelection
		{
			get
			{
				return this._firstItemSelection;
			}
		}

		public string FirstItemType
		{
			get
			{
				var result = default(string);
				if (this._firstItemSelection != null) result = this._firstItemSelection.ItemType;
				// Returns an empty string, never null, when there is no first selection or its
				// ItemType is null.
				return result ?? string.Empty;
			}
		}

		bool _hasFirstItem = false;
		public bool HasFirstItem
		{
			get { return this._hasFirstItem; }
		}

		string _screenId;
		bool _isScreenFound;
		public string ScreenId { get { return _screenId; } set { _SetScreenId(value); } }

		void _SetScreenId(string value)
		{
			_screenId = value;
			// An empty id counts as not found, the same as null.
			_isScreenFound = !string.IsNullOrEmpty(_screenId);
		}

		public bool IsScreenFound { get { return _isScreenFound; } }

		XElement _screenConfig;
		public XElement ScreenConfig
		{
			get { return _screenConfig; }
			set { _SetScreenConfig(value); }
		}

		string _screenConfigId;
		void _SetScreenConfig(XElement value)
		{
			_screenConfig = value;

			string id = null;
			// The id is read once here and cached. Later changes to the element's id attribute do
			// not show up in ScreenConfigId until ScreenConfig is assigned again.
			if (_screenConfig != null) id = _screenConfig.SafeAttr("id");
			this._screenConfigId = id;
		}

		public string ScreenConfigId
		{
			get
			{
				return _screenConfigId;
			}
		}

		public XElement ResolvedConfigNode
		{
			get
			{
				// A substitute node, when set, takes precedence over ScreenConfig.
				return this.SubstituteConfigNode ?? this.ScreenConfig;
			}
		}

		HashSet<string> _firstItemSubTypeIds = null;
		public IEnumerable<string> FirstItemSubTypeIds
		{
			get { return this._firstItemSubTypeIds; }
			set { this._SetFirstItemSubTypeIds(value); }
		}

		void _SetFirstItemSubTypeIds(IEnumerable<string> value)
		{
			if (value == null)
			{
				// Null input yields two separate empty sets rather than null, so both properties
				// can be enumerated without a null check.
				this._firstItemSubTypeIds = new HashSet<string>();
				this._firstItemSubTypeIdsResolved = new HashSet<string>();
			}
			else
			{
				// Copying into a HashSet drops duplicates and detaches the set from the caller's
				// sequence; for example, ["A","A","B"] becomes {"A","B"}. The resolved set is the
				// same instance here, so both properties yield identical contents.
				this._firstItemSubTypeIds = new HashSet<string>(value);
				this._firstItemSubTypeIdsResolved = this._firstItemSubTypeIds;
			}
		}

		HashSet<string> _firstItemSubTypeIdsResolved;
		public IEnumerable<string> FirstItemSubTypeIdsResolved
		{
			get { return this._firstItemSubTypeIdsResolved; }
		}
	}
}
