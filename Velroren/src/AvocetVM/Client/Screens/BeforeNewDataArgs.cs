/*
 * Event data for the step before a new row is made, holding the optional source row, the duplicate
 * flag and a Cancel flag; Cancel is the only member a handler can change.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
  public class BeforeNewDataArgs : EventArgs
  {
    private DataRow _sourceRow = null;
    private bool _duplicate;
    private bool _cancel;

    private BeforeNewDataArgs() { }

    [DebuggerStepThrough]
    public BeforeNewDataArgs(bool duplicate, DataRow sourceRow, bool cancel)
    {
      _duplicate = duplicate;
      _sourceRow = sourceRow;
      // Starts from the caller's value, not false.
      _cancel = cancel;
    }

    public DataRow SourceRow
    {
      [DebuggerStepThrough]
      get { return _sourceRow; }
    }

    public bool Duplicate
    {
      [DebuggerStepThrough]
      get { return _duplicate; }
    }

    public bool Cancel
    {
      get { return _cancel; }
      set { _cancel = value; }
    }
  }
}
