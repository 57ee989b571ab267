/*
 * Event data holding a data context number and an ILayoutMap, both set in the constructor and
 * read-only; unlike the new-row before-args it offers no Cancel flag.
 */
using System;
using System.Diagnostics;
using Velroren.AvocetVM.UI.Layout;

namespace Velroren.AvocetVM.Client.Screens
{
  public class BeforeLayoutConfigAppliedArgs : EventArgs
  {
    private int _dataContext;

    private ILayoutMap _layoutMap;

    private BeforeLayoutConfigAppliedArgs() { }

    [DebuggerStepThrough]
    public BeforeLayoutConfigAppliedArgs(int dataContext, ILayoutMap layoutMap)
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
