/*
 * Declares a navigator that holds the user's item selection, a single navigation date or a From–To
 * range, filter entries and a link back to the input form host. RefreshAllData reloads the data,
 * and one overload also takes lists of item ids to select. The Before events take CancelEventArgs,
 * so a handler can veto a selection change or a reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.UI
{
    public interface INavigator
    {
        bool AllowDateChanges {get; set;}
        string SelectionOnLoad { get; set; }
        string NavigationType { get; set; }
        DateTime NavigationDate { get; set; }
        DateTime NavigationFromDate { get; set; }
        DateTime NavigationToDate { get; set; }
        bool IgnoreNavigatorOverride { get; set; }
        IInputFormHost InputFormHost { get; set; }
        List < ItemSelection > SelectedItems { get; }
        void SelectItems(IEnumerable< ItemSelection> selection);
        DataRow[] SelectedRows { get; }
        List<FilterEntry> FilterEntryColl { get; set; }
        bool Multiselect { get; set; }

        void Reset();
        bool RefreshAllData(bool bReload);
        /// <summary>
        /// selectionItemIds has the same List of List of string shape as the one
        /// IInputFormHost.RefreshNavigator takes.
        /// </summary>
        bool RefreshAllData(bool bReload, List<List<string>> selectionItemIds);

        event EventHandler<CancelEventArgs> BeforeSelectionChanged;
        event EventHandler SelectionChanged;
        event EventHandler<CancelEventArgs> BeforeNavReload;
        event EventHandler NavReloading;
        event EventHandler AfterNavReload;
    }
}
