/*
 * Event data asking handlers which layout map id to use for a data context: handlers may replace
 * LayoutMapId or set CancelLayout, while DataContext stays fixed.
 */
using System;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
  public class GetLayoutMapIdArgs : EventArgs
  {
    private bool _cancelLayout;
    private string _layoutMapId;
    private int _dataContext;

    private GetLayoutMapIdArgs()
    {
      _cancelLayout = false;
      _layoutMapId = null;
      _dataContext = -1;
    }

    [DebuggerStepThrough]
    public GetLayoutMapIdArgs(int dataContext, string layoutMapId)
    {
      // CancelLayout always starts false; only the id and context come from the caller.
      _cancelLayout = false;
      _layoutMapId = layoutMapId;
      _dataContext = dataContext;
    }

    public bool CancelLayout
    {
      get { return _cancelLayout; }
      set { _cancelLayout = value; }
    }

    public string LayoutMapId
    {
      get { return _layoutMapId; }
      set { _layoutMapId = value; }
    }

    public int DataContext
    {
      get { return _dataContext; }
    }
  }
}
