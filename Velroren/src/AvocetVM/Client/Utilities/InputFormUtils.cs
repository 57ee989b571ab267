#region Using directives
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Android.Views;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.UI.Status;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Validation;
#endregion


namespace Velroren.AvocetVM.Client.Utilities
{
  /// <summary>
  /// Utility methods common to InputFormUtilities and operating frames.
  /// </summary>
  public static class InputFormUtils
  {
    /// <summary>
    /// Gets the screen config xml string used to show a message when the screen has no config (SCRVM_V1).
    /// The string is in the form of: <config />.
    /// </summary>
    public static string EmptyScreenConfig
    {
      // The element has no children, so any lookup of text, titleRes or toolbarSet in it finds
      // nothing and callers fall back to their defaults.
      get { return "<config />"; }
    }

    /// <summary>
    /// Adjusts the toolbar elements to the provided security.
    /// </summary>
    /// <param name="toolbar">The toolbar containing the tools to adjust.</param>
    /// <param name="typeCrud">The security to adjust against.</param>
    public static void AdjustToolbarToSecurity(IDynamicToolContainer toolbar, Crud typeCrud)
    {
      // A null toolbar is tolerated and nothing changes. Only the Delete tool follows the
      // security; the other tools are left as they are.
      if (toolbar != null)
      {
        toolbar.EnableTool("Delete", typeCrud.Delete);
      }
    }


    /// <summary>
    /// Recursive helper for gathering the descendants of a control.
    /// </summary>
    /// <param name="toReturn">
    /// The list to add the descendants to.  Should be instantiated at the first call of this method.
    /// </param>
    /// <param name="control">The parent control.</param>
    private static void _DescendantsAndSelfHelper(List<View> toReturn, View control)
    {
      // Pre-order walk: a control is added before its children, so the list starts with the root.
      // A null control adds nothing.
      if (control != null)
      {
        toReturn.Add(control);

        if (control is ViewGroup)
        {
          // Only ViewGroups have children to visit; leaf views end the recursion here.
          foreach (View child in AndroidUtils.ChildrenOfType<View>(control as ViewGroup))
          {
            _DescendantsAndSelfHelper(toReturn, child);
          }
        }
      }
    }


    /// <summary>
    /// Callback method for cleanup of an IAsyncResult after BeginInvoke.
    /// </summary>
    /// <param name="ar">The IAsyncResult.</param>
    public static void DoNothingAsyncCallback(IAsyncResult ar)
    {
    }


    /// <summary>
    /// Gets the toolbar set IDs used in diagnostic mode.
    /// </summary>
    /// <returns>The toolbar set IDs.</returns>
    public static IEnumerable<string> GetDiagnosticModeToolbarSetIds()
    {
      // Always returns a list, empty when the mode is off, so callers can concatenate the result
      // without a null check.
      List<string> toReturn = new List<string>();

      if (UIUtils.IsInDiagnosticMode)
      {
        toReturn.Add("DiagnosticInfo");
      }

      return toReturn;
    }
    

    /// <summary>
    /// Gets the toolbar set IDs used in design mode.
    /// </summary>
    /// <returns>The toolbar set IDs.</returns>
    public static IEnumerable<string> GetDesignModeToolbarSetIds()
    {
      // Always returns a list, empty outside design mode, so callers can concatenate the result
      // without a null check.
      List<string> toReturn = new List<string>();

      if (UIUtils.IsInDesignMode)
      {
        toReturn.Add("DesignMode");
      }

      return toReturn;
    }


    /// <summary>
    /// Gets the ColExg property definitions as a DataTable.
    /// </summary>
    /// <returns>The property definitions</returns>
    public static DataTable GetPropertyDataSource()
    {
      // Each item type gives one header row whose property columns stay DBNull, followed by one
      // row per visible property. For example, a type with three properties, one of them hidden,
      // gives three rows.
      DataTable dtSource = new DataTable();

      int typeNameOrdinal = dtSource.Columns.Add("TYPE_NAME", typeof(string)).Ordinal;
      int typeLabelOrdinal = dtSource.Columns.Add("TYPE_LABEL", typeof(string)).Ordinal;
      int propertyNameOrdinal = dtSource.Columns.Add("PROPERTY_NAME", typeof(string)).Ordinal;
      int propertyTypeOrdinal = dtSource.Columns.Add("PROPERTY_TYPE", typeof(string)).Ordinal;
      int propertyLabelOrdinal = dtSource.Columns.Add("PROPERTY_LABEL", typeof(string)).Ordinal;

      foreach (ItemDef itemDef in ItemTypeDefCache.GetItemDefs())
      {
        SerializableDictionary<string, ItemPropertyDef> defs = ItemTypeDefCache.GetPropertyDefs(itemDef.Type);

        DataRow dr = dtSource.NewRow();
        dr[typeNameOrdinal] = itemDef.Type;
        dr[typeLabelOrdinal] = itemDef.Label;

        dtSource.Rows.Add(dr);

        foreach (ItemPropertyDef def in defs.Values)
        {
          // Hidden properties are never offered as choices.
          if (!def.Hidden)
          {
            DataRow drResult = dtSource.NewRow();
            drResult[typeNameOrdinal] = itemDef.Type;
            drResult[typeLabelOrdinal] = itemDef.Label;

            drResult[propertyNameOrdinal] = def.Name;
            drResult[propertyTypeOrdinal] = def.Type;
            drResult[propertyLabelOrdinal] = def.LabelWithUom;

            dtSource.Rows.Add(drResult);
          }
        }
      }

      return dtSource;
    }


