using System;

namespace Velroren.AvocetVM.Client.Shell
{
    /// <summary>
    /// Flags combine by bitwise OR; OKCancel is Cancel | OK = 0x03, YesNo is Yes | No = 0x0c, and
    /// YesNoCancel is 0x0d.
    /// </summary>
    [Flags]
    /// <summary>
    /// Dialog style objects use these items to indicate which interactions were possible for a user.
    /// </summary>
    public enum InteractionChoice
    {
        None = 0,
        Cancel = 0x01,
        OK = 0x02,
        Yes = 0x04,
        No = 0x08,

        OKCancel = 0x03,
        YesNo = 0x0c,
        YesNoCancel = 0x0d,
    }
}
