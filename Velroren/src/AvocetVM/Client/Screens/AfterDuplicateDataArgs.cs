/*
 * Event data carrying two DataRows, a source row and its duplicate, set once in the constructor
 * and read through getters only. The class is marked Obsolete.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
  [Obsolete]
  public class AfterDuplicateDataArgs : EventArgs
  {
    private DataRow _sourceRow;
    private DataRow _duplicateRow;

    /// <summary>
    /// Private, so an instance can only be made with both rows.
    /// </summary>
    private AfterDuplicateDataArgs() { }

    [DebuggerStepThrough]
    public AfterDuplicateDataArgs(DataRow sourceRow, DataRow duplicateRow)
    {
      _sourceRow = sourceRow;
      _duplicateRow = duplicateRow;
    }

    public DataRow SourceRow
    {
      [DebuggerStepThrough]
      get { return _sourceRow; }
    }

    public DataRow DuplicateRow
    {
      [DebuggerStepThrough]
      get { return _duplicateRow; }
    }
  }
}
