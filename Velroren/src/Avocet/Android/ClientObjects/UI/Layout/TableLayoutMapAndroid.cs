#region Using Directives

using System.Collections.Generic;
using System.Diagnostics;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Client.UI.Layout;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;

#if WINDOWS
using Velroren.Avocet.WinForm.ClientObjects.UI.Controls;
using Velroren.Avocet.WinForm.ClientObjects.UI.Layout.Forms;
using Velroren.Avocet.WinForm.ClientObjects.UI.Layout;
using Velroren.Avocet.UI.Controls.WinForms;
using Velroren.Avocet.UI.Layout.WinForms;
using Velroren.Avocet.UI.Controls;
using Velroren.Avocet.UI.Layout;
using TreeNode = System.Windows.Forms.TreeNode;
using System.Windows.Forms;
using Velroren.AvocetVM.Client.Screens;
using System.Linq;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.User;
using Velroren.AvocetVM.Client;
#elif __IOS__
using Velroren.Avocet.iOS.ClientObjects.UI.Layout;
using Velroren.Avocet.iOS.Utilities;
using UIKit;
using Velroren.Avocet.iOS.ClientObjects.ViewController;
using Velroren.Avocet.iOS.ClientObjects.UI.Controls;
using Velroren.AvocetVM.Client.Screens;
#elif __ANDROID__
using Android.Content;
using Activity = Android.App.Activity;
using Android.Widget;
using Android.Views;
using Android.Graphics;
#endif

#endregion

namespace Velroren.Avocet.Android.ClientObjects.UI.Layout
{
    public class TableLayoutMapAndroid : TableLayoutMapBase
    {
        #region Members

        int _unitPixels;

        internal enum BorderPanelBorderLocation
        {
            OuterEdge,
            Midpoint
        }

        internal enum BorderPanelOrientation
        {
            Top,
            TopRight,
            Right,
            BottomRight,
            Bottom,
            BottomLeft,
            Left,
            TopLeft
        }

        int _defaultColumnSpaceWidth;
        int _columnPadding;
        int _rowSpacerHeight;
        string _tabDirection;

        Dictionary<int, TableLayoutColumnDefinition> _columnDefLookup = new Dictionary<int, TableLayoutColumnDefinition>();

        const int _controlZIndex = 10;
        const int _layoutColumnsPerLogicalColumn = 5;   // Number of RL columns that each logical column takes up
        const int _leftPaddingOffset = 0;
        const int _labelOffset = 1;
        const int _inputOffset = 2;
        const int _rightPaddingOffset = 3;
        const int _columnSpacerOffset = 4;

        #endregion Members

        #region Constructors

        private TableLayoutMapAndroid()
        {

        }

        public TableLayoutMapAndroid(int dataContext, Velroren.AvocetVM.UI.LayoutMapSource source)
            : base(dataContext, source)
        {
        }
        #endregion Constructors

        #region Properties
        public int UnitPixels
        {
            get { return _unitPixels; }
            set { _unitPixels = value; }
        }

        /// <summary>
        /// The default width to use for columns that do not have a width against the column definition
        /// </summary>
        public int DefaultColumnSpaceWidth
        {
            get { return _defaultColumnSpaceWidth; }
            set { _defaultColumnSpaceWidth = value; }
        }

        /// <summary>
        /// The space between each control
        /// </summary>
        public int ColumnPadding
        {
            get { return _columnPadding; }
            set { _columnPadding = value; }
        }

        /// <summary>
        /// The space between each control
        /// </summary>
        public int RowSpacerHeight
        {
            get { return _rowSpacerHeight; }
            set { _rowSpacerHeight = value; }
        }

        public string TabDirection
        {
            get
            {
                return _tabDirection;
            }
            set
            {
                _tabDirection = value;
            }
        }
        #endregion

        public override ILayoutMap DeepClone()
        {
            TableLayoutMapAndroid clonedMap = new TableLayoutMapAndroid();
            clonedMap.UnitPixels = this._unitPixels;
            clonedMap.CopyForClone(this, true);

            return clonedMap;

        }

        public override void AddColumnDefinition(Velroren.AvocetVM.Client.UI.Layout.TableLayoutColumnDefinition columnDef)
        {

            if (columnDef != null && columnDef.Column >= 0)
            {
                _columnDefLookup[columnDef.Column] = columnDef;
            }
            
        }

