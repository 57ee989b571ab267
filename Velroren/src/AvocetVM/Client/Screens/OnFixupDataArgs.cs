/*
 * An empty event-argument type that carries no data, so handlers learn only that the event fired.
 */
using System;

using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Screens
{
    #region OnFixupDataArgs

    public class OnFixupDataArgs : EventArgs
    {
        public OnFixupDataArgs()
        {
        }
    }

    #endregion OnFixupDataArgs
}
