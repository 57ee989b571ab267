namespace Velroren.AvocetVM.Client.UI.Layout
{
    /// <summary>
    /// <see cref="TableLayoutControlDisplayStyle"/> is used to control placement of Labels and Values.
    /// </summary>
    public enum TableLayoutControlDisplayStyle
    {
        /// <summary>
        /// Default is to place the Label in column before the value.
        /// </summary>
        Default,

        /// <summary>
        /// If specified then the value can stretch from its column over the next column: useful to provide more width thru two normal columns.
        /// </summary>
        InputSpan
    }
}
