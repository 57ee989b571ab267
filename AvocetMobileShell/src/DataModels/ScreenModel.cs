/*
 * List entry for one screen, combining its navigation params with the screen, controller and host
 * objects and the titles shown for it.
 */
namespace AvocetMobile.Shell.DataModels
{
    using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
    using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
    using Velroren.AvocetVM.Client.Mobile.Screens;
    using Velroren.AvocetVM.Client.Mobile.ScreenUtils;

    public class ScreenModel
    {
        /// <summary>
        /// Unique Screen Id
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Holds required data to navigate to screen
        /// </summary>
        public ScreenParams ScreenParams { get; set; }

        public IScreen Screen {  get; set; }

        public IScreenController Controller { get; set; }

        public IScreenHost ScreenHost { get; set; }

        /// <summary>
        /// Can be empty until the equipment list adapter fills it, together with SubTitle, when the
        /// row is bound.
        /// </summary>
        public string Title { get; set; }

        public string SubTitle { get; set; }
    }
}
