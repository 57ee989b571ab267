namespace AvocetMobile.Shell.DataModels
{
    using System.Collections.Generic;
    using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;

    /// <summary>
    /// A stop with the equipment screens listed under it.
    /// </summary>
    public class StopModel
    {
        /// <summary>
        /// Stop
        /// </summary>
        public Stop Stop { get; set; }

        /// <summary>
        /// List of list items to display under a stop
        /// </summary>
        public List<ScreenModel> ScreenModelList { get; set; }

        /// <summary>
        /// Selected Screen object
        /// </summary>
        public ScreenModel CurrentScreenModel { get; set; }
    }
}
