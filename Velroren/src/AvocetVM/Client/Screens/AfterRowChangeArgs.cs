/*
 * Event data naming a changed DataRow and the integer data context it belongs to, both fixed at
 * construction.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
  public class AfterRowChangeArgs : EventArgs
  {
    private DataRow _row = null;
    private int _dataContext;

    /// <summary>
    /// Private, so both values must be supplied.
    /// </summary>
    private AfterRowChangeArgs() { }

    [DebuggerStepThrough]
    public AfterRowChangeArgs(DataRow row, int dataContext)
    {
      _row = row;
      _dataContext = dataContext;
    }

    public DataRow Row
    {
      [DebuggerStepThrough]
      get { return _row; }
    }

    public int DataContext
    {
      [DebuggerStepThrough]
      get { return _dataContext; }
    }
  }
}
