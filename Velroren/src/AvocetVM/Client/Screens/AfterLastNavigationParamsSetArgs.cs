/*
 * Event data wrapping one NavigationParams value, set once in the constructor and read through a
 * getter the debugger steps over.
 */
using System;
using System.Diagnostics;

namespace Velroren.AvocetVM.Client.Screens
{
  public class AfterLastNavigationParamsSetArgs : EventArgs
  {
    private NavigationParams _navigationParams;

    /// <summary>
    /// Private, so callers must supply the parameters.
    /// </summary>
    private AfterLastNavigationParamsSetArgs() { }

    [DebuggerStepThrough]
    public AfterLastNavigationParamsSetArgs(NavigationParams navigationParams)
    {
      _navigationParams = navigationParams;
    }

    public NavigationParams NavigationParams
    {
      [DebuggerStepThrough]
      get { return _navigationParams; }
    }
  }
}
