namespace Velroren.AvocetVM.Client.Screens
{
    /// <summary>
    /// Provides an interface for screens that are initializable (i.e. require intelligent initialization).
    /// </summary>
    public interface IInitializableScreen
    {
        /// <summary>
        /// Initialize the screen.
        /// </summary>
        /// <param name="initializeScreenParams">Parameters for initializing the screen.</param>
        void InitializeScreen(InitializeScreenParams initializeScreenParams);
    }
}
