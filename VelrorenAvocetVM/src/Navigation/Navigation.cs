/*
 * Data contracts for a navigation hierarchy: a shared base holding ids, names, type, date type,
 * relations, grid options, split definitions and a data processor, and two subclasses that add
 * either item definitions or SQL definitions. Every serialized property setter goes through the
 * base SetValue, so bound views get change notifications. Each list also has an
 * ObservableCollectionWithListSync wrapper for UI binding. The wrappers are not data members, so
 * only the plain lists travel in data contract form. A wrapper captures whichever list is held on
 * its first read, so assign the list before anything binds to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.Navigation
{
	#region NavigationHier
	[DataContract()]
	[Serializable]
	public class NavigationHierBase : NotifyAndErrorsBase
	{
		private string itemNavId;
		private string itemNavName;
		private string itemNavNameResourceId;
		private string navigationType;
		private string navigationClass;
		/// <summary>
		/// New instances start with AS_OF_DATE until DateType is set.
		/// </summary>
		private string dateType = "AS_OF_DATE";
		private List<NavigationRelation> navRelations;
		private List<GridStyleOptions> gridOptions;
		private List<ItemNavSplitDef> itemNavSplitDefs;
		InvokerParameter dataProcessor;

		//Bindable lists
		[XmlIgnore]
		private ObservableCollectionWithListSync<NavigationRelation> navRelationsBindable;
		[XmlIgnore]
		private ObservableCollectionWithListSync<GridStyleOptions> gridOptionsBindable;
		[XmlIgnore]
		private ObservableCollectionWithListSync<ItemNavSplitDef> itemNavSplitDefsBindable;

		/// <summary>
		/// Leaves every list and the data processor null.
		/// </summary>
		public NavigationHierBase()
			: base()
		{ }

		/// <summary>
		/// Split definitions are explicitly left null here; the three-list overload is the one that
		/// sets them.
		/// </summary>
		public NavigationHierBase(List<NavigationRelation> navRelations, List<GridStyleOptions> gridOptions)
			: base()
		{
			this.navRelations = navRelations;
			this.gridOptions = gridOptions;
			itemNavSplitDefs = null;
		}
		public NavigationHierBase(List<NavigationRelation> navRelations, List<GridStyleOptions> gridOptions, List<ItemNavSplitDef> itemNavSplitDefs)
			: base()
		{
			this.navRelations = navRelations;
			this.gridOptions = gridOptions;
			this.itemNavSplitDefs = itemNavSplitDefs;
		}

		[DataMember]
		public string ItemNavId
		{
			get { return this.itemNavId; }
			set { SetValue(ref itemNavId, value, "ItemNavId"); }
		}
		[DataMember]
		public string ItemNavName
		{
			get { return this.itemNavName; }
			set { SetValue(ref itemNavName, value, "ItemNavName"); }
		}
		[DataMember]
		public string ItemNavNameResourceId
		{
			get { return this.itemNavNameResourceId; }
			set { SetValue(ref itemNavNameResourceId, value, "ItemNavNameResourceId"); }
		}
		[DataMember]
		public string NavigationType
		{
			get { return this.navigationType; }
			set { SetValue(ref navigationType, value, "NavigationType"); }
		}
		[DataMember]
		public string NavigationClass
		{
			get { return this.navigationClass; }
			set { SetValue(ref navigationClass, value, "NavigationClass"); }
		}
		[DataMember]
		public string DateType
		{
			get { return this.dateType; }
			set { SetValue(ref dateType, value, "DateType"); }
		}
		[DataMember]
		public List<NavigationRelation> NavRelations
		{
			get { return this.navRelations; }
			set { SetValue(ref navRelations, value, "NavRelations"); }
		}
		[DataMember]
		public List<GridStyleOptions> GridOptions
		{
			get { return this.gridOptions; }
			set { SetValue(ref gridOptions, value, "GridOptions"); }
		}
		[DataMember]
		public List<ItemNavSplitDef> ItemNavSplitDefs
		{
			get { return this.itemNavSplitDefs; }
			set { SetValue(ref itemNavSplitDefs, value, "ItemNavSplitDefs"); }
		}
		[DataMember]
		public InvokerParameter DataProcessor
		{
			get { return this.dataProcessor; }
			set { SetValue(ref dataProcessor, value, "DataProcessor"); }
		}
		//property for new ObservableCollection that replaces List<> for set/get
		//not serialized
		[XmlIgnore]
		public ObservableCollectionWithListSync<NavigationRelation> NavRelationsBindable
		{
			// Built on the first read around navRelations as held at that moment, then cached;
			// assigning NavRelations later does not rebuild it, so set the list before binding.
			get
			{
				if (navRelationsBindable == null)
				{
					navRelationsBindable = new ObservableCollectionWithListSync<NavigationRelation>(this.navRelations);
				}
				return navRelationsBindable;
			}
		}
		[XmlIgnore]
		public ObservableCollectionWithListSync<GridStyleOptions> GridOptionsBindable
		{
			get
			{
				if (gridOptionsBindable == null)
				{
					gridOptionsBindable = new ObservableCollectionWithListSync<GridStyleOptions>(this.gridOptions);
				}
				return gridOptionsBindable;
			}
		}
		[XmlIgnore]
		public ObservableCollectionWithListSync<ItemNavSplitDef> ItemNavSplitDefsBindable
		{
			get
			{
				if (itemNavSplitDefsBindable == null)
				{
					// Same cached pattern over itemNavSplitDefs, which the two-list base
					// constructor leaves null.
					itemNavSplitDefsBindable = new ObservableCollectionWithListSync<ItemNavSplitDef>(this.itemNavSplitDefs);
				}
				return itemNavSplitDefsBindable;
			}
		}
	}

	/// <summary>
	/// Hierarchy whose entries are item navigation definitions; the constructors pass relations,
	/// grid options and, optionally, split definitions to the base and keep navDefs here.
	/// </summary>
	[DataContract()]
	[Serializable]
	public class NavigationHier : NavigationHierBase
	{
		private List<ItemNavDefinition> navDefs;
		//Bindable lists
		[XmlIgnore]
		private ObservableCollectionWithListSync<ItemNavDefinition> navDefsBindable;

		public NavigationHier()
			: base()
		{ }
		public NavigationHier(List<NavigationRelation> navRelations, List<ItemNavDefinition> navDefs, List<GridStyleOptions> gridOptions)
			: base(navRelations, gridOptions)
		{
			this.navDefs = navDefs;
		}
		public NavigationHier(List<NavigationRelation> navRelations, List<ItemNavDefinition> navDefs, List<GridStyleOptions> gridOptions, List<ItemNavSplitDef> itemNavSplitDefs)
			: base(navRelations, gridOptions, itemNavSplitDefs)
		{
			this.navDefs = navDefs;
		}

		[DataMember]
		public List<ItemNavDefinition> NavDefs
		{
			get { return this.navDefs; }
			set { SetValue(ref navDefs, value, "NavDefs"); }
		}
		//property for new ObservableCollection that replaces List<> for set/get
		//not serialized
		[XmlIgnore]
		public ObservableCollectionWithListSync<ItemNavDefinition> NavDefsBindable
		{
			get
			{
				// Cached on the first read over navDefs as held then, like the base wrappers.
				if (navDefsBindable == null)
				{
					navDefsBindable = new ObservableCollectionWithListSync<ItemNavDefinition>(this.navDefs);
				}
				return navDefsBindable;
			}
		}
	}

	/// <summary>
	/// Hierarchy variant whose entries are SQL navigation definitions; it has only a parameterless
	/// constructor, so all lists start null and come from the properties or deserialization.
	/// </summary>
	[DataContract()]
	[Serializable]
	public class SqlNavigationHier : NavigationHierBase
	{
		private List<SqlNavDefinition> sqlNavDefs;
		//Bindable lists
		[XmlIgnore]
		private ObservableCollectionWithListSync<SqlNavDefinition> sqlNavDefsBindable;

		public SqlNavigationHier()
			: base()
		{ }

		[DataMember]
		public List<SqlNavDefinition> SqlNavDefs
		{
			get { return this.sqlNavDefs; }
			set { SetValue(ref sqlNavDefs, value, "SqlNavDefs"); }
		}
		//property for new ObservableCollection that replaces List<> for set/get
		//not serialized
		[XmlIgnore]
		public ObservableCollectionWithListSync<SqlNavDefinition> SqlNavDefsBindable
		{
			get
			{
				// Cached on the first read over sqlNavDefs as held at that moment.
				if (sqlNavDefsBindable == null)
				{
					sqlNavDefsBindable = new ObservableCollectionWithListSync<SqlNavDefinition>(this.sqlNavDefs);
				}
				return sqlNavDefsBindable;
			}
		}
	}
	#endregion
}