        int _PopulateLayoutMatrix(Velroren.AvocetVM.UI.Layout.ILayoutForm layoutForm, Velroren.AvocetVM.UI.IControlMapManagerContainer cmmContainer, List<List<TableLayoutControl>> visibleLayoutMatrix, List<TableLayoutMapBorderInfo> borderInfoList)
        {
            ControlMapManager cmm = cmmContainer.GetControlMapManager(this.DataContext);

            // Increase the matrix size when needed
            int maxColumns = 0;

            List<TableLayoutControl> rowInfo = null;
            TableLayoutMapBorderInfo currentBorderInfo = new TableLayoutMapBorderInfo(MiscUtils.NewVmId(), TableLayoutGroupBorderStyle.None);

            foreach (TableLayoutControl tlControl in this.Controls)
            {
                ControlMap cm = cmm.GetControlMap(tlControl.Id);
                if (cm == null)
                {
                    throw new VmLogicalException("No ControlMap found for id=" + tlControl.Id);
                }

                // Apply IsVisible to ControlMap before accessing
                if (tlControl.IsVisible.HasValue)
                {
                    cm.IsVisible = tlControl.IsVisible.Value;
                }

                // Apply IsReadOnly to ControlMap before accessing
                if (tlControl.IsReadOnly.HasValue)
                {
                    cm.IsReadOnly = tlControl.IsReadOnly.Value;
                }
                else
                {
                    cm.ResetIsReadOnly();
                }

                // Apply IsMandatory to ControlMap before accessing
                if (tlControl.IsMandatory.HasValue)
                {
                    cm.IsMandatory = tlControl.IsMandatory.Value;
                }
                else
                {
                    cm.ResetIsMandatory();
                }

                bool ctlVisible =
                    cm.IsControlVisible(ControlTypesEnum.ControlType_Main) ||
                    cm.IsControlVisible(ControlTypesEnum.ControlType_ComboBox) ||
                    cm.IsControlVisible(ControlTypesEnum.ControlType_AutoCompleteBox);

                // If no row yet or a new row is needed...
                if ((rowInfo is null) || (tlControl.IsNewRow && rowInfo.Count > 0))
                {
                    // ... create a new row
                    rowInfo = new List<TableLayoutControl>();
                    visibleLayoutMatrix.Add(rowInfo);

                    // It's a new group if explicitly specified or there's no row yet.
                    if (tlControl.IsNewGroup)
                    {
                        currentBorderInfo = new TableLayoutMapBorderInfo(MiscUtils.NewVmId(), tlControl.GroupBorderStyle);
                    }

                    borderInfoList.Add(currentBorderInfo);
                }
                else if (tlControl.IsNewRow && rowInfo.Count == 0 && tlControl.IsNewGroup && borderInfoList.Count > 0)
                {
                    currentBorderInfo = new TableLayoutMapBorderInfo(MiscUtils.NewVmId(), tlControl.GroupBorderStyle);
                    borderInfoList[borderInfoList.Count - 1] = currentBorderInfo;
                }

                if (ctlVisible)
                {
                    // Extend the row matrix with null TableLayoutControls up to the current position
                    while (rowInfo.Count < tlControl.Column)
                    {
                        rowInfo.Add(null);
                    }

                    // Add this control as many times as its column span
                    for (int i = 0; i < tlControl.ColumnSpan; i++)
                    {
                        rowInfo.Add(tlControl);
                    }
                }

                // Apply visible to all members of the group
                layoutForm.ApplyVisibility(cm);
            }

            for (int idx = visibleLayoutMatrix.Count - 1; idx >= 0; idx--)
            {
                if (visibleLayoutMatrix[idx].Count == 0)
                {
                    visibleLayoutMatrix.RemoveAt(idx);
                    borderInfoList.RemoveAt(idx);
                }
            }

            // Normalise the row lengths such that all rows have the same number of columns
            for (int rowIdx = 0; rowIdx < visibleLayoutMatrix.Count; rowIdx++)
            {
                if (visibleLayoutMatrix[rowIdx].Count > borderInfoList[rowIdx].Columns)
                {
                    // The number of columns in this group is updated to the maximum of all the rows in the group
                    borderInfoList[rowIdx].Columns = visibleLayoutMatrix[rowIdx].Count;
                }

                if (visibleLayoutMatrix[rowIdx].Count > maxColumns)
                {
                    maxColumns = visibleLayoutMatrix[rowIdx].Count;
                }
            }

            TableLayoutMapBorderInfo prevBorderInfo = null;
            for (int rowIdx = 0; rowIdx < borderInfoList.Count; rowIdx++)
            {
                if (borderInfoList[rowIdx] != prevBorderInfo)
                {
                    // Update group start row
                    borderInfoList[rowIdx].StartRowIndex = rowIdx;
                }

                // Someone else could update the RowSpan so we have to always increment this
                borderInfoList[rowIdx].RowSpan++;

                prevBorderInfo = borderInfoList[rowIdx];
            }

            return maxColumns;
        }

        public override void Layout(Context context, ILayoutForm layoutForm, IControlMapManagerContainer cmmContainer)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            ControlMapManager cmm = cmmContainer.GetControlMapManager(this.DataContext);