    /// <summary>
    /// Gets all of the transaction type defs that reference the specified item type name.
    /// </summary>
    /// <param name="itemTypeName">The type name of the item to find references for.</param>
    /// <returns>The transaction type defs that reference the specified item type name.</returns>
    public static List<ItemDef> GetReferencedTransactionDefinitions(string itemTypeName)
    {
      List<ItemDef> toReturn = new List<ItemDef>();

      foreach (ItemDef transactionDef in ItemTypeDefCache.GetItemDefs())
      {
        if (transactionDef.TypeClass == "TRANSACTION")
        {
          // This type name matches every transaction definition, without checking any ITEM_ID
          // reference.
          if (itemTypeName == "SCREEN_CFG_REF")
          {
            toReturn.Add(transactionDef);
            continue;
          }
          ItemReferenceDef reference;
          // Transactions without an ITEM_ID reference definition are never returned for other type
          // names.
          if (ItemTypeDefCache.TryGetReferenceDef(transactionDef.Type, "ITEM_ID", out reference)
              && reference.ValidTypes.Contains(itemTypeName))
          {
            toReturn.Add(transactionDef);
          }
        }
      }

      return toReturn;
    }

    /// <summary>
    /// Shows a validation status message from the set of Errors and Warnings of the provided error containers.
    /// </summary>
    /// <param name="messageRaiser">The object raising the message.</param>
    /// <param name="errorContainers">The error containers to parse for errors and warnings.</param>
    public static void ShowValidationStatusMessage(IStatusMessageRaiser messageRaiser, params RowErrorDescriptorContainer[] errorContainers)
    {
      // Get the error and warning counts
      int errorCount = 0;
      int warningCount = 0;
      // An empty params array leaves both counts at zero, which leads to the empty validation
      // message.
      foreach (RowErrorDescriptorContainer container in errorContainers)
      {
        errorCount += container.GetDescriptorCount(ValidationLevel.Error);
        warningCount += container.GetDescriptorCount(ValidationLevel.Warning);
      }

      StatusMessageEventArgs args = null;
      // Errors take precedence over warnings. Both use the same caption, and only the level
      // differs.
      if (errorCount > 0)
      {
        args = new StatusMessageEventArgs(
          ValidationLevel.Error,
          ResMgr.GetString("Screen.Generic.ValidationErrorsExistCaption", "Validation errors exist."));
      }
      else if (warningCount > 0)
      {
        args = new StatusMessageEventArgs(
          ValidationLevel.Warning,
          ResMgr.GetString("Screen.Generic.ValidationErrorsExistCaption", "Validation errors exist."));
      }
      else
      {
        // Raised even when nothing is wrong, so any message shown earlier gets replaced.
        args = StatusMessageEventArgs.CreateEmptyValidationMessage();
      }

      // Raise the event
      messageRaiser.RaiseStatusMessage(messageRaiser, args);
    }


    // Gets all validations, registers them to the Control Manager.
    public static void RegisterValidations(
      IInputControlManager inputControlManager,
      ValidationManager validationManager,
      string itemId,
      string transactionType)
    {
      foreach (IValidation validation in validationManager.GetValidations(itemId, transactionType))
      {
        // Validations with no target column, or with an invalid one, are skipped.
        if (validation.TargetValueColRef != null && validation.TargetValueColRef.IsValid)
        {
          inputControlManager.TryRegisterInput(validation.TargetValueColRef.ColumnName);
        }
      }
    }


    /// <summary>
    /// Gets the focused control from the supplied control.
    /// </summary>
    /// <param name="control">
    /// The control to get the focused control from.  
    /// If this control is a ViewGroup then the descendants will be checked for HasFocus.
    /// </param>
    /// <returns>The focused control and null if no controlshas focus.</returns>
    public static View GetFocusedControl(View control)
    {
      // The search follows only the first child that reports HasFocus. A ViewGroup with no focused
      // child returns null, even when the group itself has focus.
      if (control is ViewGroup)
      {
        foreach (View child in AndroidUtils.ChildrenOfType<View>(control as ViewGroup))
        {
          if (child.HasFocus)
          {
            return GetFocusedControl(child);
          }
        }

        return null;
      }
      
      // The control must not be null here: the type test above is false for null, and this
      // property access would then throw.
      if (control.HasFocus)
      {
        return control;
      }

      return null;
    }


