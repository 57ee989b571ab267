/*
 * Event data pairing an integer data context with an ILayoutMap. Both are fixed at construction
 * and only readable afterwards, so a handler can inspect them but has no member through which to
 * change or cancel anything.
 */
using System;
using System.Diagnostics;
using Velroren.AvocetVM.UI.Layout;

namespace Velroren.AvocetVM.Client.Screens
{
  public class AfterLayoutConfigAppliedArgs : EventArgs
  {
    private int _dataContext;

    private ILayoutMap _layoutMap;

    private AfterLayoutConfigAppliedArgs() { }

    [DebuggerStepThrough]
    public AfterLayoutConfigAppliedArgs(int dataContext, ILayoutMap layoutMap)
    {
      _dataContext = dataContext;

      _layoutMap = layoutMap;
    }

    public int DataContext
    {
      [DebuggerStepThrough]
      get { return _dataContext; }
    }

    public ILayoutMap LayoutMap
    {
      [DebuggerStepThrough]
      get { return _layoutMap; }
    }
  }
}
