namespace AvocetMobile.Shell.DataModels
{
    using System.Collections.Generic;
    using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;

    /// <summary>
    /// A route with its stop models and the stop currently selected.
    /// </summary>
    public class RouteModel
    {
        public Route Route { get; set; }

        /// <summary>
        /// List of stop model that is available in a Route
        /// </summary>
        public List<StopModel> Stops { get; set; }

        /// <summary>
        /// Currently selected stop skeleton.
        /// </summary>
        public StopModel CurrentStop { get; set; }
    }
}
