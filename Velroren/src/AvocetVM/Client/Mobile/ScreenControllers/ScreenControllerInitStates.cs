namespace Velroren.AvocetVM.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// The initialization states of a screen controller.
    /// </summary>
    public enum ScreenControllerInitStates
    {
        /// <summary>
        /// The explicit values fix the order of initialization; DataApplied, NoData and InitError
        /// are end states reached only after Initialized.
        /// </summary>
        StartInit = 0,
        Initializing = 1,
        Initialized = 2,
        DataApplied = 3,
        NoData = 4,
        /// <summary>
        /// When InitStatus is InitError, InitErrorMessage holds the text to show for the failure.
        /// </summary>
        InitError = 5
    }
}