    /// <summary>
    /// Gets all elements with the name toolbarSet in the provided config node.
    /// </summary>
    /// <param name="configNode">The config node.</param>
    /// <returns>The toolbars.</returns>
    public static string[] GetToolbarSetNames(XElement configNode)
    {
      string[] toolbarNames = null;
      if (configNode != null)
      {
        // Only direct child elements named toolbarSet are matched. If there are none, or
        // configNode is null, the method returns null rather than an empty array.
        IEnumerable<XElement> toolbarSets = configNode.XPathSelectElements("toolbarSet");
        if (toolbarSets != null && toolbarSets.HasValues())
        {
          toolbarNames = new string[toolbarSets.GetCount()];
          int index = 0;
          foreach (XElement element in toolbarSets)
          {
            // The element's text is the toolbar set name.
            toolbarNames[index] = element.Value;
            index++;
          }
        }
      }

      return toolbarNames;
    }

    /// <summary>
    /// Gets the next row in a data view as based on the next row in the view for the date in the global date.
    /// </summary>
    /// <param name="view">The data view.</param>
    /// <param name="currentRow">The current row.</param>
    /// <param name="datetimeColumnName">The datetime column name.</param>
    /// <returns>The next row.</returns>
    public static DataRow GetNextRow(DataView view, DataRow currentRow, string datetimeColumnName)
    {
      DataRow nextRow = null;
      if ((currentRow != null) && (currentRow.RowState != DataRowState.Deleted)
        && currentRow.Table.Columns.Contains(datetimeColumnName))
      {
        // Rows with a null date in the column have no position and give no next row.
        DateTime? currentDate = currentRow.GetNullableDateTime(datetimeColumnName);
        if (currentDate != null)
        {
          int lastIndex = view.Count - 1;
          // Find searches the view's sort key, so the view must be sorted on this datetime column
          // alone.
          int currentIndex = view.Find(currentDate.Value);
          if (currentIndex <= (lastIndex - 1))
          {
            int newRowIndex = currentIndex + 1;
            DateTime? nextDate = view[newRowIndex][datetimeColumnName].ToNullableDateTime();
            // Rows whose date is not later than the current date are stepped over, so records that
            // share the current timestamp are not returned as "next".
            while (nextDate <= currentDate && newRowIndex <= lastIndex)
            {
              newRowIndex += 1;
              nextDate = newRowIndex <= lastIndex ? view[newRowIndex][datetimeColumnName].ToNullableDateTime() : null;
            }

            if (newRowIndex <= lastIndex)
            {
              nextRow = view[newRowIndex].Row;
            }
          }
        }
      }

      return nextRow;
    }


    /// <summary>
    /// Gets the next row in a data view as based on the current row.
    /// </summary>
    /// <param name="view">The data view.</param>
    /// <param name="currentRow">The current row.</param>
    /// <param name="datetimeColumnName">The property to order the view by.</param>
    /// <param name="inventoryRowId">The inventory Row Id property.</param>
    /// <returns>The next row.</returns>
    public static DataRow GetNextRow(DataView view, DataRow currentRow, string datetimeColumnName, string inventoryRowId)
    {
      DataRow nextRow = null;
      if ((currentRow != null) && (currentRow.RowState != DataRowState.Deleted)
        && currentRow.Table.Columns.Contains(datetimeColumnName)
        && currentRow.Table.Columns.Contains(inventoryRowId))
      {
        DateTime? currentDate = currentRow.GetNullableDateTime(datetimeColumnName);
        String rowId = currentRow.GetString(inventoryRowId);
        if (currentDate != null && !rowId.IsNullOrEmpty())
        {
          // The key order must match the view's sort: the datetime column first, then the row id
          // column.
          Object[] searchKey = new Object[] { currentDate.Value, rowId };
          int lastIndex = view.Count - 1;
          int currentIndex = view.Find((Object[])searchKey);
          if (currentIndex <= (lastIndex - 1))
          {
            int newRowIndex = currentIndex + 1;
            DateTime? nextDate = view[newRowIndex][datetimeColumnName].ToNullableDateTime();
            // Rows whose date is not later than the current date are stepped over, so records that
            // share the current timestamp are not returned as "next".
            while (nextDate <= currentDate && newRowIndex <= lastIndex)
            {
              newRowIndex += 1;
              nextDate = newRowIndex <= lastIndex ? view[newRowIndex][datetimeColumnName].ToNullableDateTime() : null;
            }

            if (newRowIndex <= lastIndex)
            {
              nextRow = view[newRowIndex].Row;
            }
          }
        }
      }

      return nextRow;
    }


