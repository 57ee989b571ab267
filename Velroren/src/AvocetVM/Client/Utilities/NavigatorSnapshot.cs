using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Velroren.AvocetVM.Navigation;
using Velroren.AvocetVM.Client.UI;

namespace Velroren.AvocetVM.Client.Utilities
{
    /// <summary>
    /// Navigator snapshot
    /// </summary>
    [Serializable]
    public class NavigatorSnapshot
    {

        private DateTime? _asOfDate; // the navigator's current view date (null = Current)
        private List<ColumnFilterOptions> _filters; // the list of filters active on the navigator
        private string _navigatorType; // the type of navigator (items, pick items, etc)
        private GridStyleOptions _gridStyleOptions; // the current style options in effect for the grid

        /// <summary>
        /// The navigator's current view date (null = Current)
        /// </summary>
        [DataMember]
        public DateTime? AsOfDate
        {
            get { return _asOfDate; }
            set { _asOfDate = value; }
        }
	
        /// <summary>
        /// The list of filters active on the navigator
        /// </summary>
        [DataMember]
        public List<ColumnFilterOptions> Filters
        {
            get { return _filters; }
            set { _filters = value; }
        }
	
        /// <summary>
        /// The type of navigator (items, pick items, etc)
        /// </summary>
        [DataMember]
        public string NavigatorType
        {
            get { return _navigatorType; }
            set { _navigatorType = value; }
        }

        /// <summary>
        /// The current style options in effect for the grid
        /// </summary>
        [DataMember]
        public GridStyleOptions GridStyleOptions
        {
            get { return _gridStyleOptions; }
            set { _gridStyleOptions = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public NavigatorSnapshot()
        {
            // All members are null, meaning the current date and no filters or style.
            this.AsOfDate = null;
            this.NavigatorType = null;
            this.Filters = null;
            this.GridStyleOptions = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="asOfDate">The date/time that the navigator's data is currently for (null = Current)</param>
        /// <param name="navType">The type of navigator (items, pick items, etc)</param>
        /// <param name="filters">The list of filters active on the navigator</param>
        /// <param name="gridStyleOptions">The current style options in effect for the grid</param>
        public NavigatorSnapshot(DateTime? asOfDate, string navType, List<ColumnFilterOptions> filters,
            GridStyleOptions gridStyleOptions)
        {
            AsOfDate = asOfDate;
            NavigatorType = navType;
            // The list is copied, so later changes to the caller's list
            // do not show up in the snapshot.
            Filters = filters == null ? null : new List<ColumnFilterOptions>(filters);
            GridStyleOptions = gridStyleOptions;
        }
    }
}
