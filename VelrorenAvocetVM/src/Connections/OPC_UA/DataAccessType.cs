using System;

namespace Velroren.AvocetVM.Connections.OPC_UA
{
    /// <summary>
    /// Flag based enum to set allowable connection types
    /// </summary>
    [Flags]
    [Serializable]
    public enum DataAccessType
    {
        /// <summary>
        /// No connection
        /// </summary>
        None = 0,
        /// <summary>
        /// Realtime data only connection
        /// </summary>
        DataAccess = 1,
        /// <summary>
        /// Historical data only connection
        /// </summary>
        HistoryDataAccess = 2,
        /// <summary>
        /// Alarms and events connection
        /// </summary>
        AlarmsAndEvents = 4
    }
}
