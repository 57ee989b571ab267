using System;
using System.Collections.Generic;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Resources;

using Wintellect.PowerCollections;

namespace Velroren.AvocetVM.ItemCore
{
  using System.Data;


  /// <summary>
  /// General utilities for dealing with row status (values, ordering, etc)
  ///  </summary>
  [Serializable]

  public class RowStatusUtils
  {
    //the row status cache
    private List<Triple<int, string, string>> statusCache = new List<Triple<int, string, string>>();

    //the list of row status codes
    private OrderedDictionary<int, string> getOrderedByNumCache;

    //the row status dictionary by code
    private SerializableDictionary<string, int> getCodeDictCache;

    //the raw (lowest rank) row status code
    private string defaultStatus = "RAW";

    //the constructor
    public RowStatusUtils()
    {
      // Builds the status ranking from the ROW_STATUS code list; VAL1 holds each status's rank,
      // and a lower rank is a rawer state.
      DataTable statusTable = CodeListCache.GetCodeList("ROW_STATUS");
      int codeIndex = statusTable.Columns["CODE"].Ordinal;
      int orderIndex = statusTable.Columns["VAL1"].Ordinal;
      int textIndex = statusTable.Columns["CODE_TEXT"].Ordinal;

      int order = -1;//default value -1
      string code = "";
      string text = "";
      int minVal = Int32.MaxValue;

      foreach (DataRow row in statusTable.Rows)
      {
        code = row[codeIndex] as string;
        // Without a configured rank only the four built-in codes get defaults 1 to 4; any other
        // code stops construction with an error.
        if (row[orderIndex] == System.DBNull.Value)
        {//set the default sequence when no value is found
          switch(code)
          {
            case "RAW":
              order = 1;
              break;
            case "VERIFIED":
              order = 2;
              break;
            case "PUBLISHED":
              order = 3;
              break;
            case "AMENDED":
              order = 4;
              break;
            default:
              throw new VmLogicalException(ResMgr.GetStringFormat("RowStatus.RowStatusOrdMissing", "Row status {0} order unspecified, please configure VAL1 column in code list ROW_STATUS", code));
          }
        }
        else 
        {
          // A non-numeric VAL1 makes this conversion throw.
          order = Convert.ToInt32(row[orderIndex]);
        }
        // A missing display text falls back to the code itself.
        if (row[textIndex] == System.DBNull.Value)
        {//set the default text to be the code when no value is found
          text = code;
        }
        else 
        {
          text = row[textIndex] as string;
        }
        if (order < minVal)
        {//keep track of the raw status
          minVal = order;
        }
        statusCache.Add(new Triple<int, string, string>(order, code, text));
      }
      // The lowest rank becomes the default status; with an empty code list it stays RAW.
      if (statusCache.Count > 0)
      {
        defaultStatus = GetOrderedByNum()[minVal];
      }
    }

    /// <summary>
    /// internal poxy for getOrderedByNumCache
    /// </summary>
    /// <returns></returns>
    public OrderedDictionary<int, string> GetOrderedByNum()
    {
      // Built once from the constructor's cache; two statuses with the same rank make Add throw.
      if (getOrderedByNumCache == null)
      {
        getOrderedByNumCache = new OrderedDictionary<int, string>();
        foreach (Triple<int, string, string> item in statusCache)
        {
          getOrderedByNumCache.Add(item.First, item.Second);
        }
      }
      return getOrderedByNumCache;
    }

    /// <summary>
    /// internal poxy for getCodeDictCache
    /// </summary>
    /// <returns></returns>
    public SerializableDictionary<string, int> GetCodeDict()
    {
      // Maps code to rank, built once; a duplicate code makes Add throw.
      if (getCodeDictCache == null)
      {
        getCodeDictCache = new SerializableDictionary<string, int>();
        foreach (Triple<int, string, string> item in statusCache)
        {
          getCodeDictCache.Add(item.Second, item.First);
        }
      }
      return getCodeDictCache;
    }

    /// <summary>
    /// the defaultStatus variable
    /// </summary>
    public string DefaultStatus
    {
      get
      {
        return defaultStatus;
      }
    }

    /// <summary>
    /// Returns true when statusToCompare ranks at or above status; for example with default ranks,
    /// VERIFIED (2) against RAW (1) is true. An empty statusToCompare is taken as the default
    /// status, and an unknown code on either side throws.
    /// </summary>
    public bool IsStatusEqualOrGreater(string status, string statusToCompare)
    {
      bool ret = true;
      if (String.IsNullOrEmpty(statusToCompare))
      {
        statusToCompare = DefaultStatus;
      }
      SerializableDictionary<string, int> codeDict = GetCodeDict();
      int statusOrder = -1;
      int statusToCompareOrder = -1;
      if(!codeDict.TryGetValue(status, out statusOrder)) 
      {
        throw new VmLogicalException(ResMgr.GetStringFormat("RowStatus.UnknownRowStatus", "Row status {0} unknown", status));
      }
      if (!codeDict.TryGetValue(statusToCompare, out statusToCompareOrder))
      {
        throw new VmLogicalException(ResMgr.GetStringFormat("RowStatus.UnknownRowStatus", "Row status {0} unknown", statusToCompare));
      }
      if (statusToCompareOrder >= statusOrder)
      {
        ret = true;
      }
      else 
      {
        ret = false;
      }
      return ret;
    }

  }
}
