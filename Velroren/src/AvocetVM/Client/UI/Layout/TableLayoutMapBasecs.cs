using System;
using System.Linq;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Client;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.UI.Layout;

namespace Velroren.AvocetVM.Client.UI.Layout
{
    /// <summary>
    /// Abstract base class for <see cref="LayoutMapMTCol"/> and <see cref="LayoutMapStCol"/> containing multi-column layout information.
    /// </summary>
    public abstract class TableLayoutMapBase : LayoutMapBase, ITableLayoutMapBase
    {

        /// <summary>
        /// The pixel length associated with one of the lengths of measure specified in configuration.
        /// This value is relative and is interpreted by the target view layer (such as Silverlight).
        /// </summary>
        public int UnitPixels { get; set; }

        /// <summary>
        /// Gets or sets the default column space width -- that is, when a filler column named by prefix "spacer-column" is encountered,
        /// how large should used space be assigned to the column?
        /// </summary>
        public int DefaultColumnSpaceWidth { get; set; }

        /// <summary>
        /// Gets or sets the column padding--the space between columns
        /// </summary>
        public int ColumnPadding { get; set; }
        /// <summary>
        /// Gets or sets the space (in pixels) of height by which rows are vertically spaced from eachother
        /// </summary>
        public int RowSpacerHeight { get; set; }

        /// <summary>
        /// Gets or sets the tab direction: left to right, right to left, or an unset string.
        /// </summary>
        public string TabDirection { get; set; }

        /// <summary>
        /// A protected constructor which takes no parameters, and is meant to be called by derived object constructors
        /// </summary>
        protected TableLayoutMapBase()
            : base()
        { 
        }

        /// <summary>
        /// A parameterized, protected constructor, which takes a layout map source and a data context. Meant to be called by derived object constructors
        /// </summary>
        /// <param name="dataContext">The layout map data context used to nest configuration contexts across types and sub-types</param>
        /// <param name="source">Single, combined, and ordered source of layout data used to execute layout algorithms</param>
        protected TableLayoutMapBase(int dataContext, LayoutMapSource source)
            :base(dataContext, source)
        {
        }

        /// <summary>
        /// Adds the column definition
        /// </summary>
        /// <param name="columnDef">The column def.</param>
        public abstract void AddColumnDefinition(TableLayoutColumnDefinition columnDef);
    }
}