            ViewGroup layoutPanel = layoutForm.GetLayoutContainer(DataContext) as ViewGroup;

            if (layoutPanel != null)
            {
                List<List<TableLayoutControl>> visibleLayoutMatrix = new List<List<TableLayoutControl>>(this.ControlCount);
                List<TableLayoutMapBorderInfo> borderInfoList = new List<TableLayoutMapBorderInfo>();

                int maxColumns = this._PopulateLayoutMatrix(layoutForm, cmmContainer, visibleLayoutMatrix, borderInfoList);

                (context as Activity).RunOnUiThread(() => {
                    // Empty the container
                    layoutPanel.RemoveAllViews();
                    layoutPanel.SetPadding(0, 0, 0, 0);
                 });

                // Hide those controls that aren't being layed out
                LayoutMapUtils.HideUnlistedControls(this, cmmContainer, layoutForm);

                // Start the table layout
                TableLayoutMapBorderInfo prevBorderInfo = null;
                int tabIndex = 0;

                int rowCounter = 0;
                int backgroundCycle = 0;

                for (int rowInfoIdx = 0; rowInfoIdx < visibleLayoutMatrix.Count; rowInfoIdx++)
                {
                    List<TableLayoutControl> rowInfo = visibleLayoutMatrix[rowInfoIdx];
                    TableLayoutMapBorderInfo currentBorderInfo = borderInfoList[rowInfoIdx];

                    // Determine whether we are in a group or that we are starting a new group
                    bool isNewGroup = (currentBorderInfo != prevBorderInfo);

                    // Apply the layout for each control
                    for (int ctlIdx = 0; ctlIdx < rowInfo.Count; ctlIdx++)
                    {
                        if (rowInfo[ctlIdx] != null)
                        {

                            bool isFirstColumn = (ctlIdx == 0);
                            bool isLastColumn = (ctlIdx == rowInfo.Count - 1);

                            if (isFirstColumn || rowInfo[ctlIdx] != rowInfo[ctlIdx - 1])  // Row spanning the same control more than once (e.g. <cn id="Enclosed area" c="0" cs="4" />) is for white space fill.  This causes a Xamarin crash 
                            {
                                TableLayoutControl tlControl = rowInfo[ctlIdx];

                                ControlMap cm = cmm.GetControlMap(tlControl.Id);

                                View labelControl = layoutForm.GetGroupLabelControlByName(cm.DataContext, cm.LabelControl) as View;
                                View displayControl = layoutForm.GetControlByName(cm.DataContext, cm.DisplayControl) as View;

                                var inputControl = layoutForm.GetControlByName(cm.DataContext, cm.InputControl) as View;

                                int currentTabIndex = _GetTabIndex(1000, rowInfoIdx, maxColumns, ctlIdx, currentBorderInfo);

                                if (labelControl != null)
                                {

                                    (context as Activity).RunOnUiThread(() =>
                                    {


                                        layoutPanel.AddView(labelControl);
                                    });
                                }

                                if (inputControl != null && displayControl == null)
                                {

                                    (context as Activity).RunOnUiThread(() =>
                                    {

                                        if (!inputControl.Visibility.Equals(ViewStates.Gone) && !inputControl.Visibility.Equals(ViewStates.Invisible))
                                        {

                                            if (backgroundCycle++ % 2 == 0)
                                            {
                                                inputControl.SetBackgroundColor(Color.White);
                                            }
                                            else
                                            {
                                                inputControl.SetBackgroundColor(new Color(240, 240, 240, 255));
                                            }
                                        }

                                        var parent = inputControl?.Parent;

                                        var vg = parent as ViewGroup;

                                        if (vg != null)
                                        {
                                            vg.RemoveView(inputControl);
                                        }

                                        layoutPanel.AddView(inputControl);
                                    });
                                    
                                }

                                prevBorderInfo = currentBorderInfo;
                            }
                        }
                    }

                    rowCounter++;
                }
            }
        }

        /// <summary>
        /// Calculates the tab index for the cell
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        int _GetTabIndex(int baseTabIndex, int rowIndex, int columnCount, int columnIndex, TableLayoutMapBorderInfo currentBorderInfo)
        {
            int tabIndex = baseTabIndex;

            switch (_tabDirection)
            {
                case "H":
                    tabIndex = baseTabIndex + (columnCount * rowIndex) + columnIndex;
                    break;
                case "V":
                    tabIndex =
                        baseTabIndex +
                        (columnCount * currentBorderInfo.StartRowIndex) +
                        (columnIndex * currentBorderInfo.RowSpan) +
                        (rowIndex - currentBorderInfo.StartRowIndex);
                    break;
            }

            return tabIndex;
        }
    }
}