    /// <summary>
    /// Finds the DataRowView in the view that has a DateTime column before the specified asOf date.
    /// If none is found this method returns null.
    /// </summary>
    /// <param name="view">The DataView to search.</param>
    /// <param name="columnName">The name of the DateTime column in the view.</param>
    /// <param name="asOf">The date to search by.</param>
    /// <returns>The found row, or null.</returns>
    public static DataRow FindRowBeforeDate(DataView view, string columnName, DateTime asOf)
    {
      DataRow foundRow = null;
      // Returns null for a null view or a missing column instead of throwing.
      if ((view != null) && view.Table.Columns.Contains(columnName))
      {
        int ordinal = view.Table.Columns[columnName].Ordinal;
        DataRowView foundRowView = null;

        // The view must be in ascending date order. The scan stops at the first date on or after
        // asOf and keeps the last row before it. With dates 1, 3, 5 and asOf 4, the result is the
        // row dated 3. With asOf 3, it is the row dated 1.
        foreach (DataRowView rowview in view)
        {
          // Rows whose column value is not a DateTime, DBNull included, are ignored rather than
          // ending the scan.
          DateTime? colDate = rowview[ordinal] as DateTime?;
          if (colDate != null)
          {
            if (asOf <= colDate)
            {
              break;
            }
            foundRowView = rowview;
          }
        }

        if (foundRowView != null)
        {
          foundRow = foundRowView.Row;
        }
      }

      return foundRow;
    }


    /// <summary>
    /// Gets the row that represents the previous record on based on the provided current row and datetime column name.
    /// </summary>
    /// <param name="view">The view to navigate.</param>
    /// <param name="currentRow">The current row.</param>
    /// <param name="datetimeColumnName">The property to order the view by.</param>
    /// <returns>The previous row.</returns>
    public static DataRow GetPreviousRow(DataView view, DataRow currentRow, string datetimeColumnName)
    {
      DataRow previousRow = null;
      if ((currentRow != null) && (currentRow.RowState != DataRowState.Deleted))
      {
        // Unlike the other overloads, a missing column is not checked for here and throws.
        DateTime? currentDate = currentRow[datetimeColumnName] as DateTime?;
        if ((currentDate != null))
        {
          // Find relies on the view being sorted on this datetime column.
          int viewIndex = view.Find(currentDate.Value);
          if (viewIndex >= 1)
          {
            int index = viewIndex - 1;
            // The empty-bodied loop walks backwards past rows whose date is not earlier than the
            // current date.
            for (DateTime x = ((DateTime)view[index][datetimeColumnName]);
              x >= currentDate && index >= 0;
              index--, x = index >= 0 ? ((DateTime)view[index][datetimeColumnName]) : x)
            {
            }

            if (index >= 0)
            {
              previousRow = view[index].Row;
            }
          }
        }
      }

      return previousRow;
    }


    /// <summary>
    /// Gets the row that represents the previous record on based on the provided current row and property to order the view by.
    /// </summary>
    /// <param name="view">The view to navigate.</param>
    /// <param name="currentRow">The current row.</param>
    /// <param name="datetimeColumnName">The datetime column name.</param>
    /// <param name="inventoryRowId">The inventory row Id column name.</param>
    /// <returns>The previous date row.</returns>
    public static DataRow GetPreviousRow(DataView view, DataRow currentRow, string datetimeColumnName, string inventoryRowId)
    {
      DataRow previousRow = null;
      if ((currentRow != null) && (currentRow.RowState != DataRowState.Deleted)
        && currentRow.Table.Columns.Contains(datetimeColumnName)
        && currentRow.Table.Columns.Contains(inventoryRowId))
      {
        DateTime? currentDate = currentRow.GetNullableDateTime(datetimeColumnName);
        String rowId = currentRow.GetString(inventoryRowId);
        if (currentDate != null && !rowId.IsNullOrEmpty())
        {
          Object[] searchKey = new Object[] { currentDate.Value, rowId };
          // The key order must match the view's sort: datetime first, then the row id.
          int viewIndex = view.Find((Object[])searchKey);
          if (viewIndex >= 1)
          {
            int index = viewIndex - 1;
            // The empty-bodied loop walks backwards past rows whose date is not earlier than the
            // current date.
            for (DateTime x = ((DateTime)view[index][datetimeColumnName]);
              x >= currentDate && index >= 0;
              index--, x = index >= 0 ? ((DateTime)view[index][datetimeColumnName]) : x)
            {
            }

            if (index >= 0)
            {
              previousRow = view[index].Row;
            }
          }
        }
      }

      return previousRow;
    }


