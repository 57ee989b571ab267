/*
 * Exposes a control's enabled and read-only states as two settable booleans.
 */
using System;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Utilities
{
    public interface IControlState
    {
        Boolean IsEnabled { get; set; }

        Boolean IsReadOnly { get; set; }
    }
}
