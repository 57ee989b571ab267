using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Navigation
{
	/// <summary>
	/// A mixed navigation hierarchy can contain SQL/Items navigation definitions
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class MixedNavigationHier : NavigationHierBase
	{
		/// <summary>
		/// Raw lists are the data contract members; the Bindable wrappers below are built over them
		/// on first use and are never serialized.
		/// </summary>
		private List<ItemNavDefinition> navDefs;
		private List<SqlNavDefinition> sqlNavDefs;
		private List<AxlNavDefinition> axlNavDefs;


		/// <summary>
		/// XmlIgnore on a private field has no effect, since XmlSerializer only handles public
		/// members; what keeps this out of the data contract is the lack of DataMember.
		/// </summary>
		[XmlIgnore]
		private ObservableCollectionWithListSync<ItemNavDefinition> navDefsBindable;

		[XmlIgnore]
		private ObservableCollectionWithListSync<SqlNavDefinition> sqlNavDefsBindable;


		[XmlIgnore]
		private ObservableCollectionWithListSync<AxlNavDefinition> axlNavDefsBindable;
				
		
		/// <summary>
		/// Parameterless contructor
		/// </summary>
		public MixedNavigationHier() : base()
		{
		}

		/// <summary>
		/// Collection of <see cref="ItemNavDefinition"/> items that provide defintion for individual pages.
		/// </summary>
		[DataMember]
		public List<ItemNavDefinition> NavDefs
		{
			get { return this.navDefs; }
			set { SetValue(ref this.navDefs, value, "NavDefs"); }
		}
		
		/// <summary>
		/// SQL Definitions collection
		/// </summary>
		[DataMember]
		public List<SqlNavDefinition> SqlNavDefs
		{
			get { return this.sqlNavDefs; }
			set { SetValue( ref this.sqlNavDefs, value, "SqlNavDefs" ); }
		}

		/// <summary>
		/// Collection of <see cref="AxlNavDefinition"/> items that provide defintion ofr individual Categories.
		/// </summary>
		[DataMember]
		public List<AxlNavDefinition> AxlNavDefs
		{
			get { return this.axlNavDefs; }
			set { SetValue(ref this.axlNavDefs, value, "AxlNavDefs"); }
		}


		/// <summary>
		/// Collection of navigation definitions that can be bound to the NAVIGATIONDEFINITIONS pane.
		/// </summary>
		[XmlIgnore]
		public ObservableCollectionWithListSync<ItemNavDefinition> NavDefsBindable
		{
			get
			{
				// The wrapper is built once and cached, so it keeps the list it was given on the
				// first read. If NavDefs is replaced afterwards, this property still wraps the old
				// list.
				if (this.navDefsBindable == null)
				{
					// If navDefs is still null at this point, the wrapper is built over null; what
					// it does with null is up to ObservableCollectionWithListSync.
					this.navDefsBindable = new ObservableCollectionWithListSync<ItemNavDefinition>(this.navDefs);
				}

				return this.navDefsBindable;
			}
		}


		/// <summary>
		/// Collection of SQL Navigation Definitions that can be bound to the NAVIGATIONDEFINITIONS pane.
		/// </summary>
		[XmlIgnore]
		public ObservableCollectionWithListSync<SqlNavDefinition> SqlNavDefsBindable
		{
			get
			{
				// Same caching as NavDefsBindable: a later SqlNavDefs assignment is not picked up
				// by the wrapper.
				if (this.sqlNavDefsBindable == null)
				{
					this.sqlNavDefsBindable = new ObservableCollectionWithListSync<SqlNavDefinition>(this.sqlNavDefs);
				}

				return this.sqlNavDefsBindable;
			}
		}

		/// <summary>
		/// Collection of hierarchy definitions that can be bound to the OTHERHIERARCHIES pane.
		/// </summary>
		[XmlIgnore]
		public ObservableCollectionWithListSync<AxlNavDefinition> AxlNavDefsBindable
		{
			get
			{
				// Same caching as NavDefsBindable: a later AxlNavDefs assignment is not picked up
				// by the wrapper.
				if (this.axlNavDefsBindable == null)
				{
					this.axlNavDefsBindable = new ObservableCollectionWithListSync<AxlNavDefinition>(this.axlNavDefs);
				}

				return this.axlNavDefsBindable;
			}
		}


	
	}

	/// <summary>
	/// Navigation relation definition on table level
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class TableRelation : NavigationRelation, ICloneable
	{
		#region Public methods

		/// <summary>
		/// Implementation of ICloneable interface
		/// </summary>
		/// <returns>New object</returns>
		public object Clone()
		{
			// Goes through the public setters, so each assignment passes through SetValue on the
			// new object; all six values are strings, so the copy shares only immutable data.
			return new TableRelation
			{
				Description = Description,
				Name = Name,
				ParentTable = ParentTable,
				ParentColumn = ParentColumn,
				ChildTable = ChildTable,
				ChildColumn = ChildColumn
			};
		}

		#endregion
	}

	/// <summary>
	/// Represents a single navigation relation on table-level
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class NavigationRelation : NotifyAndErrorsBase
	{
		/// <summary>
		/// Fields start as empty strings so a relation made with the parameterless constructor
		/// never returns null for any of them; the six-argument constructor can still store nulls.
		/// </summary>
		private string description = "";
		private string name = "";
		private string parentTable = "";
		private string parentColumn = "";
		private string childTable = "";
		private string childColumn = "";
		
		/// <summary>
		/// Parameterless constructor
		/// </summary>
		public NavigationRelation()
		{
		}
		
		/// <summary>
		/// Constructor that takes all properties as input parameters
		/// </summary>
		/// <param name="description">Description</param>
		/// <param name="name">Name</param>
		/// <param name="parentTable">Parent Table</param>
		/// <param name="parentColumn">Parent Column</param>
		/// <param name="childTable">Child Table</param>
		/// <param name="childColumn">Child Column</param>
		public NavigationRelation( string description, string name, string parentTable, string parentColumn, string childTable, string childColumn )
		{
			// Assigns fields directly, bypassing SetValue, so no change notification is raised
			// during construction.
			this.description = description;
			this.name = name;
			this.parentTable = parentTable;
			this.parentColumn = parentColumn;
			this.childTable = childTable;
			this.childColumn = childColumn;
		}

		/// <summary>
		/// The descriptive string
		/// </summary>
		[DataMember]
		public string Description
		{
			get { return this.description; }
			set { SetValue( ref this.description, value, "Description" ); }
		}

		/// <summary>
		/// Name/ID of the relation
		/// </summary>
		[DataMember]
		public string Name
		{
			get { return this.name; }
			set { SetValue( ref this.name, value, "Name" ); }
		}

		/// <summary>
		/// Parent (Master) table
		/// </summary>
		[DataMember]
		public string ParentTable
		{
			get { return this.parentTable; }
			set { SetValue( ref this.parentTable, value, "ParentTable" ); }
		}

		/// <summary>
		/// Parent (Master) table column
		/// </summary>
		[DataMember]
		public string ParentColumn
		{
			get { return this.parentColumn; }
			set { SetValue( ref this.parentColumn, value, "ParentColumn" ); }
		}

		/// <summary>
		/// Child (Detail) table
		/// </summary>
		[DataMember]
		public string ChildTable
		{
			get { return this.childTable; }
			set { SetValue( ref this.childTable, value, "ChildTable" ); }
		}

		/// <summary>
		/// Child (Detail table column
		/// </summary>
		[DataMember]
		public string ChildColumn
		{
			get { return this.childColumn; }
			set { SetValue( ref this.childColumn, value, "ChildColumn" ); }
		}
	}

	/// <summary>
	/// Definition of a sorting strategy for a column or group
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class SortDefinition : NotifyAndErrorsBase, ICloneable
	{
		/// <summary>
		/// Both start null on the parameterless constructor; nothing here checks SortDirection
		/// against a fixed set of values.
		/// </summary>
		private string columnName;
		private string sortDirection;

		/// <summary>
		/// Noparamenters contructor
		/// </summary>
		public SortDefinition()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="columnName">Column name</param>
		/// <param name="sortDirection">Sort Direction</param>
		public SortDefinition( string columnName, string sortDirection )
		{
			this.columnName = columnName;
			this.sortDirection = sortDirection;
		}

		/// <summary>
		/// Defines the column to which sort update applies
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string ColumnName
		{
			get { return this.columnName; }
			set { SetValue( ref this.columnName, value, "ColumnName" ); }
		}

		/// <summary>
		/// Defines a string representing the sort direction for the column
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string SortDirection
		{
			get { return this.sortDirection; }
			set { SetValue( ref this.sortDirection, value, "SortDirection" ); }
		}

		
		#region Public methods

		/// <summary>
		/// Implementation of ICloneable interface
		/// </summary>
		/// <returns>New object</returns>
		public object Clone()
		{
			// Copies fields directly, bypassing SetValue, so the clone raises no change
			// notifications while it is built.
			return new SortDefinition
			{
				columnName = this.columnName,
				sortDirection = this.sortDirection
			};
		}

		#endregion


	}

	/// <summary>
	/// Defines custom display name for Grid column headers
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class ColumnHeaderDefinition : NotifyAndErrorsBase, ICloneable
	{
		private string columnName;
		private string headerText;

		/// <summary>
		/// Noparamenters contructor
		/// </summary>
		public ColumnHeaderDefinition()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="columnName">Column name</param>
		/// <param name="headerText">Header Text</param>
		public ColumnHeaderDefinition( string columnName, string headerText )
		{
			this.columnName = columnName;
			this.headerText = headerText;
		}

		/// <summary>
		/// Defines the column to which the header text applies
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string ColumnName
		{
			get { return this.columnName; }
			set { SetValue( ref this.columnName, value, "ColumnName" ); }
		}

		/// <summary>
		/// Defines the text displayed in the column header
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string HeaderText
		{
			get { return this.headerText; }
			set { SetValue( ref this.headerText, value, "HeaderText" ); }
		}

		
		#region Public methods

		/// <summary>
		/// Implementation of ICloneable interface
		/// </summary>
		/// <returns>New object</returns>
		public object Clone()
		{
			// Copies fields directly; both values are strings, so the clone shares nothing mutable
			// with the source.
			return new ColumnHeaderDefinition
			{
				columnName = this.columnName,
				headerText = this.headerText
			};
		}

		#endregion
	}
}