    /// <summary>
    /// Gets the previous row in the provided table given the provided datetime column and current row.
    /// </summary>
    /// <param name="table">The DataTable to search.</param>
    /// <param name="currentRow">The current DataRow to find the previous row from.</param>
    /// <param name="datetimeColumnName">The datetime column that contains chronological data.</param>
    /// <returns>The previous date.</returns>
    public static DataRow GetPreviousRow(DataTable table, DataRow currentRow, string datetimeColumnName)
    {
      DataRow rowToSelect = null;
      // Throws if the column does not exist. currentRow must not be null.
      int datetimeOrdinal = table.Columns[datetimeColumnName].Ordinal;

      if (currentRow.RowState != DataRowState.Deleted)
      {
        DateTime? currentDate = (currentRow[datetimeOrdinal] as DateTime?);
        if (currentDate != null)
        {
          DateTime? candidateDate = null;

          // Linear scan, so the table needs no sort order. The result is the row with the latest
          // date strictly before the current one. If dates are 5, 8 and 12 and the current date is
          // 10, the row dated 8 is chosen. Among equal dates, the first row met is kept.
          foreach (DataRow tableRow in table.Rows)
          {
            // Deleted rows are skipped because reading their values would throw.
            if (tableRow.RowState != DataRowState.Deleted && tableRow != currentRow)
            {
              DateTime? otherDate = tableRow[datetimeOrdinal] as DateTime?;
              if (otherDate != null && otherDate < currentDate)
              {
                // the candidate is valid if 
                // a) we haven't found one yet
                // OR (if we have found one, it is before,
                // if we have found one this is the datetimeheck
                // b) the date is greater than the date of
                // the candidate
                if ((rowToSelect == null) ||
                    (candidateDate.HasValue && otherDate > candidateDate))
                {
                  candidateDate = otherDate;
                  rowToSelect = tableRow;
                }
              }
            }
          }
        }
      }

      return rowToSelect;
    }


    /// <summary>
    /// Gets the previous row in the provided table given the provided datetime column and current row.
    /// </summary>
    /// <param name="table">The DataTable to search.</param>
    /// <param name="currentRow">The current DataRow to find the previous row from.</param>
    /// <param name="datetimeColumnName">The datetime column that contains chronological data.</param>
    /// <param name="validColumnName">The column containing valid values.</param>
    /// <returns>The previous date.</returns>
    public static DataRow GetPreviousValidRow(DataTable table, DataRow currentRow, string datetimeColumnName, string validColumnName)
    {
      DataRow rowToSelect = null;
      int datetimeOrdinal = table.Columns[datetimeColumnName].Ordinal;
      // Both columns must exist, or the lookup throws.
      int validOrdinal = table.Columns[validColumnName].Ordinal;

      if (currentRow.RowState != DataRowState.Deleted)
      {
        DateTime? currentDate = (currentRow[datetimeOrdinal] as DateTime?);
        if (currentDate != null)
        {
          DateTime? candidateDate = null;

          foreach (DataRow tableRow in table.Rows)
          {
            if (tableRow.RowState != DataRowState.Deleted && tableRow != currentRow)
            {
              DateTime? otherDate = tableRow[datetimeOrdinal] as DateTime?;
              string valid = tableRow[validOrdinal] as string;
              // The valid column holds text. Only the exact string "True" (bool.ToString) counts,
              // so "true" or "1" is rejected.
              if (otherDate != null && otherDate < currentDate && valid == true.ToString())
              {
                // the candidate is valid if 
                // a) we haven't found one yet
                // OR (if we have found one, it is before,
                // if we have found one this is the datetimeheck
                // b) the date is greater than the date of
                // the candidate
                if ((rowToSelect == null) || (otherDate > candidateDate))
                {
                  candidateDate = otherDate;
                  rowToSelect = tableRow;
                }
              }
            }
          }
        }
      }

      return rowToSelect;
    }


    /// <summary>
    /// Validates that the start and end datetimes are valid within a single row, if not raises an error.
    /// </summary>
    /// <param name="row">The row to validate start/end datetimes for.</param>
    /// <param name="startDatetimeColumnName">The start datetime column name.</param>
    /// <param name="endDatetimeColumnName">The end datetime column name.</param>
    /// <param name="statusMessageRaiser">The object raising the status message.</param>
    /// <returns>True if a fix was made; false if not error existed.</returns>
    public static bool FixStartEndDatetimes(DataRow row, string startDatetimeColumnName, string endDatetimeColumnName, IStatusMessageRaiser statusMessageRaiser)
    {
      // A status message is raised only when the shared helper actually changed the row.
      bool toReturn = DataUtils.FixStartEndDatetimes(row, startDatetimeColumnName, endDatetimeColumnName);

      if (toReturn)
      {
        statusMessageRaiser.RaiseStatusMessage(
          statusMessageRaiser,
          new StatusMessageEventArgs(
            ResMgr.GetString("Status.EndDateTimeFixed", "Status.EndDateTimeFixed")));
      }

      return toReturn;
    }


