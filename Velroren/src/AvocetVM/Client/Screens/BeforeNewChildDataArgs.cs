/*
 * Event data for the step before a child row is created, carrying the source row, the parent row,
 * a duplicate flag, an untyped argument and a Cancel flag. Cancel and Args are the only writable
 * members, so they are the only values a handler can pass back.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
  public class BeforeNewChildDataArgs : EventArgs
  {
    private DataRow _sourceRow;
    private bool _duplicate;
    private DataRow _parentRow;
    private bool _cancel;
    private object _args;

    private BeforeNewChildDataArgs() { }

    [DebuggerStepThrough]
    public BeforeNewChildDataArgs(bool duplicate, DataRow sourceRow, DataRow parentRow, object args, bool cancel)
    {
      _duplicate = duplicate;
      _sourceRow = sourceRow;
      _parentRow = parentRow;
      _args = args;
      // The starting Cancel value comes from the caller instead of defaulting to false.
      _cancel = cancel;
    }

    public DataRow SourceRow
    {
      [DebuggerStepThrough]
      get { return _sourceRow; }
    }

    public DataRow ParentRow
    {
      [DebuggerStepThrough]
      get { return _parentRow; }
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

    public object Args
    {
      [DebuggerStepThrough]
      get { return _args; }
      [DebuggerStepThrough]
      set { _args = value; }
    }
  }
}
