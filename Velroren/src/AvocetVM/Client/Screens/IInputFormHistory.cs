/*
 * Declares the history grid a form talks to, so screen code works with rows, columns and listeners
 * instead of platform control types. SetHistoryData fills the grid from a DataTable plus
 * control-map, input-control, listener, filter and host objects, and returns the grid typed as
 * object. Code then moves through records with CurrentRecord, TrySetCurrentRecord, AddNewRow and
 * DeleteSelectedRecords, and attaches, removes or clears listeners separately.
 */
using System.Collections.Generic;
using System.Data;
using Velroren.AvocetVM.Client.Controls;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Navigation;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Screens
{
    /// <summary>
    /// Adapted from attempt to avoid coding with direct references to controls in targeted platforms.
    /// </summary>
    public interface IInputFormHistory
    {
        void AdjustToUom (ControlMap map);
        void SetPickerValues (string key, string columnName, IEnumerable<KeyValuePair<object, string>> values);

        IEnumerable<string> GetColumnNames (string key);

        void SetColumnOrder (string key, IEnumerable<string> columnNames);

        void HideColumn (string key, string columnName);

        DataRow CurrentRecord { get; }

        /// <summary>
        /// Returns bool, so callers should check the result before treating CurrentRecord as this
        /// row.
        /// </summary>
        bool TrySetCurrentRecord (DataRow row);

        void DeleteSelectedRecords ();

        object HistoryGrid { get; }
        object GetHistoryGrid ();
        void SortHistoryGrid ();

        bool AddNewRow (DataRow newRow);

        object SetHistoryData (GridStyleOptions gridOptions, DataTable historyTable,
            ControlMapManager controlMapManager, IInputControlManager inputControlManager, HistoryHostListener listener,
            List<FilterEntry> filterEntries, IInputFormHost inputFormHost, string rowIdColumn, bool fixOpenSaveColumns = false);

        /// <summary>
        /// Differs from the other SetHistoryData overload only in taking no GridStyleOptions; both
        /// default fixOpenSaveColumns to false.
        /// </summary>
        object SetHistoryData (DataTable historyTable,
            ControlMapManager controlMapManager, IInputControlManager inputControlManager, HistoryHostListener listener,
            List<FilterEntry> filterEntries, IInputFormHost inputFormHost, string rowIdColumn, bool fixOpenSaveColumns = false);

        IEnumerable<HistoryHostListener> Listeners { get; }
        GridStyleOptions GetGridStyle ();
        void SetGridStyle (GridStyleOptions gso);
        void EndEdit ();

        void ClearHistoryData ();
        void ClearListeners ();
        void AttachListener (HistoryHostListener listener);
        void RemoveListener (HistoryHostListener listener);
    }
}
