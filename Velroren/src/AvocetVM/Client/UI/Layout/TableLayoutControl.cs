/*
 * Layout control that carries table placement settings: column, column span, row and group breaks,
 * border style, dock, display style and width. Dock, display style and width are nullable and stay
 * null until assigned.
 */
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Utilities;
using System.Dynamic;

namespace Velroren.AvocetVM.Client.UI.Layout
{
	public class TableLayoutControl : LayoutControlBase
	{
		/// <summary>
		/// Defaults: a span of one column starting at column 0, beginning a new row but not a new
		/// group.
		/// </summary>
		private int _columnSpan = 1;
		private int _column = 0;
		private bool _isNewRow = true;
		private bool _isNewGroup = false;
		private TableLayoutGroupBorderStyle _groupBorderStyle;
		private DockStyle? _dock;
		private TableLayoutControlDisplayStyle? _displayStyle;
		private int? _width;

		public TableLayoutControl()
			: base()
		{
		}

		public TableLayoutControl(ILayoutMap parent, string id)
			: base(parent, id)
		{
		}

		public int ColumnSpan
		{
			get { return _columnSpan; }
			set { _columnSpan = value; }
		}

		public int Column
		{
			get { return _column; }
			set { _column = value; }
		}

		public bool IsNewRow
		{
			get { return _isNewRow; }
			set { _isNewRow = value; }
		}

		public bool IsNewGroup
		{
			get { return _isNewGroup; }
			set { _isNewGroup = value; }
		}

		public TableLayoutGroupBorderStyle GroupBorderStyle
		{
			get { return _groupBorderStyle; }
			set { _groupBorderStyle = value; }
		}

		public DockStyle? Dock
		{
			get { return _dock; }
			set { _dock = value; }
		}

		public TableLayoutControlDisplayStyle? DisplayStyle
		{
			get { return _displayStyle; }
			set { _displayStyle = value; }
		}

		public int? Width 
		{
			get
			{
				return _width; 
			}
			set
			{
				_width = value;
			}
		}

		/// <summary>
		/// The table-specific fields are copied directly in the initializer. The base-class state
		/// is copied by CopyForClone, which also receives newParent and is called with deep set to
		/// true.
		/// </summary>
		public override ILayoutControl DeepClone(ILayoutMap newParent)
		{
			var tlcClone = new TableLayoutControl()
				{
					_column = this._column,
					_columnSpan = this._columnSpan,
					_displayStyle = this._displayStyle,
					_dock = this._dock,
					_groupBorderStyle = this._groupBorderStyle,
					_isNewGroup = this._isNewGroup,
					_isNewRow = this._isNewRow,
					_width = this._width
				};

			tlcClone.CopyForClone(this, newParent, deep: true);
			return tlcClone;
		}
	}
}
