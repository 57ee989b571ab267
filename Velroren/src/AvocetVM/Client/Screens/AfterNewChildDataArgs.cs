/*
 * Event data for a row added under a parent through a DataRelation: the constructor works out the
 * parent and its child rows from the relation and keeps a duplicate flag and an untyped extra
 * argument.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
  public class AfterNewChildDataArgs : EventArgs
  {
    private DataRow _newRow;
    private DataRow _parentRow;
    private DataRow[] _childRows;
    private bool _duplicate;
    private object _args;

    private AfterNewChildDataArgs() { }

    [DebuggerStepThrough]
    public AfterNewChildDataArgs(DataRow newRow, DataRelation relation, bool duplicate, object args)
    {
      _newRow = newRow;
      // GetParentRow gives null when newRow has no parent under relation, and the next line would
      // then fail, so newRow must already be linked.
      _parentRow = _newRow.GetParentRow(relation);
      // ChildRows is an array taken at this moment; rows added later are not in it.
      _childRows = _parentRow.GetChildRows(relation);
      _duplicate = duplicate;
      _args = args;
    }

    public DataRow NewRow
    {
      [DebuggerStepThrough]
      get { return _newRow; }
    }

    public DataRow ParentRow
    {
      [DebuggerStepThrough]
      get { return _parentRow; }
    }

    public DataRow[] ChildRows
    {
      [DebuggerStepThrough]
      get { return _childRows; }
    }

    public bool Duplicate
    {
      [DebuggerStepThrough]
      get { return _duplicate; }
    }

    public object Args
    {
      [DebuggerStepThrough]
      get { return _args; }
    }
  }
}
