/*
 * Event data for a newly created row: the row itself, whether it was made as a duplicate, and the
 * source row it came from. All three are set in the constructor and only read afterwards.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
  public class AfterNewDataArgs : EventArgs
  {
    private DataRow _newRow;
    private bool _duplicate;
    private DataRow _sourceRow = null;

    /// <summary>
    /// Private, forcing use of the three-argument constructor.
    /// </summary>
    private AfterNewDataArgs() { }

    [DebuggerStepThrough]
    public AfterNewDataArgs(DataRow newRow, bool duplicate, DataRow sourceRow)
    {
      _newRow = newRow;
      _duplicate = duplicate;
      _sourceRow = sourceRow;
    }

    public DataRow NewRow
    {
      [DebuggerStepThrough]
      get { return _newRow; }
    }

    public bool Duplicate
    {
      [DebuggerStepThrough]
      get { return _duplicate; }
    }

    public DataRow SourceRow
    {
      [DebuggerStepThrough]
      get { return _sourceRow; }
    }
  }
}
