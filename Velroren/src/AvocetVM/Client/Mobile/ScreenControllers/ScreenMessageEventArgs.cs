using System;

namespace Velroren.AvocetVM.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// Arguments of a screen message; EmptyMessageFilters is the filter value that selects no
    /// particular data context, the same 0 the single-transaction screens pass.
    /// </summary>
    public class ScreenMessageEventArgs : EventArgs
    {
        public const int EmptyMessageFilters = 0;
    }
}
