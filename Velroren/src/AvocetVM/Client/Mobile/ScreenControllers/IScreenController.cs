using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.Mobile.Screens;
using Velroren.AvocetVM.Client.Mobile.HandlerMessages;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Client.Mobile.TransactionHelpers;
using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Client.Screens;

namespace Velroren.AvocetVM.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// Drives one screen's data: loads it for a stop and navigation date, tracks the current record
    /// and saves, discards or deletes changes.
    /// </summary>
    public interface IScreenController : ILayoutMapManagerContainer, IControlMapManagerContainer,  IDisposable
    {
        IScreen Screen { get; set; }

        TransactionScreenType ScreenType { get; }

        ControlMapManager ControlMapManager { get; }

        string ScreenId { get; }

        string ScreenTitle { get; }

        string ScreenControllerTypeName { get; }

        Item Item { get; }
 
        string StopId { get; set; }

        /// <summary>
        /// Data context indices in the order they are processed; order matters when one context
        /// depends on rows from another.
        /// </summary>
        int[] OrderedDataContexts { get; }

        ScreenControllerInitStates InitStatus { get; set; }

        string InitErrorMessage { get; }

        /// <summary>
        /// Init this controller for the specified screen given the navigation info
        /// </summary>
        /// <returns>The controller.</returns>
        /// <param name="navParams">Nav parameters.</param>
        Task InitController(NavigationParams navParams);


        /// <summary>
        /// Called before the screen is to be updated with data based on the given navigation info
        /// </summary>
        Task<bool> UpdateScreenData(bool slim = false, bool forceRefresh = false, TransactionKey transactionKey = null);

        /// <summary>
        /// Applies the data loaded for the given screen parameters; refreshData forces a reload
        /// instead of reusing cached data.
        /// </summary>
        Task<bool> ApplyScreenData(ScreenParams screenParams, TransactionKey transactionKey = null, bool refreshData = false);

        /// <summary>
        /// Called before the screen is to be updated with slim data based on the given navigation info
        /// </summary>
        Task<bool> ApplyScreenDataSlim(ScreenParams screenParams, TransactionKey transactionKey = null, bool refreshData = false);

        /// <summary>
        /// Returns a list of data element keys for the current stop. Different screens should override
        /// the return values.
        /// </summary>
        /// <returns>The keys.</returns>
        IEnumerable<TransactionKey> GetTransactionKeys(DateTime? dayFilter = null);

        /// <summary>
        /// Type of the column used as the row title, so callers can format the value from
        /// GetTitleColumnValue.
        /// </summary>
        Type GetTitleColumnType(TransactionKey key);

        /// <summary>
        /// slim selects the reduced data path, the same one ApplyScreenDataSlim uses.
        /// </summary>
        Task<bool> SetCurrentRecord(bool slim, TransactionKey key);

        /// <summary>
        /// proposedDate may be null, in which case the implementation picks the date; the returned
        /// string identifies the new row.
        /// </summary>
        Task<string> NewDataRow(DateTime? proposedDate);

        Task<bool> SaveData();

        /// <summary>
        /// Check this before SaveData so the UI can disable saving instead of failing.
        /// </summary>
        bool CanSaveData();

        Task<bool> DeleteData();

        bool IsDirty { get; }

        DataRow CurrentRecord { get; }

        TransactionKey CurrentRowKey { get; }

        string RowIdColumnName { get; }

        string DatetimeColumnName { get; }

        string GetRowSubtitle(TransactionKey key);

        string GetTitleColumnValue(TransactionKey key);

        IEnumerable<string> GetTransactionTypes();

        /// <summary>
        /// Combines the create, read, update and delete rights for a row; the overload taking a key
        /// resolves the row first.
        /// </summary>
        Crud GetCombinedCrud(DataRow row);

        Crud GetCombinedCrud(TransactionKey key);

        DateTime NavigationDate { get; }

        PrimaryJoinDef PrimaryJoinDef { get; }

        void EndEdit();

        /// <summary>
        /// Has the data of the x-acted changed?
        /// </summary>
        /// <returns></returns>
        bool HasDataChanged();

        /// <summary>
        /// Has the current record changed and irrespective of
        /// dirty flag
        /// </summary>
        /// <returns></returns>
        bool HasCurrentRecordChanged();

        /// <summary>
        /// Drops unsaved edits; the result reports whether the discard went through.
        /// </summary>
        Task<bool> DiscardData();

        void GetLayoutMapId(object sender, GetLayoutMapIdArgs e);

        void BeforeLayoutConfigApplied(object sender, BeforeLayoutConfigAppliedArgs e); 

        void AfterLayoutConfigApplied(object sender, AfterLayoutConfigAppliedArgs e);


        /// <summary>
        /// Removes all the screen data from the cache and DataContexts
        /// </summary>
        void RemoveScreenData();


        /// <summary>
        /// Remove the screen data for the current stop and parent stop. This
        /// just reloads the diffjoin and does not also load the affected
        /// parent items
        /// </summary>
        void RemoveScreenData(ScreenParams screenParams);

        /// <summary>
        /// Updates the control binding values after item changes (as happens if coloring is applied)
        /// </summary>
        void UpdateControlValues();

        /// <summary>
        /// Method to recalculate data if the controller supports this
        /// </summary>
        void RecalculateData();

        /// <summary>
        /// The classic screen claims to have this specific callback, which fires during controller initialization
        /// </summary>
        event EventHandler<Client.UI.InputControlValueChangedArgs> InputControlValueChanged;

        event EventHandler<ValidationInfoMessage> ValidationChanged;

        event EventHandler<Velroren.AvocetVM.UI.StatusMessageEventArgs> StatusMessage;

        event EventHandler SaveCompleted;

        Velroren.AvocetVM.Validation.ValidationLevel GetRowValidationLevel(TransactionKey key);

        /// <summary>
        /// Sporadic screens record data at irregular times rather than once per navigation day.
        /// </summary>
        bool IsSporadic { get; }

        /// <summary>
        /// Returns the source for the given key
        /// </summary>
        /// <returns>The source.</returns>
        /// <param name="key">Key.</param>
        string GetSource(TransactionKey key);

        /// <summary>
        /// Set when a validation error status is raised before the input value change event, so
        /// handlers can avoid reporting it twice.
        /// </summary>
        bool IsErrorStatusFiredBeforeInputControlValueChange { get; set; }
    }
}
