/*
 * Plain data holders for table layouts: tab-direction codes, border info for a group, a group id,
 * and a column definition. XmlSerializer reads and writes the column definition through string
 * attributes backed by nullable integers.
 */
using System;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.UI.Layout;

namespace Velroren.AvocetVM.Client.UI.Layout
{
	public class TableLayoutMapTabDirection
	{
		/// <summary>
		/// These are string constants rather than an enum, so callers compare them as strings.
		/// </summary>
		public const string Horizontal = "H";
		public const string Vertical = "V";
	}

	#region TableLayout classes
	public class TableLayoutMapBorderInfo
	{
		#region AttributesAndProperties

		private TableLayoutGroupBorderStyle _groupBorderStyle;

		public TableLayoutGroupBorderStyle GroupBorderStyle
		{
			get { return _groupBorderStyle; }
			set { _groupBorderStyle = value; }
		}

		private int _startRowIndex;

		public int StartRowIndex
		{
			get { return _startRowIndex; }
			set { _startRowIndex = value; }
		}

		private int _rowSpan;

		public int RowSpan
		{
			get { return _rowSpan; }
			set { _rowSpan = value; }
		}

		private string _id;

		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}

		private int _columns;

		public int Columns
		{
			get { return _columns; }
			set { _columns = value; }
		}
		#endregion

		/// <summary>
		/// A new border record has no columns, a row span of zero and a StartRowIndex of -1.
		/// </summary>
		public TableLayoutMapBorderInfo(String id, TableLayoutGroupBorderStyle groupBorderStyle)
		{
			this._id = id;
			this._groupBorderStyle = groupBorderStyle;
			this._columns = 0;
			this._rowSpan = 0;
			this._startRowIndex = -1;
		}
	}

	internal class TableLayoutMapGroupInfo
	{
		private string _id;

		public TableLayoutMapGroupInfo(String id)
		{
			this._id = id;
		}

		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}
	}


	public class TableLayoutColumnDefinition : IDeepCloneable<TableLayoutColumnDefinition>
	{
		public TableLayoutColumnDefinition()
		{

		}

		/// <summary>
		/// All four copied fields are value types, so this memberwise copy shares no state with the
		/// original.
		/// </summary>
		public TableLayoutColumnDefinition DeepClone()
		{
			return new TableLayoutColumnDefinition
			{
				_column = this._column,
				_leftPadding = this._leftPadding,
				_rightPadding = this._rightPadding,
				_spacingWidth = this._spacingWidth
			};
		}

		private int _column;
		[XmlAttribute("Column")]
		public int Column
		{
			get { return _column; }
			set { _column = value; }
		}

		private int? _spacingWidth;
		/// <summary>
		/// XmlSerializer binds the SpacingWidth attribute to this string property, not to
		/// SpacingWidth. When _spacingWidth is null the getter returns null, which leaves the
		/// attribute out of the output. The setter parses the text with
		/// TypeConvertUtils.ToNullableInt.
		/// </summary>
		[XmlAttribute("SpacingWidth")]
		public string SpacingWidthRaw
		{
			get
			{
				string value = null;
				if (_spacingWidth.HasValue) value = _spacingWidth.Value.ToString();
				return value;
			}
			set
			{
				_spacingWidth = TypeConvertUtils.ToNullableInt(value);
			}
		}

		/// <summary>
		/// Typed view of the same field. XmlIgnore stops it from being serialized alongside
		/// SpacingWidthRaw.
		/// </summary>
		[XmlIgnore]
		public int? SpacingWidth
		{
			get { return _spacingWidth; }
			set { _spacingWidth = value; }
		}

		private int? _leftPadding;
		/// <summary>
		/// Same string-to-nullable pattern as SpacingWidthRaw, for left padding.
		/// </summary>
		[XmlAttribute("LeftPadding")]
		public string LeftPaddingRaw
		{
			get
			{
				string value = null;
				if (_leftPadding.HasValue) value = _leftPadding.Value.ToString();
				return value;
			}

			set
			{
				_leftPadding= TypeConvertUtils.ToNullableInt(value);
			}
		}


		[XmlIgnore]
		public int? LeftPadding
		{
			get { return _leftPadding; }
			set { _leftPadding = value; }
		}

		private int? _rightPadding;
		/// <summary>
		/// Same string-to-nullable pattern, for right padding.
		/// </summary>
		[XmlAttribute("RightPadding")]
		public string RightPaddingRaw
		{
			get
			{
				string value = null;
				if (_rightPadding.HasValue) value = _rightPadding.Value.ToString();
				return value;
			}

			set
			{
				_rightPadding = TypeConvertUtils.ToNullableInt(value);
			}
		}

		[XmlIgnore]
		public int? RightPadding
		{
			get { return _rightPadding; }
			set { _rightPadding = value; }
		}
	}
	#endregion
}