    /// <summary>
    /// Gets the screen title from the provided config.
    /// </summary>
    /// <param name="screenConfigXml">The screen's ConfigXml.</param>
    /// <param name="defaultTitle">The value to use if the 'text' element does not exist.  Can not be null.</param>
    /// <returns>The title of the screen.</returns>
    public static string GetTitle(XElement screenConfigXml, string defaultTitle)
    {
      // Guarded because defaultTitle is used as the final fallback text.
      if (defaultTitle == null)
      {
        throw new ArgumentNullException("defaultTitle", "defaultTitle should not be null.");
      }

      // The config's text element, when present, replaces the caller's default.
      defaultTitle = screenConfigXml.SafeSelectSingle("text", defaultTitle);
      // titleRes is a resource key. With no config, or no titleRes, the key is empty.
      string toReturnRes = (screenConfigXml == null) ? string.Empty : screenConfigXml.SafeSelectSingle("titleRes", string.Empty);

      // If the text is blank and a key exists, the key itself becomes the fallback, so a missing
      // resource shows the key rather than nothing.
      if (defaultTitle == string.Empty && toReturnRes != string.Empty)
      {
        defaultTitle = toReturnRes;
      }

      return ResMgr.GetString(toReturnRes, defaultTitle);
    }


    /// <summary>
    /// Gets the policy to use when creating new records.
    /// If a policy is specified it is gotten from the NavigationParams, otherwise
    /// the policy specified in the config is returned.
    /// </summary>
    /// <param name="navigationParams">The parameters that were used to navigate to the screen.</param>
    /// <returns>The specified policy.</returns>
    public static NewTransactionDataPolicy GetNewTransactionDataPolicy(NavigationParams navigationParams)
    {
      // A policy in the navigation arguments overrides the config. A value that cannot be parsed
      // falls through to the config.
      NewTransactionDataPolicy? policy = null;
      if (navigationParams != null)
      {
        string policyString;
        navigationParams.TryGetConfigArgValue(ReservedScreenArgKey.NewTransactionDataPolicy, out policyString);
        policy = policyString.GetEnumValue<NewTransactionDataPolicy>();
      }

      if (policy == null)
      {
        // get from config
        policy = ConfigCache.GetNewTransactionDataPolicy();
      }

      // If neither source yields a policy, the enum's default value is returned.
      return policy.GetValueOrDefault();
    }


    /// <summary>
    /// Gets the ChangeIntervalSetting.
    /// </summary>
    /// <param name="navigationParams">The navigation params.</param>
    /// <param name="changeInterval">The change interval.</param>
    /// <returns>A ChangeIntervalSetting.</returns>
    public static ChangeIntervalSetting GetChangeIntervalSetting(NavigationParams navigationParams, string changeInterval)
    {
      // Lookup order: XML in the navigation arguments, then the user setting, then the built-in
      // default for the interval. If all three fail, an exception is thrown. navigationParams must
      // not be null.
      ChangeIntervalSetting toReturn = null;
      string xmlString;
      if (navigationParams.TryGetConfigArgValue("ChangeIntervalSetting", out xmlString))
      {
        toReturn = xmlString.Deserialize<ChangeIntervalSetting>();
      }
      if (toReturn == null)
      {
        toReturn = UserSettingsCache.GetChangeIntervalSetting(changeInterval);
      }
      if (toReturn == null)
      {
        toReturn = ChangeIntervalSettingDefault.GetSetting(changeInterval);
      }
      if (toReturn == null)
      {
        throw new AppLogicException("ChangeIntervalSetting return value should have been set.");
      }

      return toReturn;
    }


    /// <summary>
    /// Validates whether the user has create permissions for this type and data status.
    /// </summary>
    /// <param name="item">The Item we're opening the screen with.</param>
    /// <param name="transactionType">The transaction type of the screen.</param>
    /// <param name="resolvedDate">The resolved date.</param>
    /// <param name="dataStatus">Will receive the resolved data status.</param>
    /// <returns>True if user can create; otherwise false.</returns>
    public static bool ValidateCreatePermissions(Item item, string transactionType, DateTime resolvedDate, out string dataStatus)
    {
      dataStatus = GetItemDataStatus(item, resolvedDate);
      return ValidateCreatePermissions(item, transactionType, resolvedDate, dataStatus);
    }


