using System;

namespace Velroren.AvocetVM.Client.Mobile.Controls
{
    /// <summary>
    /// The information level.
    /// </summary>
    [Flags]
    public enum InfoEnum
    {
        None = 0,
        /// <summary>
        /// Information and Warning are single bits, but Error is 3, so Error shares both bits with
        /// them; a HasFlag(Warning) or HasFlag(Information) test is true for Error as well.
        /// </summary>
        Information = 1,
        Warning = 2,
        Error = 3
    }
}
