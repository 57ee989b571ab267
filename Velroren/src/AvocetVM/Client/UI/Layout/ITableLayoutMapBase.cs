/*
 * Holds integer layout settings for unit size, column width, padding and row spacing, plus a tab
 * direction string, and accepts column definitions.
 */
using System;

namespace Velroren.AvocetVM.Client.UI.Layout
{
    public interface ITableLayoutMapBase
    {
        Int32 UnitPixels { get; set; }
        
        Int32 DefaultColumnSpaceWidth { get; set;}
       
        Int32 ColumnPadding { get; set; }
        
        Int32 RowSpacerHeight { get; set; }
        
        String TabDirection { get; set; }

        void AddColumnDefinition(TableLayoutColumnDefinition columnDef);
    }
}