    /// <summary>
    /// Validates whether the user has create permissions for this type and data status.
    /// </summary>
    /// <param name="item">The Item we're opening the screen with.</param>
    /// <param name="transactionType">The transaction type of the screen.</param>
    /// <param name="resolvedDate">The resolved date.</param>
    /// <param name="dataStatus">The resolved data status.</param>
    /// <returns>True if user can create; otherwise false.</returns>
    public static bool ValidateCreatePermissions(Item item, string transactionType, DateTime resolvedDate, string dataStatus)
    {
      bool can = true;

      ItemPropertyDef propertyDef;
      // Permission is checked only when the item type has a DATA_STATUS property. A null item, or
      // a type without one, always allows create.
      if (item != null && ItemTypeDefCache.TryGetPropertyDef(item.ItemType, "DATA_STATUS", out propertyDef))
      {
        if (!SecurityCache.GetTypePermission(transactionType, dataStatus).Create)
        {
          can = false;
        }
      }

      return can;
    }


    /// <summary>
    /// Gets the item's data status.
    /// </summary>
    /// <param name="item">The Item containing the data.</param>
    /// <param name="resolvedDate">The resolved date.</param>
    /// <returns>The item's data status.</returns>
    public static string GetItemDataStatus(Item item, DateTime resolvedDate)
    {
      string dataStatus = null;
      if (item != null)
      {
        // The null check above already makes this assertion pass.
        item.ArgumentIsNotNull("item");
        // Reads the code list value at resolvedDate and passes "RAW" as the fallback argument.
        dataStatus = item.GetPropertyCodeListValue("DATA_STATUS", resolvedDate, "RAW");
      }

      return dataStatus;
    }


    /// <summary>
    /// Validates whether a date is within the provided ranges, and within the policy
    /// for inserting bounded and unbounded records.
    /// </summary>
    /// <param name="inputForm">The active input form.</param>
    /// <param name="date">The date to validate.</param>
    /// <param name="start">The start of the range the date should be within.</param>
    /// <param name="end">The end of the range the date should be within.</param>
    /// <param name="policy">The policy for inserting bounded and unbounded records.</param>
    /// <returns>True if the date is valid for insert, false if it is not and gives a descriptive error.</returns>
    public static bool ValidateIsDateInRange(IInputForm inputForm, DateTime date, DateTime start, DateTime end, NewTransactionDataPolicy policy)
    {
      bool toReturn = true;
      string reason = null;

      switch (policy)
      {
        case NewTransactionDataPolicy.UpToCurrentDay:
          // Only the date parts are compared, so any time today is allowed and tomorrow is
          // rejected.
          if (date.Date > DateTime.Today)
          {
            reason = ResMgr.GetString("Screen.Generic.NewRecordsUpToCurrentDayOnly", "The current screen only allows the creation of records up to the current day.");
            toReturn = false;
          }
          break;
        case NewTransactionDataPolicy.AllowAll:
        default:
          break;
      }

      if (toReturn)
      {
        // The range is half-open: start is allowed and end is not. A date equal to end is
        // rejected.
        if (date < start || end <= date)
        {
          reason = string.Format(
            ResMgr.GetString("Screen.Generic.DateOutOfBounds", "You are attempting to use a date ({0}) outside of the current set of data between {1} and {2}.  Please change your navigator date before continuing."),
            date,
            start,
            end);
          toReturn = false;
        }
      }

      if (!toReturn)
      {
        // The dialog is started without waiting, so the method returns false before the user
        // dismisses it.
        inputForm.MessageBoxWrapper.ShowAsync(
          reason,
          ResMgr.GetString("Screen.Generic.InfoCaption", "Information"),
          DialogButtonActionList.OK,
          MessageBoxWrapperImage.Warning);
      }

      return toReturn;
    }


    #region FormBaseTypes
    /// <summary>
    /// Never added to within this class, so callers see whatever other code places in it.
    /// </summary>
    private static readonly List<Type> _formBaseTypes = new List<Type>();

    /// <summary>
    /// Gets a list of the types of forms we need to apply UIPreferences to.
    /// </summary>
    public static ReadOnlyCollectionWrapper<Type> FormBaseTypes
    {
      // Each get creates a new wrapper over the same list, so later additions show through.
      get { return new ReadOnlyCollectionWrapper<Type>(_formBaseTypes); }
    }
    #endregion


