namespace Velroren.AvocetVM.Client.Utilities
{
    public enum LogViewStyle
    {
        /// <summary>
        /// The log is modeless and shared amongst all other shells.
        /// </summary>
        Shell,

        /// <summary>
        /// The log is displayed inside the same shell as the user's work.
        /// </summary>
        Inline
    }
}
