using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Velroren.AvocetVM.Navigation;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Navigation
{
	/// <summary>
    /// Base class for grid style options -- holds data entities
	/// </summary>
	[DataContract( Namespace="" )]
	public abstract class GridStyleOptions : NotifyAndErrorsBase
	{
		/// <summary>
		/// Parameterless constructor
		/// </summary>
		protected GridStyleOptions()
		{
		}
	}

	/// <summary>
	/// Font appearance settings for a grid cell -- holds data entities
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class FontAppearance : NotifyAndErrorsBase, ICloneable
	{
		#region Private data

		/// <summary>
		/// These four flags are not data members themselves; they reach the data contract and XML
		/// only through the *String properties below.
		/// </summary>
		private bool bold;
		private bool italic;
		private bool strikeout;
		private bool underline;
		private string name = "";
		/// <summary>
		/// -1 is the value a new instance starts with and keeps until a size is set or read back
		/// from serialized data.
		/// </summary>
		private float sizeInPoints = -1f;

		#endregion

		/// <summary>
		/// Parameterless constructor
		/// </summary>
		public FontAppearance()		
		{
		}


		#region Properties

		/// <summary>
		/// Boolean value to determine if text is bold
		/// </summary>
		[XmlIgnore]
		public bool Bold
		{
			get { return this.bold; }
			set { SetValueStruct( ref this.bold, value, "Bold" ); }
		}


		/// <summary>
		/// Special property needed to customize serialization into attributes instead of elements. Redirects calls to Bold.
		/// </summary>
		[XmlAttribute( "Bold" )]
		[DataMember]
		public string BoldString
		{
			// bool.ToString gives "True" or "False", and bool.Parse accepts either one in any
			// case, so values round-trip.
			get { return this.Bold.ToString(); }
			set
			{
				// Any parse failure, including a null or empty value, is rethrown as a
				// FormatException that names the attribute, so a bad file says which property is
				// at fault.
				try
				{
					// Goes through the Bold setter, so a deserialized value still raises change
					// notification.
					this.Bold = bool.Parse(value);
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "FontAppearance.Bold" ) );
				}
			}
		}

		
		/// <summary>
		/// Boolean value to determine if text is in italic
		/// </summary>
		[XmlIgnore]
		public bool Italic
		{
			get { return this.italic; }
			set { SetValueStruct( ref this.italic, value, "Italic" ); }
		}


		/// <summary>
		/// Special property needed to customize serialization into attributes instead of elements. Redirects calls to Italic.
		/// </summary>
		[XmlAttribute( "Italic" )]
		[DataMember]
		public string ItalicString
		{
			get { return this.Italic.ToString(); }
			set
			{
				try
				{
					this.Italic = bool.Parse(value);
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "FontAppearance.Italic" ) );
				}
			}
		}


		/// <summary>
		/// The name of the font to be used in the grid cell.
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string Name
		{
			get { return this.name; }
			set { SetValue( ref this.name, value, "Name" ); }
		}

		/// <summary>
		/// Font size
		/// </summary>
		[XmlIgnore]
		public float SizeInPoints
		{
			get { return this.sizeInPoints; }
			set { SetValueStruct( ref this.sizeInPoints, value, "SizeInPoints" ); }
		}


		/// <summary>
		/// Special property needed to customize serialization into attributes instead of elements. Redirects calls to Font size.
		/// </summary>
		[XmlAttribute( "SizeInPoints" )]
		[DataMember]
		public string SizeInPointsString
		{
			// Uses the invariant culture, like WidthString, so 10.5 is always written as "10.5".
			get { return this.SizeInPoints.ToString( CultureInfo.InvariantCulture ); }
			set
			{
				try
				{
					// Reads the invariant form first; a value that does not parse that way is
					// read with the current culture, as earlier data was written.
					float size;
					this.SizeInPoints = float.TryParse( value, NumberStyles.Float, CultureInfo.InvariantCulture, out size ) ? size : float.Parse( value );
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "FontAppearance.SizeInPoints" ) );
				}
			}
		}

		
		/// <summary>
		/// Boolean value to determine if text is strikeout
		/// </summary>
		[XmlIgnore]
		public bool Strikeout
		{
			get { return this.strikeout; }
			set { SetValueStruct( ref this.strikeout, value, "Strikeout" ); }
		}


		/// <summary>
		/// Special property needed to customize serialization into attributes instead of elements. Redirects calls to Strikeout.
		/// </summary>
		[XmlAttribute( "Strikeout" )]
		[DataMember]
		public string StrikeoutString
		{
			get { return this.Strikeout.ToString(); }
			set
			{
				try
				{
					this.Strikeout = bool.Parse(value);
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "FontAppearance.Strikeout" ) );
				}
			}
		}


		/// <summary>
		/// Boolean value to determine if text is underlined
		/// </summary>
		[XmlIgnore]
		public bool Underline
		{
			get { return this.underline; }
			set { SetValueStruct( ref this.underline, value, "Underline" ); }
		}


		/// <summary>
		/// Special property needed to customize serialization into attributes instead of elements. Redirects calls to Underline.
		/// </summary>
		[XmlAttribute( "Underline" )]
		[DataMember]
		public string UnderlineString
		{
			get { return this.Underline.ToString(); }
			set
			{
				try
				{
					this.Underline = bool.Parse(value);
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "FontAppearance.Underline" ) );
				}
			}
		}

		
		#endregion

		
		#region Public methods

		/// <summary>
		/// Clones FontAppearance instance
		/// </summary>
		/// <param name="fontAppearance">Object instance to clone</param>
		/// <returns>Cloned object that equals input instance</returns>
		public static FontAppearance Clone( FontAppearance fontAppearance )
		{
			// Null-tolerant wrapper so callers can clone an optional font without checking first;
			// a null input gives a null result.
			if (fontAppearance != null)
			{
				return fontAppearance.Clone() as FontAppearance;
			}

			return null;
		}
		
		/// <summary>
		/// Implementation of ICloneable interface
		/// </summary>
		/// <returns>New object</returns>
		public object Clone()
		{
			// Fields are copied directly, bypassing SetValueStruct, so no notifications are
			// raised; every field is a value type or a string, so the copy is complete.
			return new FontAppearance
			{
				bold = this.bold,
				italic = this.italic,
				name = this.name,
				sizeInPoints = this.sizeInPoints,
				strikeout = this.strikeout,
				underline = this.underline,
			};
		}

		#endregion
	}

	/// <summary>
	/// ColumnAppearance holds settings for coloring, font, and numeric conditional appearance rules
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class ColumnAppearanceBase : NotifyAndErrorsBase
	{
		#region Private data

		/// <summary>
		/// Protected so that derived Clone implementations can copy them straight into the new
		/// instance without raising notifications.
		/// </summary>
		protected string textColorName;
		protected string backgroundColorName;
		protected string negativeTextColorName;
		protected string negativeBackgroundColorName;
		protected string emptyBackgroundColorName;
		protected FontAppearance cellFont;
		/// <summary>
		/// The field and property are named numericAppearances and ConditonalAppearances, but
		/// change notification is raised as "NumericAppearances".
		/// </summary>
		protected List<ConditonalAppearance> numericAppearances;

		#endregion

		/// <summary>
		/// Parameterless constructor
		/// </summary>
		public ColumnAppearanceBase()
		{
		}


		#region Properties

		/// <summary>
		/// Name of the color that should be used for shading cell text. Name corresponds to the property names of AvocetColors class.
		/// </summary>
		[XmlIgnore]
		[XmlAttribute]
		[DataMember]
		public string TextColorName
		{
			// Color names are free strings; nothing here checks them against a palette.
			get { return this.textColorName; }
			set { SetValue( ref this.textColorName, value, "TextColorName" ); }
		}


		/// <summary>
		/// Name of the color that should be used for shading cell background. Name corresponds to the property names of AvocetColors class.
		/// </summary>
		[XmlIgnore]
		[XmlAttribute]
		[DataMember]
		public string BackgroundColorName
		{
			get { return this.backgroundColorName; }
			set { SetValue( ref this.backgroundColorName, value, "BackgroundColorName" ); }
		}


		/// <summary>
		/// Name of the color that should be used for shading cell text when it contains negative value. Name corresponds to the property names of AvocetColors class.
		/// </summary>
		[XmlIgnore]
		[XmlAttribute]
		[DataMember]
		public string NegativeTextColorName
		{
			get { return this.negativeTextColorName; }
			set { SetValue( ref this.negativeTextColorName, value, "NegativeTextColorName" ); }
		}


		/// <summary>
		/// Name of the color that should be used for shading cell background when it contains negative value. Name corresponds to the property names of AvocetColors class.
		/// </summary>
		[XmlIgnore]
		[XmlAttribute]
		[DataMember]
		public string NegativeBackgroundColorName
		{
			get { return this.negativeBackgroundColorName; }
			set { SetValue( ref this.negativeBackgroundColorName, value, "NegativeBackgroundColorName" ); }
		}


		/// <summary>
		/// Name of the color that should be used for shading cell background when the cell contains no data. Name corresponds to the property names of AvocetColors class.
		/// </summary>
		[XmlIgnore]
		[XmlAttribute]
		[DataMember]
		public string EmptyBackgroundColorName
		{
			get { return this.emptyBackgroundColorName; }
			set { SetValue( ref this.emptyBackgroundColorName, value, "EmptyBackgroundColorName" ); }
		}

		/// <summary>
		/// Font settings for a grid cell
		/// </summary>
		[DataMember]
		public FontAppearance CellFont
		{
			get { return this.cellFont; }
			set { SetValue( ref this.cellFont, value, "CellFont" ); }
		}

		/// <summary>
		/// Collection of conditional appearance rules for numeric data
		/// </summary>
		[DataMember]
		public List<ConditonalAppearance> ConditonalAppearances
		{
			get { return this.numericAppearances; }
			// The property name passed is "NumericAppearances", not the property's own name, so
			// bindings listening for ConditonalAppearances will not see this change.
			set { SetValue( ref this.numericAppearances, value, "NumericAppearances" ); }
		}
	
		#endregion


		#region Private methods

		/// <summary>
		/// Clones the list of conditional appearances
		/// </summary>
		/// <returns>A new instance of a list</returns>
		protected List<ConditonalAppearance> _CloneConditionalAppearances()
		{
			// A null list stays null in the clone rather than becoming an empty list, so a round
			// trip keeps the difference between "unset" and "no rules".
			if (this.numericAppearances != null)
			{
				List<ConditonalAppearance> list = new List<ConditonalAppearance>();
				foreach (ConditonalAppearance filtDef in this.numericAppearances)
				{
					// Each rule is cloned, so changes to the copy do not reach the source's rules;
					// a rule whose Clone returns a different type would end up as null in the
					// list.
					ConditonalAppearance newFilt = filtDef.Clone() as ConditonalAppearance;
					list.Add( newFilt );
				}

				return list;
			}
			else
			{
				return null;
			}
		}

		#endregion
	}

	/// <summary>
	/// Settings for look and feel of a grid column, as well as conditional appearance rules for numeric cells -- holds data entities
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class ColumnStyleOptions : ColumnAppearanceBase, ICloneable
	{
		#region Private data

		/// <summary>
		/// These fields are copied in Clone together with the inherited appearance fields; a new
		/// field must be added there as well.
		/// </summary>
		private string textHAlign;
		private string columnName;
		private string toolTipText;
		private string displayFormat;
		private string formula;
		private double width;

		#endregion

		/// <summary>
		/// Parameterless constructor
		/// </summary>
		public ColumnStyleOptions()
		{
		}
		
		/// <summary>
		/// Name of the column
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string ColumnName
		{
			get { return this.columnName; }
			set { SetValue( ref this.columnName, value, "ColumnName" ); }
		}

		
		/// <summary>
		/// Column width
		/// </summary>
		[XmlIgnore]
		public double Width
		{
			get { return this.width; }
			set { SetValueStruct( ref this.width, value, "Width" ); }
		}


		/// <summary>
		/// Special property needed to customize serialization into attributes instead of elements.
		/// </summary>
		[XmlAttribute( "Width" )]
		[DataMember]
		public string WidthString
		{
			// Uses the invariant culture in both directions, so the width round-trips on any
			// device locale: 120.5 is always written as "120.5".
			get { return this.Width.ToString( CultureInfo.InvariantCulture ); }
			set
			{
				try
				{
					// NumberStyles.Any also accepts thousands separators, currency symbols and
					// parentheses, so "1,200" parses as 1200.
					this.Width = double.Parse( value, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat );
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "ColumnStyleOptions.Width" ) );
				}
			}
		}

		/// <summary>
		/// Text to display in column header as a tool tip
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string ToolTipText
		{
			get { return this.toolTipText; }
			set { SetValue( ref this.toolTipText, value, "ToolTipText" ); }
		}

		
		/// <summary>
		/// This is a .NET format specifier the defines how the cell values should be displayed
		/// </summary>
		[DataMember]
		public string DisplayFormat
		{
			get { return this.displayFormat; }
			set { SetValue( ref this.displayFormat, value, "DisplayFormat" ); }
		}

		/// <summary>
		/// Builds a cell value from multiple columns within the grid.
		/// </summary>
		[DataMember]
		public string Formula
		{
			get { return this.formula; }
			set { SetValue( ref this.formula, value, "Formula" ); }
		}


		/// <summary>
		/// This value defines horizontal alignment of cells within the column
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string TextHAlign
		{
			get { return this.textHAlign; }
			set { SetValue( ref this.textHAlign, value, "TextHAlign" ); }
		}


		#region Public methods

		/// <summary>
		/// Implementation of ICloneable interface
		/// </summary>
		/// <returns>New object</returns>
		public object Clone()
		{
			// The new object is built field by field so no notifications fire; only CellFont and
			// ConditonalAppearances go through setters.
			ColumnStyleOptions newStyleOptions = new ColumnStyleOptions();

			newStyleOptions.columnName = columnName;
			newStyleOptions.toolTipText = toolTipText;
			newStyleOptions.width = width;
			newStyleOptions.displayFormat = displayFormat;
			newStyleOptions.formula = formula;
			newStyleOptions.textHAlign = textHAlign;

			// toolTipText is assigned a second time here with the same value.
			newStyleOptions.toolTipText = toolTipText;
			newStyleOptions.textColorName = textColorName;
			newStyleOptions.backgroundColorName = backgroundColorName;
			newStyleOptions.negativeTextColorName = negativeTextColorName;
			newStyleOptions.negativeBackgroundColorName = negativeBackgroundColorName;
			newStyleOptions.emptyBackgroundColorName = emptyBackgroundColorName;
			// Font and rules are cloned so the copy shares no mutable objects with the source;
			// both stay null when the source is null.
			newStyleOptions.CellFont = FontAppearance.Clone( cellFont );
			newStyleOptions.ConditonalAppearances = _CloneConditionalAppearances();

			return newStyleOptions;
		}
		
		#endregion
	}

	/// <summary>
	/// Describes settings that specify color and font for a grid. This is the base class for GridAppearance that contains all the settings for the grid other than conditional appearance rules. It allows GridAppearance to use drop-down lists to query for column names.
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class GridStyle : NotifyAndErrorsBase, ICloneable
	{
		#region Private data

		/// <summary>
		/// The bool fields reach serialization only through the *String properties, and they are
		/// written as elements rather than attributes.
		/// </summary>
		private bool enableFilter;

        private bool showSummaryHeader;

        private bool exportSummaryFormatting;

		private bool enableGroupBy;

		private bool performRowResizing;

		//specifies a filter extension window
		private string filterExt = "";

		#endregion

		/// <summary>
		/// Parameterless constructor
		/// </summary>
		public GridStyle()
		{
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public GridStyle( bool enableFilter, bool enableGroupBy, bool performRowResizing )
		{
			this.enableFilter = enableFilter;
			this.enableGroupBy = enableGroupBy;
			this.performRowResizing = performRowResizing;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public GridStyle( bool enableFilter, bool enableGroupBy, bool performRowResizing, string filterExt )
		{
			this.enableFilter = enableFilter;
			this.enableGroupBy = enableGroupBy;
			this.performRowResizing = performRowResizing;
			// filterExt defaults to an empty string, but this constructor can set it to null.
			this.filterExt = filterExt;
		}


		#region Public properties

		/// <summary>
		/// Indicated if End-user is allowed to manipulate column filtering dynamically (at runtime).
		/// </summary>
		[XmlIgnore]
		public bool EnableFilter
		{
			get { return this.enableFilter; }
			set { SetValueStruct( ref this.enableFilter, value, "EnableFilter" ); }
		}


		/// <summary>
		/// Special property needed to customize serialization into elements
		/// </summary>
		[DataMember( Name = "EnableFilter" )]
		[XmlElement( ElementName = "EnableFilter", IsNullable = true )]
		public string EnableFilterString
		{
			// Unlike FontAppearance, these String setters write the field directly and bypass
			// SetValueStruct, so deserialized values raise no change notification.
			get { return this.enableFilter.ToString(); }
			set
			{
				try
				{
					this.enableFilter = bool.Parse( value );
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "GridStyle.EnableFilter" ) );
				}
			}
		}





        /// <summary>
        /// Determines whether the summary row shows the column summary names in the first cell or not
        /// </summary>
        [XmlIgnore]
        public bool ShowSummaryHeader
        {
            get { return this.showSummaryHeader; }
            set { SetValueStruct( ref this.showSummaryHeader, value, "ShowSummaryHeader" ); }
        }


		/// <summary>
		/// Special property needed to customize serialization into elements
		/// </summary>
		[DataMember( Name = "ShowSummaryHeader" )]
		[XmlElement( ElementName = "ShowSummaryHeader", IsNullable = true )]
		public string ShowSummaryHeaderString
		{
			// Convert.ToString(bool) gives the same "True"/"False" text as bool.ToString, so it
			// parses back the same way.
			get { return Convert.ToString( this.showSummaryHeader ); }
			set 
			{
				try
				{
                    this.showSummaryHeader = bool.Parse(value);
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "GridStyle.ShowSummaryHeader" ) );
				}
			}
		}




        /// <summary>
        /// Determines whether the Excel export will use formatting if the ShowSummaryHeader is true
        /// </summary>
        [XmlIgnore]
        public bool ExportSummaryFormatting
        {
            get { return this.exportSummaryFormatting; }
            set { SetValueStruct( ref this.exportSummaryFormatting, value, "ExportSummaryFormatting" ); }
        }


		/// <summary>
		/// Special property needed to customize serialization into elements
		/// </summary>
		[DataMember( Name = "ExportSummaryFormatting" )]
		[XmlElement( ElementName = "ExportSummaryFormatting", IsNullable = true )]
		public string ExportSummaryFormattingString
		{
			get { return Convert.ToString( this.exportSummaryFormatting ); }
			set 
			{
				try
				{
                    this.exportSummaryFormatting = bool.Parse(value);
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "GridStyle.ExportSummaryFormatting" ) );
				}
			}
		}




		/// <summary>
		/// Indicates whether the EnableGroupBy capability is enabled or not. Not used currently
		/// </summary>
		[XmlIgnore]
		public bool EnableGroupBy
		{
			get { return this.enableGroupBy; }
			set { SetValueStruct( ref this.enableGroupBy, value, "EnableGroupBy" ); }
		}


		/// <summary>
		/// Special property needed to customize serialization into elements
		/// </summary>
		[DataMember( Name = "EnableGroupBy" )]
		[XmlElement( ElementName = "EnableGroupBy", IsNullable = true )]
		public string EnableGroupByString
		{
			get { return this.enableGroupBy.ToString(); }
			set
			{
				try
				{
					this.enableGroupBy = bool.Parse( value );
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "GridStyle.EnableGroupBy" ) );
				}
			}
		}


		/// <summary>
		/// Indicates whether PerformRowResizing capability is enabled or not. Not used currently
		/// </summary>
		[XmlIgnore]
		public bool PerformRowResizing
		{
			get { return this.performRowResizing; }
			set { SetValueStruct( ref this.performRowResizing, value, "PerformRowResizing" ); }
		}


		/// <summary>
		/// Special property needed to customize serialization into elements
		/// </summary>
		[DataMember( Name = "PerformRowResizing" )]
		[XmlElement( ElementName = "PerformRowResizing", IsNullable = true )]
		public string PerformRowResizingString
		{
			get { return this.performRowResizing.ToString(); }
			set
			{
				try
				{
					this.performRowResizing = bool.Parse( value );
				}
				catch (Exception)
				{
					throw new FormatException( ResMgr.GetStringFormat( "Serialization.BadInputValue", "'{0}' is not a valid value for {1}", value, "GridStyle.PerformRowResizing" ) );
				}
			}
		}

		/// <summary>
		/// The name of a registered UI filter extension instance that should be displayed along with the grid.
		/// </summary>
		[DataMember]
		public string FilterExt
		{
			get { return this.filterExt; }
			set { SetValue( ref this.filterExt, value, "FilterExt" ); }
		}
		
		#endregion


		#region Public methods

		/// <summary>
		/// Implementation of ICloneable interface
		/// </summary>
		/// <returns>New object</returns>
		public object Clone()
		{
			// The first four values are copied through fields; the two summary flags go through
			// their setters and so raise notifications on the new object.
			return new GridStyle
			{
				enableFilter = this.enableFilter,
				enableGroupBy = this.enableGroupBy,
				filterExt = this.filterExt,
				performRowResizing = this.performRowResizing,
                ShowSummaryHeader = this.ShowSummaryHeader,
                ExportSummaryFormatting = this.ExportSummaryFormatting

            };
		}

		#endregion
	}

	/// <summary>
	/// Describes settings for filtering a grid column. This is the class for ColumnFilterCollection in GridAppearance.
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class ColumnFilterOptions : NotifyAndErrorsBase, ICloneable
	{
		#region Private data

		private string columnName;
		/// <summary>
		/// Starts as an empty list so AddFilter works on a default instance; the two-argument
		/// constructor can replace it with null, which would make AddFilter throw.
		/// </summary>
		private List<FilterDef> filterSet = new List<FilterDef>();

		#endregion


		/// <summary>
		/// Parameterless constructor
		/// </summary>
		public ColumnFilterOptions()
		{
		}

		/// <summary>
		/// Constructor from data entities
		/// </summary>
		public ColumnFilterOptions( string colName, List<FilterDef> filters )
		{
			columnName = colName;
			// The caller's list is stored, not copied, so later changes to it show up in this
			// filter.
			filterSet = filters;
		}

		#region Public methods

		/// <summary>
		/// Add a FilterDef to FilterSet list
		/// </summary>
		public void AddFilter( FilterDef.LogicalOperator logOp, FilterDef.FilterOperation filtOp, string val )
		{
			filterSet.Add( new FilterDef( logOp, filtOp, val ) );
		}

		#endregion

		#region Properties

		/// <summary>
		/// Name of the column to which the filter applies
		/// </summary>
		[DataMember]
		public string ColumnName
		{
			get { return this.columnName; }
			set { SetValue( ref this.columnName, value, "ColumnName" ); }
		}


		/// <summary>
		/// An array of individual FilterDef objects that should be appled to the column. Individual filters are separated by logical operators.
		/// </summary>
		[DataMember]
		public List<FilterDef> FilterSet
		{
			get { return this.filterSet; }
			set { SetValue( ref this.filterSet, value, "FilterSet" ); }
		}

		#endregion


		#region Public methods

		/// <summary>
		/// Implementation of ICloneable interface
		/// </summary>
		/// <returns>New object</returns>
		public object Clone()
		{
			// The filter set is deep-cloned; a null set stays null in the copy.
			return new ColumnFilterOptions
			{
				columnName = this.columnName,
				FilterSet = this._CloneFilterSet()
			};

		}

		#endregion



		#region Private methods

		/// <summary>
		/// Clones the list of filters
		/// </summary>
		/// <returns><see cref="System.Collections.Generic.List{FilterDef}"/> : cloned filter set</returns>
		private List<FilterDef> _CloneFilterSet()
		{
			// Keeps the null-versus-empty distinction in the clone.
			if (this.filterSet == null) return null;

			List<FilterDef> list = new List<FilterDef>();
			foreach (FilterDef filtDef in this.filterSet)
			{
				FilterDef newFilt = filtDef.Clone() as FilterDef;
				list.Add( newFilt );
			}

			return list;
		}

		#endregion
	}

	/// <summary>
	/// Expresses a filtering operation.
	/// </summary>
	[Serializable]
	[DataContract( Namespace="" )]
	public class FilterDef : NotifyAndErrorsBase, ICloneable
	{
		#region Enumerations

		/// <summary>
		/// Operators that may be applied to constrain the values of records being filtered.
		/// </summary>
		public enum FilterOperation
		{
			/// <summary>
			/// Member order fixes the numeric values, and the two grid-specific enums below are
			/// defined in terms of them, so members must not be reordered or inserted in the
			/// middle.
			/// </summary>
			Equals,
			NotEquals,
			StartsWith,
			Contains,
			EndsWith,
			DoesNotContain,
			GreaterThan,
			GreaterThanOrEqualTo,
			LessThan,
			LessThanOrEqualTo,
			Like,
			Match,
			DoesNotStartWith,
			DoesNotEndWith,
			DoesNotMatch,
			NotLike,
			ContainedIn,
			NotContainedIn,

			/// <summary>
			/// IsNull and IsNotNull appear in neither grid-specific enum, so a value mapped across
			/// to those types by number has no named member there.
			/// </summary>
			IsNull,
			IsNotNull
		}

		/// <summary>
		/// Operations that are supported by the Infragistics UltraWinGrid.
		/// </summary>
		public enum UltraWinGridFilterOperation
		{
			/// <summary>
			/// Each member takes its value from FilterOperation, so a cast between the two enums
			/// keeps the same meaning.
			/// </summary>
			Equals = FilterOperation.Equals,
			NotEquals = FilterOperation.NotEquals,
			StartsWith = FilterOperation.StartsWith,
			Contains = FilterOperation.Contains,
			EndsWith = FilterOperation.EndsWith,
			DoesNotContain = FilterOperation.DoesNotContain,
			GreaterThan = FilterOperation.GreaterThan,
			GreaterThanOrEqualTo = FilterOperation.GreaterThanOrEqualTo,
			LessThan = FilterOperation.LessThan,
			LessThanOrEqualTo = FilterOperation.LessThanOrEqualTo,
			Like = FilterOperation.Like,
			Match = FilterOperation.Match,
			DoesNotStartWith = FilterOperation.DoesNotStartWith,
			DoesNotEndWith = FilterOperation.DoesNotEndWith,
			DoesNotMatch = FilterOperation.DoesNotMatch,
			NotLike = FilterOperation.NotLike
		}


		/// <summary>
		/// Operations that are supported by the Telerik RadGridView.
		/// </summary>
		public enum RadGridViewFilterOperation
		{
			/// <summary>
			/// This subset differs from the UltraWinGrid one: it has ContainedIn and NotContainedIn
			/// but lacks Like, Match and the negated forms.
			/// </summary>
			Equals = FilterOperation.Equals,
			NotEquals = FilterOperation.NotEquals,
			StartsWith = FilterOperation.StartsWith,
			Contains = FilterOperation.Contains,
			EndsWith = FilterOperation.EndsWith,
			GreaterThan = FilterOperation.GreaterThan,
			GreaterThanOrEqualTo = FilterOperation.GreaterThanOrEqualTo,
			LessThan = FilterOperation.LessThan,
			LessThanOrEqualTo = FilterOperation.LessThanOrEqualTo,
			DoesNotContain = FilterOperation.DoesNotContain,
			ContainedIn = FilterOperation.ContainedIn,
			NotContainedIn = FilterOperation.NotContainedIn,
		}


		/// <summary>
		/// Operators that are used to combine two FilterDef objects to facilitate filtering on more than a single operation.
		/// </summary>
		public enum LogicalOperator
		{
			/// <summary>
			/// OR is 0, so a FilterDef made with the parameterless constructor starts with OR and
			/// with Equals as its operation.
			/// </summary>
			OR,
			AND
		}

		#endregion

		#region Private data

		private LogicalOperator logical;
		private FilterOperation operation;
		private string filterVal;

		#endregion

		/// <summary>
		/// Parameterless constructor
		/// </summary>
		public FilterDef()
		{
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="logOp">Logical operator</param>
		/// <param name="filtOp">Filter operation</param>
		/// <param name="val">Filter value</param>
		public FilterDef( LogicalOperator logOp, FilterOperation filtOp, string val )
		{
			logical = logOp;
			operation = filtOp;
			filterVal = val;
		}


		#region Properties

		/// <summary>
		/// Logical operator that effectively defines the total operation
		/// </summary>
		[DataMember]
		public LogicalOperator LogicalOp
		{
			get { return this.logical; }
			set { SetValueStruct( ref this.logical, value, "LogicalOp" ); }
		}


		/// <summary>
		/// Filter operation
		/// </summary>
		[DataMember]
		public FilterOperation Operation
		{
			get { return this.operation; }
			set { SetValueStruct( ref this.operation, value, "Operation" ); }
		}


		/// <summary>
		/// Filter value
		/// </summary>
		[DataMember]
		public string Value
		{
			get { return this.filterVal; }
			// Notification is raised as "FilterValue", not with the property's own name "Value".
			set { SetValue( ref this.filterVal, value, "FilterValue" ); }
		}

		#endregion


		#region Public methods

		/// <summary>
		/// Implementation of ICloneable interface
		/// </summary>
		/// <returns>New object</returns>
		public object Clone()
		{
			// Copies fields directly; enums and a string mean the copy shares nothing mutable with
			// the source.
			return new FilterDef
			{
				logical = logical,
				operation = operation,
				filterVal = filterVal
			};
		}

		#endregion
	}
}
