namespace Velroren.AvocetVM.Client.Mobile.ScreenUtils
{
    using System;

    using Velroren.AvocetVM.Config.UiConfig;
    using Velroren.AvocetVM.UI;

    /// <summary>
    /// Represents the values needed to create an instance of the screen controller. Logically reqresents
    /// a unique screen that could be initialized by an entity that contains a Navigation Date.
    /// </summary>
    public class ScreenParams
    {
        /// <summary>
        /// Gets or sets the MobileScreenDef for the screen
        /// </summary>
        public MobileScreenDef MobileScreenDef { get; set; }

        /// <summary>
        /// Gets or sets the itemselection for the screen
        /// </summary>
        public ItemSelection ItemSelection { get; set; }

        /// <summary>
        /// Gets or sets the route id for the screen
        /// </summary>
        public string RouteId { get; set; }
        

        /// <summary>
        /// Gets or sets the stop id for the screen
        /// </summary>
        public string StopId { get; set; }

        /// <summary>
        /// Gets or sets from the fromdate which is needed for change interval retrieval. Not always used.
        /// </summary>
        public DateTime FromDate { get; set; }

        /// <summary>
        /// Gets or sets the todate which is needed for change interval retrieval. Not always used.
        /// </summary>
        public DateTime ToDate { get; set; }

        /// <summary>
        /// Gets or sets the as of date for the screen.
        /// </summary>
        public DateTime AsOfDate { get; set; }

        /// <summary>
        /// Gets or sets the change interval for the screen
        /// </summary>
        public string ChangeIntervalType { get; set; }

        /// <summary>
        /// Gets or sets the primary transaction type for the screen
        /// </summary>
        public string PrimaryTransactionType { get; set; }

        /// <summary>
        /// Gets a value indicating whether the screen parameters represents a sporadic screen definition.
        /// </summary>
        public bool IsSporadic
        {
            get
            {
                // FIXED change intervals mark a sporadic screen; any other value, or null, is not
                // sporadic.
                return this.ChangeIntervalType == "FIXED";
            }
        }
    }
}
