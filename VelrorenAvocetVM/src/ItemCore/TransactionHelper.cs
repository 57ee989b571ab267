/*
 * Fills the standard bookkeeping columns of a new DataRow for a transaction. These are row and
 * version ids, item, period, event type, last update user and time, start time, status, and create
 * and update source. Every public NewRowAddStandardColumnValues overload forwards to one private
 * worker. Unless told otherwise, they supply an empty scenario id, source type "U" and direct
 * assignment, and one overload first reads the period from the item type definition.
 * NewRowAddColumnValues fills a smaller fixed column set plus caller-supplied values, and
 * GetKeyColumnNames lists a transaction type's key properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
  public static class TransactionHelper
  {





    static TransactionHelper()
    {

    }

    /// <summary>
  /// Define existing transaction dataset columns.
  /// </summary>
    public static void NewRowAddStandardColumnValues(string transactionType, System.Data.DataRow newRow, string itemId, string period, System.DateTime startDatetime, string rowStatus)
    {
      // Uses no prefix, keeps the transaction type in the column names, sets source "U" and
      // assigns directly.
      _NewRowAddStandardColumnValues(scenarioId: string.Empty, prefix: string.Empty, transactionType: transactionType, isTransactionTypeRemoved: false,
      newRow: newRow, itemId: itemId, period: period, startDatetime: startDatetime, rowStatus: rowStatus, sourceType: "U", doTrySet: false);
    }

    /// <summary>
    /// Define existing transaction dataset columns.
    /// </summary>
    public static void NewRowAddStandardColumnValues(string transactionType, System.Data.DataRow newRow, string itemId, string period, System.DateTime startDatetime, string rowStatus, string sourceType)
    {
      _NewRowAddStandardColumnValues(scenarioId: string.Empty, prefix: string.Empty, transactionType: transactionType, isTransactionTypeRemoved: false,
      newRow: newRow, itemId: itemId, period: period, startDatetime: startDatetime, rowStatus: rowStatus, sourceType: sourceType, doTrySet: false);
    }

    /// <summary>
    /// Define existing transaction dataset columns.
    /// </summary>
    public static void NewRowAddStandardColumnValues(string prefix, string transactionType, bool isTransactionTypeRemoved, System.Data.DataRow newRow, string itemId, System.DateTime startDatetime, string rowStatus)
    {
      // The period comes from the item definition's ChangeInterval for this transaction type; if
      // that is empty, the worker throws.
      string period = ItemTypeDefCache.GetItemDef(transactionType).ChangeInterval;
      NewRowAddStandardColumnValues(prefix, transactionType, isTransactionTypeRemoved, newRow, itemId, period, startDatetime, rowStatus);
    }

    /// <summary>
    /// Define existing transaction dataset columns.
    /// </summary>
    public static void NewRowAddStandardColumnValues(string prefix, string transactionType, bool isTransactionTypeRemoved, System.Data.DataRow newRow, string itemId, string period, System.DateTime startDatetime, string rowStatus)
    {
      _NewRowAddStandardColumnValues(scenarioId: string.Empty, prefix: prefix, transactionType: transactionType, isTransactionTypeRemoved: isTransactionTypeRemoved,
      newRow: newRow, itemId: itemId, period: period, startDatetime: startDatetime, rowStatus: rowStatus, sourceType: "U", doTrySet: false);
    }

    /// <summary>
    /// Define existing transaction dataset columns.
    /// </summary>
    public static void NewRowAddStandardColumnValues(string scenarioId, string prefix, string transactionType, bool isTransactionTypeRemoved, System.Data.DataRow newRow, string itemId, string period, System.DateTime startDatetime, string rowStatus)
    {
      _NewRowAddStandardColumnValues(scenarioId: scenarioId, prefix: prefix, transactionType: transactionType, isTransactionTypeRemoved: isTransactionTypeRemoved,
      newRow: newRow, itemId: itemId, period: period, startDatetime: startDatetime, rowStatus: rowStatus, sourceType: "U", doTrySet: false);
    }

    /// <summary>
    /// Define existing transaction dataset columns.
    /// </summary>
    public static void NewRowAddStandardColumnValues(string prefix, string transactionType, bool isTransactionTypeRemoved, System.Data.DataRow newRow, string itemId, string period, System.DateTime startDatetime, string rowStatus, bool doTrySet)
    {
      _NewRowAddStandardColumnValues(scenarioId: string.Empty, prefix: prefix, transactionType: transactionType, isTransactionTypeRemoved: isTransactionTypeRemoved,
      newRow: newRow, itemId: itemId, period: period, startDatetime: startDatetime, rowStatus: rowStatus, sourceType: "U", doTrySet: doTrySet);
    }

    /// <summary>
    /// Define existing transaction dataset columns.
    /// </summary>
    public static void NewRowAddStandardColumnValues(string prefix, string transactionType, bool isTransactionTypeRemoved, System.Data.DataRow newRow, string itemId, string period, System.DateTime startDatetime, string rowStatus, string sourceType, bool doTrySet)
    {
      _NewRowAddStandardColumnValues(scenarioId: string.Empty, prefix: prefix, transactionType: transactionType, isTransactionTypeRemoved: isTransactionTypeRemoved,
      newRow: newRow, itemId: itemId, period: period, startDatetime: startDatetime, rowStatus: rowStatus, sourceType: sourceType, doTrySet: doTrySet);
    }

    /// <summary>
    /// Define existing transaction dataset columns.
    /// </summary>
    private static void _NewRowAddStandardColumnValues(string scenarioId, string prefix, string transactionType, bool isTransactionTypeRemoved, System.Data.DataRow newRow, string itemId, string period, System.DateTime startDatetime, string rowStatus, string sourceType, bool doTrySet)
    {
      // A period is mandatory for every overload; null or empty throws before any column is
      // written.
      if (string.IsNullOrEmpty(period))
        throw new ArgumentOutOfRangeException("period", "period cannot be null or the empty string.");
      // Column names are the prefix plus the transaction type and an underscore, unless the type
      // is removed. For example, prefix "P_" and type "T" give "P_T_ROW_ID"; with
      // isTransactionTypeRemoved true they give "P_ROW_ID".
      string col = prefix + (isTransactionTypeRemoved ? string.Empty : transactionType + "_");
      // ROW_ID and VERSION each get their own freshly generated id.
      string rowId = MiscUtils.NewId();
      string version = MiscUtils.NewId();
      // With doTrySet every column goes through CalcUtils.TrySetValue. The other branch uses the
      // DataRow indexer, which throws for a column the table lacks.
      if (doTrySet)
      {
        // In both branches SCENARIO_ID is written only when a scenario id is given and the table
        // has that column.
        if (!string.IsNullOrEmpty(scenarioId) && newRow.Table.Columns.Contains(col + "SCENARIO_ID"))
          Calculation.CalcUtils.TrySetValue(newRow, col + "SCENARIO_ID", scenarioId);
        Calculation.CalcUtils.TrySetValue(newRow, col + "ROW_ID", rowId);
        Calculation.CalcUtils.TrySetValue(newRow, col + "ITEM_ID", itemId);
        Calculation.CalcUtils.TrySetValue(newRow, col + "PERIOD", period);
        Calculation.CalcUtils.TrySetValue(newRow, col + "EVENT_TYPE", transactionType);
        Calculation.CalcUtils.TrySetValue(newRow, col + "LAST_UPDT_USER", ThreadUtils.CurrentPrincipal.Identity.Name);
        Calculation.CalcUtils.TrySetValue(newRow, col + "LAST_UPDT_DATE", (DateTime?)DateTime.Now);
        Calculation.CalcUtils.TrySetValue(newRow, col + "VERSION", version);
        Calculation.CalcUtils.TrySetValue(newRow, col + "START_DATETIME", (DateTime?)startDatetime);
        Calculation.CalcUtils.TrySetValue(newRow, col + "ROW_STATUS", rowStatus);
        Calculation.CalcUtils.TrySetValue(newRow, col + "CREATE_SOURCE", sourceType);
        Calculation.CalcUtils.TrySetValue(newRow, col + "UPDATE_SOURCE", sourceType);
      }
      else
      {
        if (!string.IsNullOrEmpty(scenarioId) && newRow.Table.Columns.Contains(col + "SCENARIO_ID"))
          newRow[col + "SCENARIO_ID"] = scenarioId;
        newRow[col + "ROW_ID"] = rowId;
        newRow[col + "ITEM_ID"] = itemId;
        newRow[col + "PERIOD"] = period;
        newRow[col + "EVENT_TYPE"] = transactionType;
        newRow[col + "LAST_UPDT_USER"] = ThreadUtils.CurrentPrincipal.Identity.Name;
        // LAST_UPDT_DATE goes through TrySetValue in this branch too, with the current local time.
        Calculation.CalcUtils.TrySetValue(newRow, col + "LAST_UPDT_DATE", (DateTime?)DateTime.Now);
        newRow[col + "VERSION"] = version;
        newRow[col + "START_DATETIME"] = startDatetime;
        newRow[col + "ROW_STATUS"] = rowStatus;
        // Create and update source both start as the same source type.
        newRow[col + "CREATE_SOURCE"] = sourceType;
        newRow[col + "UPDATE_SOURCE"] = sourceType;
      }

    }

    /// <summary>
    /// Sets the standard columns named transType plus an underscore, then writes vals[i] to the
    /// column for cols[i]. The two lists are paired by index, so vals needs at least as many
    /// entries as cols, and null values become DBNull. PERIOD is handled separately: a null or
    /// empty value, or no PERIOD entry at all, stores "EVENT". For example, transType "T" with cols
    /// ["PERIOD", "QTY"] and vals [null, 5] sets T_PERIOD to "EVENT" and T_QTY to 5.
    /// </summary>
    public static void NewRowAddColumnValues(string transType, System.Data.DataRow newRow, List<string> cols, object[] vals)
    {
      bool foundPeriod = false;
      newRow[transType + "_ROW_ID"] = MiscUtils.NewId();
      newRow[transType + "_EVENT_TYPE"] = transType;
      newRow[transType + "_LAST_UPDT_USER"] = ThreadUtils.CurrentPrincipal.Identity.Name;
      newRow[transType + "_LAST_UPDT_DATE"] = DateTime.Now;
      newRow[transType + "_VERSION"] = MiscUtils.NewId();
      newRow[transType + "_CREATE_SOURCE"] = "U";
      newRow[transType + "_UPDATE_SOURCE"] = "U";
      for (int i = 0, loopTo = cols.Count - 1; i <= loopTo; i++)
      {
        if (cols[i].ToString() == "PERIOD")
        {
          foundPeriod = true;
          if (vals[i] == null || vals[i].ToString() == string.Empty)
            newRow[transType + "_PERIOD"] = "EVENT";
          else
            newRow[transType + "_PERIOD"] = vals[i].ToString();
        }
        else
          newRow[transType + "_" + cols[i]] = vals[i] ?? DBNull.Value;
      }

      if (!foundPeriod)
        newRow[transType + "_PERIOD"] = "EVENT";
    }

    /// <summary>
    /// Returns the names of the type's property definitions marked IsKey, in the order the
    /// definition dictionary enumerates them; the list is empty if none are keys.
    /// </summary>
    public static List<string> GetKeyColumnNames(string transType)
    {
      var result = new List<string>();
      foreach (var def in ItemTypeDefCache.GetPropertyDefs(transType).Values)
      {
        if (def.IsKey)
          result.Add(def.Name);
      }

      return result;
    }
  }
}