    /// <summary>
    /// Adds the Item Type label to the Item Name according to the user's setting.
    /// </summary>
    /// <param name="itemType">The Item Type Name.</param>
    /// <param name="itemName">The Item Name.</param>
    /// <returns>The resolved label.</returns>
    public static string ResolveItemNameLabel(string itemType, string itemName)
    {
      ItemDef typeDef = null;
      if (ItemTypeDefCache.TryGetItemDef(itemType, out typeDef))
      {
        // Any setting other than "left" or "right" leaves the name unchanged. An unknown type also
        // leaves the name unchanged. "left" gives "Label: Name" and "right" gives "Name (Label)".
        switch (UserSettingsCache.ItemNameTypeLocation)
        {
          case "left":
            itemName = string.Format("{0}: {1}", typeDef.Label, itemName);
            break;
          case "right":
            itemName = string.Format("{0} ({1})", itemName, typeDef.Label);
            break;
          default:
            break;
        }
      }

      return itemName;
    }

    /// <summary>
    /// Gets the next datetime from data.
    /// </summary>
    /// <param name="currentDateTime">The current date time.</param>
    /// <param name="view">The data view of the table containing rows of the item type.</param>
    /// <param name="transactionType">The transaction type of the screen.</param>
    /// <param name="datetimeColumnName">The datetime column name.</param>
    /// <param name="changeInterval">The type of change interval.</param>
    /// <param name="lastNavigationParams">The parameters used to navigate to the last screen.</param>
    /// <returns>The next datetime from data.</returns>
    public static DateTime GetNextDateTimeFromData(DateTime currentDateTime, DataView view, string transactionType,
      string datetimeColumnName, string changeInterval, NavigationParams lastNavigationParams)
    {
      DateTime nextDateTime = currentDateTime;
      DateTime selectedDate = DateTime.MinValue;
      int foundIndex = -1;

      // For FIXED and EVENT, the search starts at midnight of the last selected date instead of
      // the current time, when that date is available.
      if (changeInterval == "FIXED" || changeInterval == "EVENT")
      {
        if (lastNavigationParams != null)
        {
          selectedDate = lastNavigationParams.SelectedDate;
          nextDateTime = selectedDate.Date;
        }
      }

      // Find needs the view sorted on the datetime column. A result of -1 means the slot is free.
      foundIndex = view.Find(nextDateTime);
      if ((changeInterval == "FIXED") && (foundIndex >= 0))
      {
        //if the transaction type has any columns as part of the primary key, we can't just jump to the end time if it's there.
        foreach (ItemPropertyDef def in ItemTypeDefCache.GetPropertyDefs(transactionType).Values)
        {
          // Extra key columns allow several records at one start time. In that case the occupied
          // start itself is returned instead of skipping ahead.
          if (def.IsKey && !DataUtils.IsSpecialProperty(def.Name) && def.Name != "START_DATETIME")
          {
            selectedDate = nextDateTime;
            return selectedDate;
          }
        }

        while (foundIndex >= 0)
        {
          // Expects the end column to be named like the start column with START_ replaced by END_.
          // If that column does not exist, the indexer throws.
          DateTime? matchingEndDate = view[foundIndex][datetimeColumnName.Replace("START_", "END_")].ToNullableDateTime();
          // A record with no end date advances by one interval instead.
          nextDateTime = matchingEndDate ?? DateUtils.NextInterval(nextDateTime, changeInterval);
          foundIndex = view.Find(nextDateTime);
        }
        return nextDateTime;
      }

      // The loop stops at the first interval start that has no record. It never ends if
      // NextInterval does not advance the time.
      while (foundIndex >= 0)
      {
        nextDateTime = DateUtils.NextInterval(nextDateTime, changeInterval);
        foundIndex = view.Find(nextDateTime);
      }
      return nextDateTime;
    }

    /// <summary>
    /// Validates whether the user has create permissions for this type and data status.
    /// </summary>
    /// <param name="resolvedDate">The date.</param>
    /// <param name="dataStatuses">The data statuses.</param>
    /// <param name="joinDefs">The selected join defs.</param>
    /// <param name="items">The Items we are creating records for.</param>
    /// <param name="failedDataStatus">The data status that failed.</param>
    /// <returns>True if the user has create permissions for all items.</returns>
    public static bool ValidateCreatePermissions(DateTime resolvedDate, string[] dataStatuses, TransactionJoinDefBase[] joinDefs, List<Item> items, out string failedDataStatus)
    {
      bool can = true;
      failedDataStatus = string.Empty;

      // joinDefs drives the loop. items and dataStatuses are read at the same index and must be at
      // least as long. An empty joinDefs returns true with an empty failed status.
      for (int i = 0; i < joinDefs.Length; i++)
      {
        Item item = items[i];
        TransactionJoinDefBase joinDef = joinDefs[i];
        can = ValidateCreatePermissions(item, joinDef.TransactionType, resolvedDate, dataStatuses[i]);
        if (!can)
        {
          // The failure is reported as the display text of the status, and later entries are not
          // checked.
          failedDataStatus = CodeListCache.GetCodeText("ROW_STATUS", dataStatuses[i]);
          break;
        }
      }

      return can;
    }
  }
}
